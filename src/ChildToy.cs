/*
 * When the car enters this object's trigger, the character is made happy and the toy flies into
 * the object named BagPosition. There it arcs up and down, hides its sprite, plays a collect sound
 * and a short effect, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ChildToy : MonoBehaviour
{
	public GameObject spriteObject;
	public GameObject glitter;
	public GameObject effect;

	private GameObject targetObject;

	public float afterScale = 0.4f;

	void Start()
	{
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate(GameObject go,Collider2D other) {

			if(other.tag == "Car")
			{
				// Disabled before anything else so the toy can be collected only once.
				gameObject.GetComponent<Collider2D>().enabled = false;

				if(glitter != null)
				glitter.SetActive (false);

				// Stops the sprite's own position tween so it does not fight the arc.
				spriteObject.GetComponent<TweenPosition>().enabled = false;
				StartCoroutine (ChildToyMove ());
				Character._instance.CharacterHappy();

				App.MgrAudio.Play("item_click_3", false, 1, 1);
			}
		};
	}


	public IEnumerator ChildToyMove()
	{
		targetObject = GameObject.Find ("BagPosition");
		gameObject.transform.parent = targetObject.transform;

		// Goes up 4.5 and down 4, while the root moves toward Vector3.zero and scales to
		// afterScale over 1 s.
		iTween.MoveBy(spriteObject,iTween.Hash("y", 4.5f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

		MyTween.PositionPlay (gameObject, 1, Vector3.zero, UITweener.Method.EaseIn);

		TweenScale.Begin (gameObject, 1, new Vector2 (afterScale, afterScale));

		yield return new WaitForSeconds (0.5f);
		spriteObject.GetComponent<SpriteRenderer> ().sortingOrder = 41;
		iTween.MoveBy(spriteObject,iTween.Hash("y", -4, "time", 0.5f, "easeType", iTween.EaseType.easeInCubic));
		yield return new WaitForSeconds (0.5f);
		spriteObject.GetComponent<SpriteRenderer> ().enabled = false;

		// An object named "Coin" gets its own sound.
		if(gameObject.name == "Coin")
			App.MgrAudio.MultPlay("coin_magic", 1, 1);
		else
			App.MgrAudio.Play("item_collect_1", false, 1, 1);

		GameObject effectObj = Instantiate (effect, targetObject.transform.position, Quaternion.identity) as GameObject;
		effectObj.transform.parent = targetObject.transform;

		gameObject.transform.parent = targetObject.transform;

		yield return new WaitForSeconds (0.4f);

		// The effect lives 0.4 s and is removed together with the toy.
		Destroy (effectObj);
		Destroy (gameObject);

	}

}
