/*
 * A bird that takes off when a car enters its trigger, turns to face that car while it stays, and
 * settles again when the car leaves.
 */
using UnityEngine;

public class Bird_1 : MonoBehaviour {

	public GameObject trigger;
	private Animator anim;

	private bool follow;
	private GameObject target;

	void Start () {
		anim=GetComponent<Animator> ();
		Collider2DEvent.Get (trigger).Event_TriggerEnter2D += ((GameObject go, Collider2D other) => {
			if (other.tag == "Car") {
				App.MgrAudio.MultPlay("wing_flaps");
				anim.SetBool ("isFly", true);
				target = other.gameObject;
				// follow makes Update keep flipping the sprite toward the stored target.
				follow = true;
				App.MgrTool.YieldMethod (0.3f, ()=>{
					MyTween.PositionPlay(gameObject, 0.5f, new Vector3(0, 1, 0), UITweener.Method.EaseOut);
				});//以防音频播了，但是飞的过早
			}			
		});
		Collider2DEvent.Get (trigger).Event_TriggerExit2D +=((GameObject go, Collider2D other) => {
			if (other.tag == "Car") {
				anim.SetBool ("isFly", false);
				follow = false;
				MyTween.PositionPlay(gameObject, 0.5f, Vector3.zero, UITweener.Method.EaseIn);
			}			
		});
	}

	void Update(){
		if (follow) {//跟随行动
			// Facing flips through x scale: -1 when the car is at or right of the bird, 1 when it
			// is left.
			if (target.transform.position.x >= gameObject.transform.position.x) {
				gameObject.transform.localScale = new Vector3 (-1, 1, 1);
			} else {
				gameObject.transform.localScale = Vector3.one;
			}
		}
	}
}
