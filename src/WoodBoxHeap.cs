/*
 * Knocks over a heap of wood boxes when the dinosaur runs into it while in HappyMove. The trigger
 * is disabled so it fires once, and the dinosaur plays its knock. BoxDown waits 0.5 s, plays a
 * random damage sound, tips the heap 90 degrees, flings the second box, makes all boxes triggers,
 * then frees the food and shows its meat.
 */
using UnityEngine;
using System.Collections;

/*
     This is a combination object that contains multiple sets of parameters and functions.
     Including - food, box.
                                                */

public class WoodBoxHeap : MonoBehaviour
{
    public GameObject[] woodBox;

    public Food _food;

    // Use this for initialization
    void Start () 
    {
        Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) 
        {
            if (other.tag == "Dinosaur") 
            {
                // The enum values are compared as integers. Any other move style is ignored and
                // leaves the trigger armed.
                if((int)other.GetComponent<Dinosaur>()._MoveStyle == (int)Dinosaur.DinosaurMoveStyle.HappyMove)
                {
                    gameObject.GetComponent<Collider2D>().enabled = false;

                    other.transform.GetComponent<Dinosaur>().DinosaurKnock();

                    StartCoroutine(BoxDown());
                }
            }
        };
    }

    IEnumerator BoxDown ()
    {
        yield return new WaitForSeconds (0.5f);

        // The integer overload excludes 4, so the sound name ends in 1, 2 or 3.
        int r = Random.Range (1, 4);
        App.MgrAudio.Play ("wooden_damage_" + r);

        TweenRotation.Begin (gameObject, 0.5f, Quaternion.Euler (0, 0, -90));

        // woodBox must have at least two entries; only the second box gets the extra spin and
        // push.
        woodBox [1].GetComponent<Rigidbody2D> ().AddTorque (360);
        woodBox [1].GetComponent<Rigidbody2D> ().AddForce (Vector2.right * 200);

        BoxGrop ();

        // Detaching the food means the heap's rotation no longer carries it along.
        _food.transform.parent = null;
        _food.MeatShow ();
    }

    void BoxGrop ()
    {
        for (int i = 0; i < woodBox.Length; i++) 
        {
            // Turning the box colliders into triggers stops them from colliding physically.
            woodBox [i].GetComponent<Collider2D> ().isTrigger = true;
        }
    }
}
