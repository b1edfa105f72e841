/*
 * Breaks the box apart the first frame it overlaps "Terrain". The handler disables its collider,
 * removes its rigidbody, flings each plank loose with a random force and spin, then fades every
 * sprite and destroys the box.
 */
using UnityEngine;
using System.Collections;

public class WoodBox : MonoBehaviour 
{
    public GameObject[] wood;

    void Start () 
    {
        Collider2DEvent.Get (gameObject).Event_TriggerStay2D += delegate (GameObject go, Collider2D other) 
        {
            if (other.tag == "Terrain") 
            {
                gameObject.GetComponent<Collider2D> ().enabled = false;

                Destroy (gameObject.GetComponent<Rigidbody2D> ());

                for (int i = 0; i < wood.Length; i++) 
                {
                    wood [i].GetComponent<Rigidbody2D> ().isKinematic = false;
                    // The integer range gives -3 to 3, so the vertical force is one of -300 to 300
                    // in steps of 100.
                    wood [i].GetComponent<Rigidbody2D> ().AddForce (Vector2.up * Random.Range (-3, 4) * 100);
                    // The float range gives a torque between -40 and 50.
                    wood [i].GetComponent<Rigidbody2D> ().AddTorque (Random.Range (-4f, 5f) * 10);
                }

                StartCoroutine (BoxDisappear ());
            }
        };
    }

    IEnumerator BoxDisappear ()
    {
        yield return new WaitForSeconds (0.5f);

        // Includes this object's own SpriteRenderer as well as those on active children.
        SpriteRenderer[] sr = gameObject.GetComponentsInChildren<SpriteRenderer> ();

        for (int i = 0; i < sr.Length; i++) 
        {
            TweenAlpha.Begin (sr [i].gameObject, 1f, 0);
        }

        yield return new WaitForSeconds (1f);

        // Destroying the box also destroys its children, after the 1 s fade has finished.
        Destroy(gameObject);
    }
}
