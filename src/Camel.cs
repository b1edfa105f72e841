/*
 * Plays a random one of three camel animations on a repeating timer, adding sound only while the
 * camel is on screen.
 */
using UnityEngine;

public class Camel : MonoBehaviour {


	private Animator anim;
	public ParticleSystem _par;

	private bool haveAudio;

	void Start () {
		anim=GetComponent<Animator> ();

		// The delay and interval are drawn only once.
		InvokeRepeating ("AnimationPlay", Random.Range (1.2f,3.0f), Random.Range (2.8f,4.0f));

		VisibleEvent.Get (gameObject).Event_BecameVisible += (() => {
			haveAudio=true;
		});
		VisibleEvent.Get (gameObject).Event_BecameInvisible += (() => {
			haveAudio=false;
		});
	}
	void AnimationPlay(){
		int random=Random.Range (1,4);

		if (random == 1) {
			_par.Play ();
		}

		anim.Play ("Camel Animation_"+random,-1,0f);
		if (haveAudio) {
			// Animation 1 also plays particles and a drinking loop; 2 plays a camel call; 3 is
			// silent.
			if (random == 1) {
				AudioSource audio=App.MgrAudio.MultPlay ("dog-drinking_loop");
				audio.PlayDelayed (0.5f);
				audio.time = 1.6f;
			} else if (random == 2) {
				App.MgrAudio.MultPlay ("camel_" + Random.Range (1, 3));
			}
		}
	}
}
