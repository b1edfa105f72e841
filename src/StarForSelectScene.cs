/*
 * Replays every TweenScale in _starsTween from its start, once immediately and then every 1.5 s.
 */
using UnityEngine;

public class StarForSelectScene : MonoBehaviour 
{
    public GameObject[] stars;
    public TweenScale[] _starsTween;

    // Use this for initialization
    void Start () 
    {
        InvokeRepeating ("StarShow", 0, 1.5f);
    }

    void StarShow ()
    {
        for (int i = 0; i < _starsTween.Length; i++) 
        {
            _starsTween [i].ResetToBeginning ();
            _starsTween [i].PlayForward ();
        }
    }
}
