/*
 * Plays a fall-down hit sound whenever this object's trigger touches something tagged Terrain.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour {

	void Start () {
		
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D+=(GameObject go,Collider2D other)=>{
			if(other.tag=="Terrain"){
				App.MgrAudio.Play("car_falldown_hit");
			}
		};
	}
}
