/*
 * When the car enters this trigger, the cloud starts following it and plays its show tweens. A
 * second later the character turns unhappy and rain starts, and after half a second lightning
 * shows with a looping sound. When the car leaves limitTrigger while the cloud follows, rain and
 * lights fade, the tweens reverse, both lightning sounds stop, and limitTrigger is destroyed.
 * isFolow is never cleared, so the cloud keeps tracking the car afterwards.
 */
using UnityEngine;
using System.Collections;

public class DarkCloud : MonoBehaviour
{
	public GameObject frontCloud;
	public GameObject frontCloudSon;
	public GameObject backCloud;
	public GameObject backCloudSon;
	public GameObject lightning;
	public GameObject light_1;
	public GameObject light_2;

	public ParticleSystem _particleSystem;

	private Transform target;
	private bool isFolow = false;

	public GameObject limitTrigger;

	void Start () 
	{
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate(GameObject go,Collider2D other) {

			if(other.tag == "Car")
			{
				// Disabled first so the show runs only once.
				gameObject.GetComponent<Collider2D>().enabled = false;
				target = other.transform;
				isFolow = true;
				StartCoroutine (CloudShow());
			}
		};

		Collider2DEvent.Get (limitTrigger).Event_TriggerExit2D += delegate(GameObject go,Collider2D other) {

			// The isFolow check ignores exits that happen before the cloud has appeared.
			if(other.tag == "Car" && isFolow == true)
			{
				StartCoroutine (CloudLeave());
			}
		};
	}

	void FixedUpdate () 
	{
		// Inside FixedUpdate, deltaTime is the fixed step. At 0.02 s, each step closes 22% of the
		// x gap and 8% of the gap to 8.5 units above the car, so x catches up faster than y.
		if(isFolow)
			transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.position.x, Time.deltaTime * 11), Mathf.Lerp (transform.position.y, target.position.y + 8.5f, Time.deltaTime * 4), transform.position.z);
	}

	IEnumerator CloudShow()
	{
		frontCloud.GetComponent<TweenPosition> ().PlayForward ();
		frontCloudSon.GetComponent<TweenAlpha> ().PlayForward ();
		backCloud.GetComponent<TweenPosition> ().PlayForward ();
		backCloudSon.GetComponent<TweenAlpha> ().PlayForward ();

		yield return new WaitForSeconds (1);

		Character._instance.CharacterUnhappy();
		_particleSystem.Play();
		yield return new WaitForSeconds (0.5f);

		// Range(1,3) gives lightning_1 or lightning_2 looping, which is why CloudLeave stops both
		// names.
		App.MgrAudio.Play("lightning_"+Random.Range(1,3), true, 1, 1.3f);
		light_1.SetActive(true);
		light_2.SetActive(true);
		lightning.SetActive (true);
	}

	IEnumerator CloudLeave()
	{
		_particleSystem.Stop();
		TweenAlpha.Begin (lightning, 0.8f, 0);
		TweenAlpha.Begin (light_1, 0.8f, 0);
		TweenAlpha.Begin (light_2, 0.8f, 0);

		yield return new WaitForSeconds (0.5f);
		frontCloud.GetComponent<TweenPosition> ().PlayReverse ();
		frontCloudSon.GetComponent<TweenAlpha> ().PlayReverse ();
		backCloud.GetComponent<TweenPosition> ().PlayReverse ();
		backCloudSon.GetComponent<TweenAlpha> ().PlayReverse ();

		App.MgrAudio.Stop ("lightning_1");
		App.MgrAudio.Stop ("lightning_2");

		yield return new WaitForSeconds (1);

		// Destroying the limit trigger prevents further exit events from starting CloudLeave
		// again.
		Destroy (limitTrigger);
	}

}
