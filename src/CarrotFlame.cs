/*
 * Once shown, scales the flame and speeds up its animation with the horizontal speed of a
 * rigidbody.
 */
using UnityEngine;

public class CarrotFlame : MonoBehaviour {

	public Rigidbody2D m_Rigidbody;
	private Animator anim;

	public bool isShow;

	void Start () {
		anim=GetComponent<Animator> ();
	}
	public void CarrotFlameShow(){
		gameObject.GetComponent<TweenScale> ().PlayForward ();
		App.MgrTool.YieldMethod (0.2f, ()=>{
			isShow=true;
		});
	}
	void Update(){

		if (isShow) {
			if (Mathf.Abs(m_Rigidbody.velocity.x) > 1) {
				// Above a speed of 1 the size and pace grow; at 10, for example, the scale becomes
				// 1.0 by 0.9 and the animation runs at 3.5 times.
				transform.localScale = new Vector3 (0.7f + Mathf.Abs (m_Rigidbody.velocity.x) * 0.03f, 0.7f + Mathf.Abs (m_Rigidbody.velocity.x) * 0.02f, 1);
				anim.speed = 1 + Mathf.Abs (m_Rigidbody.velocity.x) * 0.25f;
			} else {
				transform.localScale = new Vector3 (0.7f, 0.7f, 1);
				anim.speed = 1;
			}
		}
	}
}
