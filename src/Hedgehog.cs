/*
 * Plays a short hedgehog scene each time a Car-tagged object enters the trigger. The hedgehog
 * steps out, waits, scurries off and snaps back. The trigger stays off for the whole 6.5 s, so one
 * pass starts the scene only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
    public GameObject m_hedgehog;
    Animator hedgehogAnim;

    /// <summary>
    /// Tracks whether m_hedgehog is on screen, so the whoosh plays only when it can be seen.
    /// </summary>
    bool haveAudio;
    //=============================
    void Start()
    {
        hedgehogAnim = m_hedgehog.GetComponent<Animator>();

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Car")
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(HedgehogAnimation());
            }
        };

        VisibleEvent.Get(m_hedgehog).Event_BecameVisible += delegate ()
        {
            haveAudio = true;
        };

        VisibleEvent.Get(m_hedgehog).Event_BecameInvisible += delegate ()
        {
            haveAudio = false;
        };
    }

    IEnumerator HedgehogAnimation()
    {
        hedgehogAnim.enabled = true;
        TweenPosition.Begin(m_hedgehog, 0.8f, new Vector2(-.5f, 0));

        yield return new WaitForSeconds(3.5f);

        TweenPosition.Begin(m_hedgehog, 1f, new Vector2(4, 0));
        if (haveAudio)
        {
            App.MgrAudio.Play("cartoon_appear_whoosh_1", false, 1f, 1f);
        }

        yield return new WaitForSeconds(1f);
        hedgehogAnim.enabled = false;
        // Snapped to (-3, 0) while the animator is off; the collider comes back 2 s later so the
        // scene can run again.
        m_hedgehog.transform.localPosition = new Vector2(-3, 0);

        yield return new WaitForSeconds(2f);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
