/*
 * A bird that hops and turns toward the side a car leaves its trigger from, chirping one of three
 * random calls each time.
 */
using UnityEngine;
using System.Collections;

public class Bird_2 : MonoBehaviour {

	public GameObject trigger;
	void Start () {

		Collider2DEvent.Get (trigger).Event_TriggerExit2D += ((GameObject go, Collider2D other) => {
			if (other.tag == "Car") {
				//判断从哪里出来
				if(other.transform.position.x<trigger.transform.position.x){
					if(gameObject.transform.localScale.x==-1){
						StartCoroutine(BirdJump(1));
					}
				}else if(other.transform.position.x>trigger.transform.position.x){
					if(gameObject.transform.localScale.x==1){
						StartCoroutine(BirdJump(-1));
					}
				}
			}
				
		});
	}

	IEnumerator BirdJump(int d){
		App.MgrAudio.MultPlay("bird_jojo_"+Random.Range(1,4));
		MyTween.PositionPlay(gameObject, 0.05f, new Vector3(0, 0.2f, 0), UITweener.Method.EaseOut);
		yield return new WaitForSeconds(0.05f);
		gameObject.transform.localScale = new Vector3 (d, 1, 1);
		MyTween.PositionPlay(gameObject, 0.05f, Vector3.zero, UITweener.Method.EaseIn);
	}
}
