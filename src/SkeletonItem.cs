/*
 * Makes one bone piece of a skeleton puzzle draggable and matches it against the same-named shadow
 * under the manager's "SkeletonShadow" sibling. Start adds a padded BoxCollider2D and DragObject,
 * shrinks the piece to 85% of the shadow scale and keeps it unclickable until SkeletonCanClick.
 * Pressing lifts it above other sprites and pulses its shadow. Releasing the last finger without a
 * match sends it back via SkeletonBackToBox, while resting within 1 unit of its shadow snaps it in
 * and calls the manager's ItemComeOut. While lively, Update bounces it at random intervals.
 */
using UnityEngine;
using System.Collections;

public class SkeletonItem : MonoBehaviour {
	
	SkeletonItemManage _skeletonItemManage;
	GameObject skeleton;
	SpriteRenderer skeletonSR;
	Vector3 inBoxScale;
	Transform skeletonShadow;
	GameObject itemShadow;
	SpriteRenderer itemShadowSR;
	/// <summary>
	/// The shadow's original sorting order, restored on release and used for the piece once it
	/// snaps in.
	/// </summary>
	int itemShadowOrde;
	bool skeletonFinish = false;
	/// <summary>
	/// Counts fingers held down, so with multi-touch the return starts only when the last one
	/// lifts.
	/// </summary>
	int fingerNum = 0;
	bool isLively;
	[HideInInspector]
	public bool isFingerDown = false;
	bool isFingerUp = false;
	float t; //逝去的时间

	void Start () {
		_skeletonItemManage = transform.parent.GetComponent<SkeletonItemManage>();
		skeleton = transform.GetChild(0).gameObject;
		skeletonSR = skeleton.GetComponent<SpriteRenderer>();
		skeletonShadow = _skeletonItemManage.transform.parent.Find("SkeletonShadow");
		skeleton.GetComponent<SpriteRenderer>().sortingOrder = 30;
		itemShadow = skeletonShadow.Find(skeleton.name).gameObject;
		itemShadowSR = itemShadow.GetComponent<SpriteRenderer>();
		itemShadowOrde = itemShadowSR.sortingOrder;
		// Collider matches the child's rendered bounds plus 0.2 in each axis; both components are
		// added before SkeletonCannotClick looks them up.
		gameObject.AddComponent<BoxCollider2D>().size = skeleton.GetComponent<Renderer>().bounds.size + new Vector3(0.2f,0.2f);
		gameObject.AddComponent<DragObject>();
		inBoxScale = skeletonShadow.transform.localScale * 0.85f;
		gameObject.transform.localScale = inBoxScale;
		SkeletonCannotClick();
		SkeletonEvent();
	}
	
	void SkeletonCannotClick() {
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		gameObject.GetComponent<DragObject>().enabled = false;
	}
	
	public void SkeletonCanClick() {
		gameObject.GetComponent<DragObject>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
	}

	void SkeletonLively() {
		// Tweens to (0,1,0) over 0.2 s, then back to zero over another 0.2 s.
		MyTween.PositionPlay(gameObject,0.2f,new Vector3(0,1,0), UITweener.Method.EaseOut);
		App.MgrTool.YieldMethod(0.2f, delegate() {
			MyTween.PositionPlay(gameObject,0.2f,new Vector3(0,0,0), UITweener.Method.EaseIn);
		});
	}

	public void SkeletonStartLively() {
		isLively = true;
		t = 0;
	}

	public void SkeletonStopLively() {
		isLively = false;
		t = 0;
		// Also drops a bounce already scheduled but not yet run.
		CancelInvoke("SkeletonLively");
	}

	void Update() {
		if (isLively) {
			// Once t passes 3 seconds, one bounce is scheduled after a random 0 to 1 second delay,
			// so bounces come about every 3 to 4 seconds.
			if (t <= 3) {
				t += Time.deltaTime;
			} else {
				t = 0;
				Invoke("SkeletonLively",Random.Range(0,1f));
			}
		}
	}

