/*
 * Plays a Spine dinosaur's alternate idle clip at random intervals, returning to the looping idle
 * each time, until HappyAnimPlay cancels the cycle and plays the happy clip once before idling.
 */
using UnityEngine;
using Spine.Unity;

public class SelectDinosaur : MonoBehaviour {

	public DinosaurAnimation _DinosaurAnim;
	public SkeletonAnimation _sA;

	void Start () {
		// Start delay (1 to 2.5 s) and period (5 to 7 s) are drawn once per object.
		InvokeRepeating ("OtherIdleAnimPlay", Random.Range(1,2.5f), Random.Range(5f,7f));
	}

	void OtherIdleAnimPlay() {
		_sA.state.SetAnimation(0, _DinosaurAnim.otherIdle, false);
		_sA.state.AddAnimation(0,_DinosaurAnim.idle,true,0);
	}
	
	public void HappyAnimPlay() {
		CancelInvoke ("OtherIdleAnimPlay");
		_sA.state.SetAnimation(0, _DinosaurAnim.happy, false);
		_sA.state.AddAnimation(0,_DinosaurAnim.idle,true,0);
	}

	[System.Serializable]
	public class DinosaurAnimation {
		public string idle;
		public string otherIdle;
		public string happy;
	}
}
