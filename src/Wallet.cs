/*
 * Opens the wallet when a "Car" enters its trigger. The handler disables the trigger so it fires
 * once, starts the Animator, makes the character happy and runs CoinShow. CoinShow waits 0.3 s,
 * then activates the coins 0.08 s apart, each starting its ChildToyMove. It then hides the
 * glitter, lets the wallet fall as a dynamic body and deactivates it 2 s later. With 5 coins the
 * whole sequence takes 3.2 s.
 */
using UnityEngine;
using System.Collections;

public class Wallet : MonoBehaviour 
{
    public GameObject walletGlitter;
    public GameObject[] coin;

	void Start () 
	{
        Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) 
        {
            if (other.tag == "Car") 
            {
                gameObject.GetComponent<Collider2D> ().enabled = false;

                gameObject.GetComponent<Animator> ().enabled = true;

                StartCoroutine (CoinShow ());

                Character._instance.CharacterHappy ();
            }
        };
	}
	
    IEnumerator CoinShow ()
    {
        yield return new WaitForSeconds (0.3f);

        for (int i = 0; i < coin.Length; i++) 
        {
            coin [i].SetActive (true);

            // These coroutines run on this wallet's script, so they stop when the wallet is
            // deactivated at the end.
            StartCoroutine (coin [i].GetComponent<ChildToy> ().ChildToyMove ());

            yield return new WaitForSeconds (0.08f);
        }

        yield return new WaitForSeconds (0.4f);

        walletGlitter.SetActive (false);

        yield return new WaitForSeconds (0.1f);

        gameObject.GetComponent<Rigidbody2D> ().isKinematic = false;        

        yield return new WaitForSeconds (2f);

        gameObject.SetActive (false);
    }
}
