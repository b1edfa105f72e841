/*
 * Rocks fall when a Car- or Dinosaur-tagged object enters the trigger. Each rock's body is
 * released in turn, then all fade and are hidden, and the sounds differ by which of the two set
 * them off.
 */
using UnityEngine;
using System.Collections;

public class Gravel : MonoBehaviour
{

    public GameObject[] m_Gravel;

    public GameObject trigger;

    void Start()
    {
        Collider2DEvent.Get(trigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Car")
            {
                // Deactivating the trigger makes the fall happen once.
                trigger.SetActive(false);
                StartCoroutine(GraveDrop());

                StartCoroutine(DropAudio(false));
            }
            if (other.tag == "Dinosaur")
            {
                trigger.SetActive(false);
                StartCoroutine(GraveDrop());

                StartCoroutine(DropAudio(true));
            }
        };
    }

    IEnumerator DropAudio(bool isDin)
    {
        yield return new WaitForSeconds(.5f);
        App.MgrAudio.Play("rock_crack", false, 1f, 1f);

        // Only a car makes the character unhappy and gets the second hit sound.
        if (!isDin)
        {
            //happiness
            Character._instance.CharacterUnhappy();

            yield return new WaitForSeconds(.4f);
            App.MgrAudio.Play("rocks_hit", false, 1f, 1f);
        }
    }

    IEnumerator GraveDrop()
    {
        for (int i = 0; i < m_Gravel.Length; i++)
        {
            m_Gravel[i].GetComponent<Rigidbody2D>().isKinematic = false;

            // Float Random.Range gives a gap of 0.1 to 0.3 s between rocks, so they don't drop as
            // one block.
            yield return new WaitForSeconds(Random.Range(.1f, .3f));
        }

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < m_Gravel.Length; i++)
        {

            // The fade starts 1 s after the last rock is released, and the rocks are hidden once
            // the 1 s fade ends.
            TweenAlpha.Begin(m_Gravel[i], 1f, 0);
        }

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < m_Gravel.Length; i++)
        {
            m_Gravel[i].SetActive(false);
        }
    }
}
