/*
 * Runs the map-select screen. A parent holding the dinosaur buttons slides in over 1.5 seconds,
 * after which the buttons become clickable and their handlers are attached. The parent can be
 * dragged sideways: Update clamps it to borderX plus admitDis on either side and weakens drag
 * response past borderX, and releasing a press past borderX tweens it back to that edge. Each
 * click stores a scene name and loads a car-select level; buttons 2 to 5 first require
 * App.MgrUnlock.CheckUnlock, whose callback hides the lock overlays.
 */
using UnityEngine;

public class SelectSceneManage : MonoBehaviour {

	public GameObject buttonParent;
	TweenPosition _buttonParentTween;
	public GameObject[] m_Button;
	UIDragObject[] _buttonDrag;
	float borderX;
	float admitDis = 4;
	public GameObject[] m_Lock;

	void Start () {
		// borderX is offset from the world X of the screen's bottom-left corner; if that were -10,
		// borderX would be 6.5, or 7.5 when the Detection callback runs.
		Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Vector2.zero);
		borderX = 16.5f + worldPoint.x;
		Detection.DetectionDeviceModel(gameObject, delegate() {
			borderX = 17.5f + worldPoint.x;
		}, true);
		// Starts the parent at -borderX and tweens it to +borderX.
		buttonParent.transform.position = new Vector2(-borderX,0);
		MyTween.PositionPlay(buttonParent,1.5f,new Vector2(borderX,0), UITweener.Method.EaseInOut);
		_buttonDrag = new UIDragObject[m_Button.Length];
		for (int i=0; i<m_Button.Length; i++) {
			_buttonDrag[i] = m_Button[i].GetComponent<UIDragObject>();
		}
		// Runs once the 1.5 second intro tween is over; its TweenPosition is reused for short
		// EaseOut snap-backs, and handlers are attached only now.
		App.MgrTool.YieldMethod(1.5f, delegate() {
			_buttonParentTween = buttonParent.GetComponent<TweenPosition>();
			_buttonParentTween.method = UITweener.Method.EaseOut;
			_buttonParentTween.duration = 0.4f;
			for (int i=0; i<m_Button.Length; i++) {
				m_Button[i].GetComponent<Collider2D>().enabled = true;
			}
			ClickButtonEvent();
		});
		App.MgrAudio.Play("loop7_bright-spark",true,1,1);
		MapLock(!App.MgrUnlock.IsUnlocked);
	}

	void ClickButtonEvent() {
		for (int i=0; i<m_Button.Length; i++) {
			// Pressing disables the tween so it does not fight the drag. On release, a position at
			// or past either edge snaps back to that edge from where it is; a position between the
			// edges is left as is.
			UIEventListener.Get(m_Button[i]).onPress += delegate(GameObject go, bool isDown) {
				if (isDown) {
					_buttonParentTween.enabled =false;
				} else {
					_buttonParentTween.from = buttonParent.transform.position;
					if (buttonParent.transform.position.x >= borderX) {
						_buttonParentTween.to = new Vector3(borderX,0,0);
						_buttonParentTween.ResetToBeginning();
						_buttonParentTween.PlayForward();
					} else if (buttonParent.transform.position.x <= -borderX) {
						_buttonParentTween.to = new Vector3(-borderX,0,0);
						_buttonParentTween.ResetToBeginning();
						_buttonParentTween.PlayForward();
					}
				}
			};
		}

		// Buttons 0 and 1 load without an unlock check.
		UIEventListener.Get(m_Button[0]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[0],0);
			ButtonInvalidation(m_Button[0]);
			App.MgrData.m_SceneName = "gobi_e_01";
			App.MgrLevel.Load("selectcar_gobi",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.7f,delegate() {
				// Integer Random.Range excludes the maximum, so this plays dino1_4 or dino1_5.
				App.MgrAudio.Play("dino1_" + Random.Range(4,6),false,1,1);
			});
		};

		UIEventListener.Get(m_Button[1]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[1],0);
			ButtonInvalidation(m_Button[1]);
			App.MgrData.m_SceneName = "hill_e_01";
			App.MgrLevel.Load("selectcar_hill",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.7f,delegate() {
				App.MgrAudio.Play("dino2_4",false,1,1);
			});
		};
		
		UIEventListener.Get(m_Button[2]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[2],0);
			// If CheckUnlock returns false the click ends here, before buttons are disabled or a
			// level is loaded; its callback hides every lock.
			if (!App.MgrUnlock.CheckUnlock(()=> {
				MapLock(false);
			}, null)) return;
			ButtonInvalidation(m_Button[2]);
 			App.MgrData.m_SceneName = "desert_e_01";
			App.MgrLevel.Load("selectcar_desert",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.8f,delegate() {
				App.MgrAudio.Play("dino3_5",false,1,1);
			});
		};
		
		UIEventListener.Get(m_Button[3]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[3],0);
			if (!App.MgrUnlock.CheckUnlock(()=> {
				MapLock(false);
			}, null)) return;
			ButtonInvalidation(m_Button[3]);
			App.MgrData.m_SceneName = "gobi_e_02";
			App.MgrLevel.Load("selectcar_gobi",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.48f,delegate() {
				App.MgrAudio.Play("dino4_5",false,1,1);
			});
		};
		
		UIEventListener.Get(m_Button[4]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[4],0);
			if (!App.MgrUnlock.CheckUnlock(()=> {
				MapLock(false);
			}, null)) return;
			ButtonInvalidation(m_Button[4]);
			App.MgrData.m_SceneName = "hill_e_02";
			App.MgrLevel.Load("selectcar_hill",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.5f,delegate() {
				// Picks dino5_6 or dino5_7.
				App.MgrAudio.Play("dino5_" + Random.Range(6,8),false,1,1);
			});
		};
		
		UIEventListener.Get(m_Button[5]).onClick += delegate (GameObject go) {
			App.MgrAudio.MultPlay("stage_click",1f,1f);
			App.MgrTool.TweenShake(m_Button[5],0);
			if (!App.MgrUnlock.CheckUnlock(()=> {
				MapLock(false);
			}, null)) return;
			ButtonInvalidation(m_Button[5]);
			App.MgrData.m_SceneName = "desert_E_02";
			App.MgrLevel.Load("selectcar_desert",2f,LoadType.LoadingCacheStreamFadeAsync);
			App.MgrTool.YieldMethod(0.5f,delegate() {
				// Picks dino6_4, dino6_5 or dino6_6.
				App.MgrAudio.Play("dino6_" + Random.Range(4,7),false,1,1);
			});
		};
	}

	/// <summary>
	/// Plays the happy clip on the chosen button, then disables every button's collider so no
	/// second selection or drag can start.
	/// </summary>
	void ButtonInvalidation(GameObject button) {
		button.GetComponent<SelectDinosaur>().HappyAnimPlay();
		for (int i=0; i<m_Button.Length; i++) {
			m_Button[i].GetComponent<Collider2D>().enabled = false;
		}
	}

	void Update() {
		// Hard limit: with borderX 6.5 and admitDis 4, X stays within -10.5 to 10.5.
		if (buttonParent.transform.position.x-borderX >= admitDis) {
			buttonParent.transform.position = new Vector2(borderX+admitDis,0);
		} else if (buttonParent.transform.position.x+borderX <= -admitDis) {
			buttonParent.transform.position = new Vector2(-(borderX+admitDis),0);
		}
		if (buttonParent.transform.position.x >= borderX || buttonParent.transform.position.x <= -borderX) {
			for (int i=0; i< _buttonDrag.Length; i++) {
				// Drag response falls from 1.5 at an edge to 0.01 at the hard limit; e.g. 2 units
				// past the edge gives 1.5 - 2 * 1.49 / 4 = 0.755.
				_buttonDrag[i].dragMovement = new Vector3(1.5f - (Mathf.Abs(buttonParent.transform.position.x)-borderX)*1.49f/admitDis,0,0);
			}
		}
	}

	/// <summary>
	/// Shows or hides every lock overlay; Start shows them when App.MgrUnlock.IsUnlocked is false.
	/// </summary>
	public void MapLock(bool isLock) {
		if (isLock) {
			for(int i=0; i<m_Lock.Length; i++) {
				m_Lock[i].SetActive(true);
			}
		} else {
			for(int i=0; i<m_Lock.Length; i++) {
				m_Lock[i].SetActive(false);
			}
		}
	}
}
