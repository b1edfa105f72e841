/*
 * Raises the thorns and lowers them 10 s after the most recent ThornShow call. Each call cancels
 * any pending ThornNotShow and schedules a new one, so repeated calls keep the thorns up longer,
 * while isShow stops the forward tween from replaying.
 */
using UnityEngine;

public class Thorn : MonoBehaviour
{
    public TweenScale[] thornTween;

    bool isShow;

    public void ThornShow ()
    {
        CancelInvoke ("ThornNotShow");

        if (!isShow) 
        {
            isShow = true;

            for (int i = 0; i < thornTween.Length; i++) 
            {
                thornTween [i].PlayForward ();
            }
        }

        Invoke ("ThornNotShow", 10);
    }

    void ThornNotShow ()
    {
        for (int i = 0; i < thornTween.Length; i++) 
        {
            thornTween [i].PlayReverse ();
        }

        isShow = false;
    }
}