	void SkeletonEvent() {
		Collider2DEvent.Get(gameObject).Event_TriggerStay2D += delegate (GameObject go, Collider2D other) {
			// Counts as placed only when the names match and the centers are at most 1 unit apart;
			// the piece is reparented to the shadow before tweening to zero, takes the shadow's
			// sorting order and puts the shadow one below.
			if (other.gameObject.name == skeleton.name && Vector2.Distance(other.transform.position,transform.position) <= 1f) {
				skeletonFinish = true;
				SkeletonCannotClick();
				gameObject.transform.parent = other.transform;
				skeletonSR.sortingOrder = itemShadowOrde;
				itemShadowSR.sortingOrder = itemShadowOrde -1;
				TweenAlpha.Begin(other.gameObject,0.5f,0);
				MyTween.PositionPlay(gameObject,0.5f,Vector3.zero, UITweener.Method.EaseOut);
				TweenScale.Begin(gameObject,0.1f,Vector3.one);
				App.MgrAudio.MultPlay("game-confirm_1",1,1);
				SkeletonStopLively();
				StartCoroutine(_skeletonItemManage.ItemComeOut());
			}
		};
		
		UIEventListener.Get(gameObject).onPress += delegate(GameObject go, bool isDown) {
			if (isDown) {
				fingerNum++;
				// Only the first finger starts the lift: piece at order 100, shadow at 90, and
				// every piece stops bouncing.
				if (!isFingerDown) {
					isFingerDown = true;
					skeletonSR.sortingOrder = 100;
					TweenScale.Begin(gameObject,0.2f,skeletonShadow.localScale);
					itemShadowSR.sortingOrder = 90;
					MyTween.AlphaPlay(itemShadow,0.8f,0.5f, UITweener.Method.EaseInOut,UITweener.Style.PingPong);
					App.MgrAudio.MultPlay("bone_touch",1,1);
					SkeletonStopLively();
					_skeletonItemManage.SkeletonsStopLively();
				}
			} else {
				fingerNum--;
				if (fingerNum == 0) {
					// isFingerUp blocks a second return while one is running, and skeletonFinish
					// blocks a return after the piece has snapped in.
					if (isFingerDown && !isFingerUp && !skeletonFinish) {
						fingerNum = 0;
						isFingerUp = true;
					    StartCoroutine(SkeletonBackToBox());
						itemShadowSR.sortingOrder = itemShadowOrde;
						TweenAlpha.Begin(itemShadow,0.5f,0);
						App.MgrAudio.MultPlay("funnysfx_" + Random.Range(1,3),1,1);
					}
				}
			}
		};
	}

	/// <summary>
	/// The child sprite hops up 4 and back down while the root tweens home; after 0.5 + 0.5 + 0.1
	/// seconds the press flags clear, the piece is clickable again and all pieces resume bouncing.
	/// Sorting is 31 under "Point_1", otherwise 30.
	/// </summary>
	IEnumerator SkeletonBackToBox() {
		SkeletonCannotClick();
		iTween.MoveBy(skeleton,iTween.Hash("y",4,"time",0.5f,"easeType",iTween.EaseType.easeOutQuad));
		MyTween.PositionPlay(gameObject,1.0f,Vector3.zero,UITweener.Method.EaseIn);
		yield return new WaitForSeconds(0.5f);
		TweenScale.Begin(gameObject,0.5f,inBoxScale);
		iTween.MoveBy(skeleton,iTween.Hash("y",-4,"time",0.5f,"easeType",iTween.EaseType.easeInCubic));
		if (transform.parent.name == "Point_1") {
			skeletonSR.sortingOrder = 31;
		} else {
			skeletonSR.sortingOrder = 30;
		}
		yield return new WaitForSeconds(0.5f);
		TweenPosition.Begin(skeleton,0.1f,Vector3.zero);
		yield return new WaitForSeconds(0.1f);
		isFingerUp =false;
		isFingerDown =false;
		SkeletonCanClick();
		_skeletonItemManage.SkeletonsStartLively();
	}

	/// <summary>
	/// Fades only the child sprite; the root object and its collider are left as they are.
	/// </summary>
	public void SkeletonDisappear() {
		TweenAlpha.Begin(skeleton,0.5f,0);
	}
}
