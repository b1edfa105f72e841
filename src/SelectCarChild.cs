/*
 * Animates a Spine character on a select screen. Start tweens it in after 0.4 seconds with a jump
 * sound, loops an idle, and from 2.6 seconds on plays a random one-shot idle variant every 3.9
 * seconds. ChildMakeSelect stops that cycle, plays a random select clip with a voice line and
 * tweens the character back out.
 */
using UnityEngine;
using Spine.Unity;

public class SelectCarChild : MonoBehaviour {
	
	SkeletonAnimation _sA;
	TweenPosition _tP;
	bool isHappy = false;

	void Start () {
		_sA = GetComponent<SkeletonAnimation>();
		_tP = GetComponent<TweenPosition>();
		_tP.delay = 0.4f;
		_tP.PlayForward();
		App.MgrTool.YieldMethod(0.4f, delegate() {
			App.MgrAudio.Play("jump_into_map",false,1,1);
		});
		ChildIdle();
	}

	void ChildIdle() {
		_sA.state.SetAnimation(0,"zuozhedaiji",true);
		InvokeRepeating("ChildIdleOther",2.6f,3.9f);
	}

	void ChildIdleOther() {
		string[] idleAnimtaions = new string[]{"zuozhedaiji2","zuozhedaiji7","zuozhedaiji5"};
		_sA.state.SetAnimation(0,idleAnimtaions[Random.Range(0,idleAnimtaions.Length)],false);
		_sA.state.AddAnimation(0,"zuozhedaiji",true,0);
		//发声
		if (_sA.AnimationName == "zuozhedaiji7" || _sA.AnimationName == "zuozhedaiji5") {
			string[] other_7_5Audio = new string[]{"m_aha_5","m_aha_3"};
			App.MgrAudio.RandomPlay(other_7_5Audio);
		}
	}

    /// <summary>
    /// 选定岛屿是播放的动画
    /// </summary>
	public void ChildMakeSelect() {
		CancelInvoke("ChildIdleOther");
		// Resetting the pose and clearing tracks drops any idle in progress before the select
		// clip; the looping idle is queued with a delay of 2.
		_sA.skeleton.SetToSetupPose();
		_sA.state.ClearTracks();
		string[] selectAnimations = new string[]{"zuozhehuishou","zuozhezhongdian"};
		_sA.state.SetAnimation(0,selectAnimations[Random.Range(0,selectAnimations.Length)],false);
		_sA.state.AddAnimation(0,"zuozhedaiji",true,2);
		string[] selectAudio = new string[]{"m_aha_5","m_aha_6","m_aha_7"};
		App.MgrAudio.RandomPlay(selectAudio);
		// The 2 second tween delay and the 2.2 second sound keep the exit jump sound in step with
		// the reverse tween.
		_tP.delay = 2;
		_tP.PlayReverse();
		App.MgrTool.YieldMethod(2.2f, delegate() {
			App.MgrAudio.Play("jump_into_map",false,1,1);
		});
	}
}
