/*
 * Drives a Spine-animated character that walks left or right on land, then jumps into a car and
 * plays reactions while riding. Start stores the component in the static _instance, which other
 * scripts use to call the reaction methods. Each pose is set on animation track 0. Idle loops are
 * scheduled with Invoke and InvokeRepeating by method name and cancelled by the same names before
 * another pose takes over, so renaming those methods breaks the string calls. After StartJump the
 * character is parented to the car, finger messages go to the car, and FixedUpdate no longer walks
 * it.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class Character : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is null before any Character has started, and the last one to start
	/// wins.
	/// </summary>
	public static Character _instance;
	public GameObject m_Skeleton;

	private SkeletonAnimation _sA;

	public  CharacterPlace _characterPlace;
	private CharacterState _characterState;

	private GameObject characterPosition;
	private GameObject m_Car;

	public GameObject jumpTrigger;

	public CarSceneManage _carSceneManage;
	public GuideButton _guideButton;

	void Start () 
	{
		_instance = this;

		_sA = m_Skeleton.GetComponent<SkeletonAnimation> ();

		// Turns off collisions between these two layers for the whole 2D physics scene, not just
		// for this object.
		Physics2D.IgnoreLayerCollision (9, 10);

		// Jump handlers are attached after 0.7 s, so presses and trigger entries before then do
		// not start a jump.
		Invoke ("JumpEvent", 0.7f);

		CharacterOnLandIdle ();

		// Matches a Spine event by its string form; integer Random.Range excludes the max, so one
		// of footsteps_dirt_2 to footsteps_dirt_6 plays.
		_sA.state.Event += delegate(TrackEntry trackEntry, Spine.Event e) 
		{
			if(e.ToString() == "footstep")
			{		
				App.MgrAudio.MultPlay("footsteps_dirt_"+Random.Range(2, 7), 0.7f, 1);
				
			}
		};
	} 

	void FixedUpdate () 
	{
		// Once CharacterJumpOnCar sets OnCar, the walk states no longer move anything.
		if(_characterPlace == CharacterPlace.OnLand)
		{
			switch (_characterState)
			{
				case CharacterState.LeftMove: CharacterMove(-1);break;
				case CharacterState.RightMove: CharacterMove(1);break;
			}
		}
	}

	private void CharacterMove(int d)
	{
		// Guarded so the walk clip is not restarted from its first frame on every physics step.
		if(_sA.AnimationName != "zou2")
		_sA.state.SetAnimation(0,"zou2",true); 
	
		// An x scale of -1 mirrors the character to face left.
		transform.localScale = new Vector3(d,1,1);
		
		// Moves 1.5 units per second; at a 0.02 s fixed step that is 0.03 units per step.
		transform.Translate (Vector2.right * d * 1.5f * Time.fixedDeltaTime);
	}

	public enum CharacterPlace
	{
		OnLand,
		OnCar,
	}

	enum CharacterState
	{
		Idle,
		LeftMove,
		RightMove,
		Other,
	}


	private void CharacterOnLandIdle()
	{
		_characterState = CharacterState.Idle;
		_sA.state.SetAnimation(0,"huxi",true);

		// Each call adds one more repeating schedule, which callers cancel by name.
		InvokeRepeating ("CharacterOnLandIdleOther", 1.33f, 4f);
	}

	private void CharacterOnLandIdleOther()
	{
		string[] animations = new string[] {"huxizayakan","huxizayakan2","huxizaya" };

		// Range(0,3) yields index 0, 1 or 2. The sound is then chosen from the clip now playing,
		// and the third clip has no sound.
		_sA.state.SetAnimation(0,animations[Random.Range(0,3)],false);

		if(_sA.AnimationName == "huxizaya")
			App.MgrAudio.Play("m_aha_8", false, 1, 1);
		else if(_sA.AnimationName == "huxizayakan")
			App.MgrAudio.Play("m_aha_7", false, 1, 1);

		// Delay 0 queues the looping base idle to start when the one-shot clip ends.
		_sA.state.AddAnimation(0,"huxi",true,0);
	}

	void OnFingerDown(FingerEvent fingerEvent)
	{
		// Cancelling comes before the UI check, so a tap on UI still stops the idle loop.
		CancelInvoke ("CharacterOnLandIdle");
		CancelInvoke ("CharacterOnLandIdleOther");

		if (UICamera.currentObject == gameObject || UICamera.currentObject.tag == "Clickable" || UICamera.currentObject.tag == "UI")
			return;

		Vector2 screenCharacterPosition = Camera.main.WorldToScreenPoint (gameObject.transform.position);

		// Compares the finger with the character's screen x. With the finger at x=600 and the
		// character at 400, the character walks right, and it keeps walking until
		// CharacterOnLandIdle sets Idle.
		if(fingerEvent.Position.x >= screenCharacterPosition.x)
		_characterState = CharacterState.RightMove;
		else
		_characterState = CharacterState.LeftMove;
	}

	void OnFingerUp(FingerEvent fingerEvent)
	{
		// The character keeps walking for 0.6 s after release.
		Invoke ("CharacterOnLandIdle", 0.6f);
	}

	private void JumpEvent()
	{
		UIEventListener.Get (gameObject).onPress += delegate(GameObject go,bool isDown) {
			if(isDown)
				StartJump();
		};

		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate(GameObject go,Collider2D other) {
			if(other.gameObject == jumpTrigger)
				StartJump();
		};
	}

	public void StartJump()
	{
		// Colliders, the trigger and its parent's collider are disabled so no more trigger events
		// fire. The Rigidbody2D is removed so physics does not move the body while tweens do.
		_carSceneManage.CarAnimStop ();

		gameObject.GetComponent<CircleCollider2D> ().enabled = false;
		gameObject.GetComponent<BoxCollider2D> ().enabled = false;

		jumpTrigger.SetActive (false);
		jumpTrigger.transform.parent.GetComponent<Collider2D> ().enabled = false;

		Destroy (gameObject.GetComponent<Rigidbody2D> ());

		StartCoroutine (CharacterJumpOnCar ());
	}

	IEnumerator CharacterJumpOnCar()
	{
		// Set first so FixedUpdate stops walking at once.
		_characterPlace = CharacterPlace.OnCar;

		// Resets state to Idle and the base pose; the 0.2 s wait then lets the repeating variant
		// schedule be cancelled along with any idle call still pending from OnFingerUp.
		CharacterOnLandIdle ();
		yield return new WaitForSeconds (0.2f);

		CancelInvoke ("CharacterOnLandIdle");
		CancelInvoke ("CharacterOnLandIdleOther");

		// These lookups run only after the delay, and later steps dereference both results without
		// a null check.
		characterPosition = GameObject.Find ("CharacterPosition");
		m_Car = GameObject.FindGameObjectWithTag ("Car");

		gameObject.GetComponent<FingerDownDetector>().MessageTarget = m_Car;
		gameObject.GetComponent<FingerUpDetector>().MessageTarget = m_Car;

		_sA.state.SetAnimation(0,"tiao3",true); 

		TweenScale.Begin (m_Car, 0.1f, Vector3.one);

		yield return new WaitForSeconds (0.2f);
		App.MgrAudio.Play("character-jump_1", false, 1, 1);
		// Reparenting to the seat anchor and setting scale to one clears any left-facing mirror
		// left from walking.
		gameObject.transform.parent = characterPosition.transform;
		transform.localScale = Vector2.one;

		// The root slides to local (-0.65, 0) over 1.3 s while the skeleton arcs up 4 units, then
		// down 3. The remaining offsets are cleared when both local positions are zeroed at the
		// end.
		TweenPosition.Begin (gameObject, 1.3f, new Vector2 (-0.65f, 0));

		iTween.MoveBy(m_Skeleton,iTween.Hash("y", 4f, "time", 0.6f, "easeType", iTween.EaseType.easeOutQuad));

		yield return new WaitForSeconds (0.6f);
		// The sorting order changes at the top of the arc, before the descent.
		_sA.GetComponent<Renderer> ().sortingOrder = 43;
		iTween.MoveBy(m_Skeleton,iTween.Hash("y", -3f, "time", 0.6f, "easeType", iTween.EaseType.easeInCubic));
		yield return new WaitForSeconds (0.6f);

		TweenPosition.Begin (m_Skeleton, 0.15f, new Vector2 (0.65f, 0));
		transform.localEulerAngles = Vector3.zero;
		App.MgrAudio.Play("dino_land", false, 1, 1);

		yield return new WaitForSeconds (0.1f);
		Camera.main.GetComponent<FollowTarget> ().isFollow = true;
		yield return new WaitForSeconds (0.4f);

		App.MgrAudio.Play("m_aha_3", false, 1, 1);
		_sA.state.SetAnimation(0,"zuozhedaiji5",true);

		// Runs after the landing pose, 0.5 s before the final reset and the guide button.
		CarSetting ();

		yield return new WaitForSeconds (0.5f);

		transform.localPosition = Vector2.zero;
		m_Skeleton.transform.localPosition = Vector2.zero;
		CharacterOnCarIdle ();
		_guideButton.GuideButtonShow ();
	}

	private void CarSetting()
	{
		// The car must carry a Car component; the three lookups below are optional and skipped
		// when absent.
		StartCoroutine (m_Car.GetComponent<Car> ().EngineAudioPlay ());

		Transform posPop = m_Car.transform.Find ("POPSpawn");
		if(posPop != null)
		posPop.GetComponent<POPSpawn> ().POPStart ();

		Transform Flame = m_Car.transform.Find ("CarrotFlame");
		if(Flame != null)
		Flame.GetComponent<CarrotFlame> ().CarrotFlameShow ();
		 
		GameObject sc = GameObject.Find ("SceneColorManage");
		if(sc != null)
		sc.GetComponent<SceneColorManage> ().FindJeepLight ();
	}

	private void CharacterOnCarIdle()
	{
		// Restores normal speed, since CharacterCheerStop leaves the track at 0.7.
		_sA.state.TimeScale = 1;
		_characterState = CharacterState.Idle;
		_sA.state.SetAnimation(0,"zuozhedaiji",true);

		InvokeRepeating ("CharacterOnCarIdleOther", 2.66f, 4f);
	}

	private void CharacterOnCarIdleOther()
	{
		string[] animations = new string[] {"zuozhedaiji2","zuozhedaiji5","zuozhedaiji7" };
		
		_sA.state.SetAnimation(0,animations[Random.Range(0,3)],false);
		
		if(_sA.AnimationName == "zuozhedaiji5")
			App.MgrAudio.Play("m_aha_8", false, 1, 1);
		else if(_sA.AnimationName == "zuozhedaiji7")
			App.MgrAudio.Play("m_aha_7", false, 1, 1);

		_sA.state.AddAnimation(0,"zuozhedaiji",true,0);
	}

	public void CharacterHappy()
	{
		// Cancels the idle and the variant loop so they do not overwrite the reaction, then
		// schedules a return to the car idle after 1.9 s.
		_characterState = CharacterState.Other;

		CancelInvoke ("CharacterOnCarIdle");
		CancelInvoke ("CharacterOnCarIdleOther");

		string[] animations = new string[] {"zuozhedaiji3","zuozhedaiji6" };
		_sA.state.SetAnimation(0,animations[Random.Range(0,2)],false); 

		Invoke ("CharacterOnCarIdle", 1.9f);

		string[] SoundHappy = new string[] {"m_aha_1","m_aha_3","m_aha_4" };
		App.MgrAudio.RandomPlay (SoundHappy, false);
	}

	public void CharacterUnhappy()
	{
		_characterState = CharacterState.Other;

		CancelInvoke ("CharacterOnCarIdle");
		CancelInvoke ("CharacterOnCarIdleOther");

		string[] animations = new string[] {"zuozhesiyuyan","zuozheyoudianqi"};
		_sA.state.SetAnimation(0,animations[Random.Range(0,2)],false); 
		Invoke ("CharacterOnCarIdle", 2.5f);

		string[] SoundUnHappy = new string[] {"m_disapoint_2","m_disapoint_7" };
		App.MgrAudio.RandomPlay (SoundUnHappy, false);
	}

	/// <summary>
	/// Schedules no return to idle; the queued looping clip holds until another reaction or cheer
	/// call.
	/// </summary>
	public void CharacterArrive()
	{
		_characterState = CharacterState.Other;

		CancelInvoke ("CharacterOnCarIdle");
		CancelInvoke ("CharacterOnCarIdleOther");

		_sA.state.SetAnimation(0,"zuozhezhongdian",false);
		_sA.state.AddAnimation(0,"zuozhedaiji7",true,0);

		string[] sounds = new string[] {"m_aha_2","m_aha_6" };
		App.MgrAudio.RandomPlay (sounds, false);
	}

	/// <summary>
	/// huanhu2 loops after huanhu1 until CharacterCheerStop.
	/// </summary>
	public void CharacterCheerGo()
	{
		_characterState = CharacterState.Other;
		CancelInvoke ("CharacterOnCarIdle");
		CancelInvoke ("CharacterOnCarIdleOther");

		_sA.state.TimeScale = 1;
		_sA.state.SetAnimation(0,"huanhu1",false); 
		_sA.state.AddAnimation(0,"huanhu2",true,0); 
	}

	public void CharacterCheerStop()
	{
		// huanhu3 plays at 0.7 speed, and CharacterOnCarIdle resets the scale 0.33 s later.
		_sA.state.TimeScale = 0.7f;
		_sA.state.SetAnimation(0, "huanhu3", false); 
		Invoke ("CharacterOnCarIdle", 0.33f);
	}
}
