/*
 * A Spine-animated cactus loops its idle animation and, when a car enters its trigger, plays a
 * one-shot thorn animation before looping again.
 */
using UnityEngine;
using Spine.Unity;

public class Cactus : MonoBehaviour {

	private SkeletonAnimation _sA;
	public ParticleSystem _particleSystem;

	public string thornName;

	void Start () {

		_sA=GetComponent<SkeletonAnimation> ();

		_sA.state.SetAnimation (0, "animation",true);

		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D+=(GameObject go,Collider2D other)=>{
			if(other.tag=="Car"){
				_sA.state.SetAnimation (0, "animation2",false);//打开刺
				_sA.state.AddAnimation (0, "animation",true,0);

				if(_particleSystem!=null){
					_particleSystem.Play ();
					App.MgrAudio.MultPlay("woosh_appear_"+Random.Range(1,4));
				}

				// Shows the named thorn under the car's Thorn child, only when a thorn name is
				// set.
				if(thornName!=string.Empty){
					other.transform.Find ("Thorn").Find (thornName).GetComponent<Thorn> ().ThornShow ();
				}
			}
		};
	}



}
