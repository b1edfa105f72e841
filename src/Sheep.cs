/*
 * Walks a sheep between points near A and B in local space at one unit per second. On arrival it
 * plays a howl or eat clip, waits 4 seconds, flips its facing, picks a random point around the
 * other anchor and walks again. The howl sound plays only while the sheep is visible.
 */
using UnityEngine;
using System.Collections;

public class Sheep : MonoBehaviour {

	bool isMove = true;
	public Transform A;
	public Transform B;
	int d = 1;
	Vector3 targetPoint;
	
	Animator anim;
	bool haveAudio; //光栅里可以发声

	void Start() {
		anim = gameObject.GetComponent<Animator> ();
		targetPoint = A.localPosition;

		VisibleEvent.Get(gameObject).Event_BecameVisible += delegate() {
			haveAudio = true;
		};

		VisibleEvent.Get(gameObject).Event_BecameInvisible += delegate() {
			haveAudio = false;
		};
	}

	void Update() {
		if (isMove) {
			// MoveTowards lands exactly on the target, so this equality ends the walk and starts
			// SheepAnim once.
			if (gameObject.transform.localPosition != targetPoint) {
				gameObject.transform.localPosition = Vector2.MoveTowards(gameObject.transform.localPosition,targetPoint,Time.deltaTime); 
			} else {
				isMove = false;
				StartCoroutine(SheepAnim());
			}
		}
	}

	IEnumerator SheepAnim() {
		// Integer Range gives 1 or 2 with equal odds; the sound is sheep2, sheep3 or sheep4.
		int n = Random.Range(1,3);
		if (n>1) { //嚎叫
			anim.Play("SheepHowl Animation");
			if (haveAudio) {
				App.MgrAudio.Play("sheep" + Random.Range(2,5),false,1,1);
			}
		} else {
			anim.Play("SheepEat Animation");
		}

		yield return new WaitForSeconds(4);
		// d records which anchor is next: positive means walk toward B facing scale -1, otherwise
		// toward A facing scale 1.
		if (d > 0) {
			d = -1;
			gameObject.transform.localScale = new Vector3(-1,1,1);
			targetPoint = B.localPosition + new Vector3(Random.Range(-2f,2f),Random.Range(-2f,1f),0);
		} else {
			d = 1;
			gameObject.transform.localScale = new Vector3(1,1,1);
			targetPoint = A.localPosition + new Vector3(Random.Range(-2f,2f),Random.Range(-2f,1f),0);
		}

		isMove = true;
		anim.Play("SheepWalk Animation");
	}
}
