/*
 * Plays a hit sound each time something tagged Car enters this object's trigger.
 */
using UnityEngine;

public class BridgeAudio : MonoBehaviour {

	void Start () {
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D+=(GameObject go,Collider2D other)=>{
			if(other.tag=="Car"){
				App.MgrAudio.Play("player_hit");
			}
		};
	}
}
