/*
 * Collapses the bridge once the dinosaur leaves the drop trigger while facing right. The handler
 * swaps the drop trigger for the jump trigger, removes the terrain collider, starts the stones
 * falling and plays the rock sound 0.9 s later.
 */
using UnityEngine;
using System.Collections;

public class StoneBridge : MonoBehaviour 
{
    public GameObject[] stones;
    public GameObject terrainCollider;

    public GameObject dropTrigger;
    public GameObject jumpTrigger;

    // Use this for initialization
    void Start () 
    {
        Collider2DEvent.Get (dropTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other) 
        {
            if (other.tag == "Dinosaur") 
            {
                // An exact comparison with 1: a dinosaur leaving while mirrored (scale -1) leaves
                // the bridge standing and the trigger armed.
                if (other.transform.localScale.x == 1) 
                {
                    jumpTrigger.SetActive (true);

                    dropTrigger.gameObject.SetActive (false);

                    terrainCollider.gameObject.SetActive (false);

                    StartCoroutine (StonesDrop ());

                    App.MgrTool.YieldMethod (0.9f, delegate 
                    {
                        App.MgrAudio.Play ("Rocks_hit");
                    });
                }
            }
        };
    }

    /// <summary>
    /// Stones are released one at a time, 0.1 s apart. Each is destroyed about 2.1 s after its
    /// release, because Destroy is scheduled after the wait.
    /// </summary>
    IEnumerator StonesDrop ()
    {
        for (int i = 0; i < stones.Length; i++) 
        {
            stones[i].GetComponent<Rigidbody2D> ().isKinematic = false;

            yield return new WaitForSeconds (0.1f);

            Destroy (stones [i], 2f);
        }
    }
}
