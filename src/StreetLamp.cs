/*
 * Lights the lamp the first time anything enters its trigger, then disables the trigger so it
 * fires only once.
 */
using UnityEngine;

public class StreetLamp : MonoBehaviour
{
    public GameObject closeLamp;
    public GameObject openLamp;


	// Use this for initialization
	void Start ()
    {
        Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) 
        {
            // Only a "Car" also hides the closed lamp. The open lamp, the disabled collider and
            // the sound below apply to any collider that enters.
            if (other.tag == "Car") 
            {
                closeLamp.SetActive (false);
            }

            openLamp.SetActive (true);
            gameObject.GetComponent<Collider2D> ().enabled = false;

            App.MgrAudio.MultPlay ("bridge_light", 0.8f, 1f);
        };
    }
}
