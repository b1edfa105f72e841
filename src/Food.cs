/*
 * Makes a food item that falls and is fed to the dinosaur. A press on its child trigger plays a
 * sound; while the item is still off the ground, the press drops it (fruit is pushed up with a
 * spin, apple rotates first) and later raises its sorting order. Once the item has landed on
 * terrain, a press hands it to the dinosaur, but only while the dinosaur is walking under joystick
 * control. Hitting another "Clickable" item releases that item too, so items can fall in a chain.
 */
using UnityEngine;
using System;
public class Food : MonoBehaviour
{
public enum FoodKind
{
	Fruit,//水果
	Apple,
	Meat
}
public FoodKind _foodKind;
/// <summary>
/// Set by a terrain collision and never cleared, so a landed item can only be eaten afterwards.
/// </summary>
bool onTerrain;
Dinosaur _Dinosaur;
GameObject trigger;
/// <summary>
/// Cleared while the item falls to block repeat presses, and set again on landing.
/// </summary>
bool canClick =true;
void Start ()
	{
		trigger = this.transform.GetChild (0).gameObject;
		Collider2DEvent.Get (gameObject).Event_ColliderEnter2D += delegate(GameObject go, Collision2D other) {
			if (other.gameObject.tag == "Terrain") {
				onTerrain = true;
				canClick = true;
			}
			// Gives the hit item physics and raises its sorting order, starting its own fall.
			if (other.gameObject.tag == "Clickable") {
				other.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
				other.gameObject.GetComponent<TweenScale>().enabled = false;
				other.gameObject.GetComponent<Food>().ChangerOrder ();
			}
		}; 
		UIEventListener.Get (trigger).onPress += delegate(GameObject go, bool isDown)
        {
			if(isDown&&canClick)
			{
				if(_foodKind == FoodKind.Meat)
				{
					App.MgrAudio.MultPlay ("item_click_3", 1f, 1f);
				}
				else
				{
					App.MgrAudio.MultPlay ("item-select", 1f, 1f);
				}
				if (!onTerrain) {
					canClick = false;
					gameObject.GetComponent<TweenScale>().enabled = false;
					App.MgrTool.TweenPress (gameObject,0.2f,1.2f);
					// Meat gets no physics here; MeatShow drops it instead.
					if(_foodKind == FoodKind.Fruit)
					{
						GetComponent<Rigidbody2D> ().isKinematic = false;
						GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 150f);
						GetComponent<Rigidbody2D> ().AddTorque (UnityEngine.Random.Range (-10, 10));
						App.MgrTool.YieldMethod (0.7f, delegate() {
							ChangerOrder ();
						});
					}
					else if(_foodKind == FoodKind.Apple)
					{ 
						gameObject.GetComponent<TweenRotation>().PlayForward();
						App.MgrTool.YieldMethod (1f, delegate() {
							gameObject.GetComponent<TweenRotation>().enabled = false;
							GetComponent<Rigidbody2D> ().isKinematic = false;
							ChangerOrder();
						});
					}
				} 
				else
				{
					_Dinosaur = GameObject.FindGameObjectWithTag("Dinosaur").GetComponent<Dinosaur>();
					if(_Dinosaur._ControlState == Dinosaur.ControlState.OnJoystick&&_Dinosaur._MoveStyle == Dinosaur.MoveState.Walk)
					{
						// Turns off the trigger, collider, parent and rigidbody before the
						// dinosaur takes the item.
						trigger.SetActive(false);
						gameObject.GetComponent<Collider2D>().enabled = false;
						gameObject.transform.parent = null;
						Destroy (GetComponent<Rigidbody2D>());
						App.MgrTool.TweenShake (gameObject,0f);
						_Dinosaur.PlayerEatFood (gameObject);
					}
				}
				
			}

		};
	}
	public void MeatShow()
	{
		canClick = false;
		GetComponent<Rigidbody2D> ().isKinematic = false;
		App.MgrAudio.MultPlay ("item_jump", 1f, 1f);
		App.MgrTool.YieldMethod (1f, delegate() {
			ChangerOrder();
		});
	}
	public void ChangerOrder()
	{
		// The delayed calls can come after the item was eaten.
		if (this == null) return;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 50;
		// The trigger draws above the item (52 over 50).
		trigger.GetComponent<SpriteRenderer> ().sortingOrder = 52;
	}
}
