/*
 * Drives a scooter body. FixedUpdate starts or stops a looping rolling sound, spins the wheel
 * transforms by horizontal velocity, and picks the idle or downhill loop animation from velocity
 * and the sign of the tilt. DinosaurScooterMove, called from outside, pushes the body while it is
 * under a speed cap and switches between the brake and uphill animations. Braking (facing against
 * the motion) sets wheelRotRatio to 0, which also silences the loop sound and stops wheel spin,
 * until the value saved in rotRation is restored. Trigger callbacks for Water or Soil tagged
 * colliders set noSmog.
 */
using UnityEngine;

public class ScooterControl : MonoBehaviour {
	
	[HideInInspector]
	public bool canMove;
	public DinosaurScooterAnimation _scooterAnimation;
	public GameObject bar;  								    //速度
	public int pushPower = 40;								    //推动力
	public int wheelRotRatio = 5;							    //车轮旋转速率
	public Transform[] wheels;								    //车轮
	public ParticleSystem wheelParticle; 					    //车轮摩擦

	/// <summary>
	/// Copy of the inspector wheelRotRatio taken in Start, used to restore it after braking sets it
	/// to 0.
	/// </summary>
	int rotRation;
	Dinosaur _dinosaur;
	/// <summary>
	/// True while touching a Water or Soil trigger; brake particles and brake sounds are skipped
	/// then.
	/// </summary>
	bool noSmog;
	/// <summary>
	/// Limits the brake sound to once per braking episode; cleared whenever the push path is not
	/// braking.
	/// </summary>
	bool isBrakeAd;

	void Start() {
		_dinosaur = gameObject.GetComponent<Dinosaur>();
		rotRation = wheelRotRatio;

		Collider2DEvent.Get(gameObject).Event_TriggerStay2D += delegate (GameObject go, Collider2D other) {
			if (other.tag == "Water" || other.tag == "Soil") {
				noSmog = true;
			}
		};

		Collider2DEvent.Get(gameObject).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Water" || other.tag == "Soil") {
				noSmog = false;
			}
		};
	}

	void FixedUpdate() {
		if (wheelRotRatio != 0
		    && Mathf.Abs (GetComponent<Rigidbody2D>().velocity.x) > 0.1f
		    && canMove) {
			App.MgrAudio.Play("kid-scooter-loop1",false,1,1);
		} else {
			App.MgrAudio.Stop ("kid-scooter-loop1");
		}

		if (canMove) {
			for (int i=0; i< wheels.Length; i++) {
				// Example: velocity.x 4, ratio 5, scale.x 1 gives -20 degrees about Z per physics
				// step; scale.x -1 reverses the spin.
				wheels[i].transform.Rotate (new Vector3 (0, 0,-1*GetComponent<Rigidbody2D>().velocity.x*(wheelRotRatio*1*transform.localScale.x)));
			}

			// && binds tighter than ||, so this is "facing right while moving left at 1 or more"
			// or the mirror case; braking animation is left to DinosaurScooterMove.
			if (_dinosaur._DinosaurDirection == Dinosaur.DinosaurDirection.Right 
			    && GetComponent<Rigidbody2D>().velocity.x <= -1
			    || _dinosaur._DinosaurDirection == Dinosaur.DinosaurDirection.Left
			    && GetComponent<Rigidbody2D>().velocity.x >= 1) {
								return;
			} else {
				// The sign of the quaternion z component separates the two tilt directions. Here
				// velocity in (-12, 1) gives idle, -12 or below gives downhill, and 1 or above
				// changes nothing, keeping the uphill clip set while pushing.
				if (transform.localRotation.z >= 0) {
					if (GetComponent<Rigidbody2D>().velocity.x < 1
					    && GetComponent<Rigidbody2D>().velocity.x > -12) {
						_dinosaur.LoopAnimationPlay (_scooterAnimation.car_idle);
					} else if (GetComponent<Rigidbody2D>().velocity.x <= -12) {
						_dinosaur.LoopAnimationPlay (_scooterAnimation.car_downhill);
					}
				} else {
					// Mirror of the thresholds above: velocity in (-1, 12) gives idle, 12 or more
					// gives downhill, -1 or below keeps the current clip.
					if (GetComponent<Rigidbody2D>().velocity.x > -1
						&& GetComponent<Rigidbody2D>().velocity.x < 12) {
									_dinosaur.LoopAnimationPlay (_scooterAnimation.car_idle);
					} else if (GetComponent<Rigidbody2D>().velocity.x >= 12) {
									_dinosaur.LoopAnimationPlay (_scooterAnimation.car_downhill);
					}
				}
			}
		}	
	}

	public void ScooterWheelCanRot() {
		wheelRotRatio = rotRation;
	}
	
	//滑板车运动
	public void DinosaurScooterMove() {
		// Force is added only while |velocity.x| <= 8, capping speed gained by pushing;
		// localScale.x picks the direction, e.g. scale -1 with pushPower 40 pushes 40 units toward
		// the body's left.
		if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 8) {
			GetComponent<Rigidbody2D>().AddRelativeForce (Vector2.right * transform.localScale.x * pushPower);
		}

		if (_dinosaur._DinosaurDirection == Dinosaur.DinosaurDirection.Right 
		    && GetComponent<Rigidbody2D>().velocity.x <= -1
		    || _dinosaur._DinosaurDirection == Dinosaur.DinosaurDirection.Left
		    && GetComponent<Rigidbody2D>().velocity.x >= 1) {
							wheelRotRatio = 0;
							_dinosaur.LoopAnimationPlay(_scooterAnimation.car_brake);
			//刹车摩擦
			if (Time.frameCount % 3 == 0) {
				if (noSmog) {
					return ;
				}
				wheelParticle.Play();

				if (!isBrakeAd) {
					string[] brakes = new string[]{"cartoon_brake_1","cartoon_brake_2","cartoon_brake_3"};
					App.MgrAudio.RandomPlay(brakes,false);
					isBrakeAd = true;
				}
			}
		} else {
			// Leaving the brake state re-arms the brake sound and restores wheel spin.
			isBrakeAd = false;
			wheelRotRatio = rotRation;
			// Uphill plays only when moving at least 1 unit per second in the direction that
			// matches the tilt sign.
			if (transform.localRotation.z >= 0) {
				if (GetComponent<Rigidbody2D>().velocity.x >= 1) {
					_dinosaur.LoopAnimationPlay(_scooterAnimation.car_uphill);
				}
			} else {
				if (GetComponent<Rigidbody2D>().velocity.x <= -1) {
					_dinosaur.LoopAnimationPlay(_scooterAnimation.car_uphill);
				}
			}
		}
	}
}
