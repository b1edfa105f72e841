/*
 * Steers a Spine-animated character by touch and by game events. While _ControlState is
 * OnJoystick, a finger down on either side of it sets its facing and the Move state. FixedUpdate
 * then moves it each physics step in the current _MoveStyle: by itself when walking, and through
 * the scooter, unicycle and spring-shoe components, whose state fields it writes directly. Events
 * are coroutines that take over with SystemControl, play animations and tweens, wait a fixed time,
 * then call ControlBack. At rest it loops its idle, with an occasional alternative idle.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

// The living dinosaur of Gobi_E_05: steered by touch, it walks, eats, is knocked back and rides its tools.
public class Dinosaur : MonoBehaviour
{
    /// <summary>
    /// When left unassigned, Start takes the first SkeletonAnimation on this object or its
    /// children.
    /// </summary>
    public SkeletonAnimation _sA;
    [HideInInspector]
    public Vector2 animPos;
    [HideInInspector]
    public bool onPress;

    /// <summary>
    /// Starts under system control, so touches steer nothing until ControlBack or another writer
    /// sets OnJoystick.
    /// </summary>
    public ControlState _ControlState = ControlState.OnSystem;
    public DinosaurDirection _DinosaurDirection = DinosaurDirection.Right;
    public DinosaurState _DinosaurState;
    public MoveState _MoveStyle;

    public enum ControlState
    {
        OnJoystick,
        OnSystem
    }

    public enum DinosaurDirection
    {
        Left,
        Right
    }

    public enum DinosaurState
    {
        Idle,
        Move
    }

    // Walk and HappyMove come first, so they share their numbers with DinosaurMoveStyle.
    public enum MoveState
    {
        Walk,
        HappyMove,
        Scooter,
        Unicycle,
        SpringShoes
    }

    public enum DinosaurMoveStyle
    {
        normal,
        HappyMove
    }

    DinosaurAnimationName _animName;
    ScooterControl _scooterControl;
    UnicycleControl _unicycleControl;
    SpringShoesControl _springShoesControl;
    Rigidbody2D _rigidbody;
    /// <summary>
    /// True from a finger down that started steering until its finger up. ControlBack reads it to
    /// keep moving while the finger is still held.
    /// </summary>
    bool isTouch;

    void Start ()
    {
        if (_sA == null)
            _sA = GetComponentInChildren<SkeletonAnimation> ();
        animPos = _sA.transform.localPosition;
        _animName = GetComponent<DinosaurAnimationName> ();
        _scooterControl = GetComponent<ScooterControl> ();
        _unicycleControl = GetComponent<UnicycleControl> ();
        _springShoesControl = GetComponent<SpringShoesControl> ();
        _rigidbody = GetComponent<Rigidbody2D> ();
        _DinosaurDirection = transform.localScale.x < 0 ? DinosaurDirection.Left : DinosaurDirection.Right;

        // A prefab whose spring shoes are switched on starts out wearing them.
        if (_springShoesControl != null && _springShoesControl.enabled)
            _MoveStyle = MoveState.SpringShoes;

        DinosaurIdle ();
    }

    void FixedUpdate ()
    {
        // At rest nothing runs, so the tool controls advance only while the state is Move.
        if (_DinosaurState != DinosaurState.Move)
            return;

        switch (_MoveStyle)
        {
            // Walking covers 2 units a second and happy walking 3.5. At a 0.02 s step that is 0.04
            // and 0.07 units per call.
            case MoveState.Walk: DinosaurWalk (2f); break;
            case MoveState.HappyMove: DinosaurWalk (3.5f); break;
            case MoveState.Scooter: _scooterControl.DinosaurScooterMove (); break;
            case MoveState.Unicycle: _unicycleControl.DinosaurUnicycleMove (); break;
            case MoveState.SpringShoes: _springShoesControl.DinosaurSpringMove (); break;
        }
    }

    void DinosaurWalk (float speed)
    {
        LoopAnimationPlay (_animName.Walk);
        // Moves along world x by the sign of the scale, so a dinosaur facing left (scale x below
        // 0) goes toward smaller x.
        transform.Translate (Vector2.right * Mathf.Sign (transform.localScale.x) * speed * Time.fixedDeltaTime, Space.World);
    }

    public void LoopAnimationPlay (string name)
    {
        // The animation is set only when it changes; setting it every physics step would restart
        // the loop from its first frame.
        if (_sA.AnimationName != name)
            _sA.state.SetAnimation (0, name, true);
    }

    void OnFingerDown (FingerEvent fingerEvent)
    {
        if (_ControlState != ControlState.OnJoystick)
            return;

        // Taps on buttons, food, boxes and toys belong to them and do not steer.
        GameObject touched = UICamera.currentObject;
        if (touched != null && (touched.tag == "UI" || touched.tag == "Clickable"))
            return;

        onPress = true;
        isTouch = true;
        Vector2 screenPosition = Camera.main.WorldToScreenPoint (transform.position);
        DinosaurMoveStart (fingerEvent.Position.x >= screenPosition.x ? DinosaurDirection.Right : DinosaurDirection.Left);
    }

    void OnFingerUp (FingerEvent fingerEvent)
    {
        // Ignores an up whose down did not steer, such as a tap on a button.
        if (!isTouch)
            return;
        isTouch = false;
        // If the game has taken over in the meantime, the up only clears isTouch, so ControlBack
        // later finds no finger down and rests.
        if (_ControlState == ControlState.OnJoystick)
            DinosaurStop ();
    }

    // Faces dir (by the sign of localScale.x) and moves on in the current style.
    void DinosaurMoveStart (DinosaurDirection dir)
    {
        CancelInvoke ("DinosaurIdleOther");
        _DinosaurDirection = dir;
        Vector3 scale = transform.localScale;
        // Keeps the size and sets only the sign: a scale x of 0.8 turned Left becomes -0.8.
        transform.localScale = new Vector3 (Mathf.Abs (scale.x) * (dir == DinosaurDirection.Right ? 1 : -1), scale.y, scale.z);
        _DinosaurState = DinosaurState.Move;

        // A tool whose state is already End is left in End rather than switched back to Moving.
        if (_MoveStyle == MoveState.Unicycle && _unicycleControl._unicycleState != UnicycleControl.UnicycleState.End)
        {
            SkeletonRest ();
            _unicycleControl._unicycleState = UnicycleControl.UnicycleState.Moving;
        }
        else if (_MoveStyle == MoveState.SpringShoes && _springShoesControl._springShoesState != SpringShoesControl.SpringShoesState.End)
        {
            _springShoesControl._springShoesState = SpringShoesControl.SpringShoesState.Moving;
        }
    }

    // Walking stops at once; the scooter rolls on, the unicycle ends its stroke and the shoes their hop.
    void DinosaurStop ()
    {
        if (_MoveStyle == MoveState.Scooter)
            _DinosaurState = DinosaurState.Idle;
        else if (_MoveStyle == MoveState.Unicycle)
        {
            if (_unicycleControl._unicycleState != UnicycleControl.UnicycleState.End)
                _unicycleControl._unicycleState = UnicycleControl.UnicycleState.Idle;
        }
        else if (_MoveStyle == MoveState.SpringShoes)
        {
            if (_springShoesControl._springShoesState != SpringShoesControl.SpringShoesState.End)
                _springShoesControl._springShoesState = SpringShoesControl.SpringShoesState.Idle;
        }
        else
            DinosaurIdle ();
    }

    void DinosaurIdle ()
    {
        _DinosaurState = DinosaurState.Idle;
        CancelInvoke ("DinosaurIdleOther");
        _sA.state.SetAnimation (0, _animName.Idle, true);
        // The first alternative idle comes 2 s after resting, then one every 5 s until a move or a
        // takeover cancels it.
        InvokeRepeating ("DinosaurIdleOther", 2f, 5f);
    }

    void DinosaurIdleOther ()
    {
        // Random.Range with ints excludes its upper bound, so any entry of IdleOther can be
        // picked. The looping idle is queued to follow it.
        _sA.state.SetAnimation (0, _animName.IdleOther [Random.Range (0, _animName.IdleOther.Length)], false);
        _sA.state.AddAnimation (0, _animName.Idle, true, 0);
    }

    // The game takes over: it stands still until it is given back.
    void SystemControl ()
    {
        _ControlState = ControlState.OnSystem;
        _DinosaurState = DinosaurState.Idle;
        CancelInvoke ("DinosaurIdleOther");
        if (_rigidbody != null)
            _rigidbody.velocity = Vector2.zero;
    }

    // Back to the player: on if the finger is still down, else at rest in the current style.
    void ControlBack ()
    {
        _ControlState = ControlState.OnJoystick;
        if (isTouch)
            DinosaurMoveStart (_DinosaurDirection);
        else if (_MoveStyle == MoveState.Unicycle)
            _unicycleControl.DinosaurUnicycleIdle ();
        else if (_MoveStyle == MoveState.SpringShoes)
            _springShoesControl.DinosaurSpringIdle ();
        else
            DinosaurStop ();
    }

    // Stops the unicycle's idle sway and puts the skeleton back at its resting place.
    void SkeletonRest ()
    {
        TweenPosition tween = _sA.GetComponent<TweenPosition> ();
        if (tween != null)
            tween.enabled = false;
        _sA.transform.localPosition = animPos;
    }

    // A 0.8 s hop to x: JumpUp as the skeleton rises, Dropping as it falls, DropDown and a thud on landing.
    IEnumerator DinosaurJump (float x)
    {
        SkeletonRest ();
        _sA.state.SetAnimation (0, _animName.JumpUp, false);
        // The body glides to x over the whole 0.8 s, while only the skeleton child rises 1.5 units
        // and falls 1.5. The hop's height therefore never moves the body.
        MyTween.PositionPlay (gameObject, 0.8f, new Vector3 (x, transform.localPosition.y, transform.localPosition.z), UITweener.Method.Linear);
        iTween.MoveBy (_sA.gameObject, iTween.Hash ("y", 1.5f, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds (0.4f);
        _sA.state.SetAnimation (0, _animName.Dropping, true);
        iTween.MoveBy (_sA.gameObject, iTween.Hash ("y", -1.5f, "time", 0.4f, "easeType", iTween.EaseType.easeInQuad));
        yield return new WaitForSeconds (0.4f);
        _sA.transform.localPosition = animPos;
        _sA.state.SetAnimation (0, _animName.DropDown, false);
        App.MgrAudio.Play ("dino_land", false, 1, 1);
    }

    public IEnumerator OriginMove ()
    {
        SystemControl ();
        StartCoroutine (DinosaurJump (transform.localPosition.x));
        // Waits 1.4 s, past the 0.8 s jump, so the landing has begun before the player can steer
        // again.
        yield return new WaitForSeconds (1.4f);
        ControlBack ();
    }

    public void DinosaurSystemMove (DinosaurDirection dir)
    {
        // Switching to OnSystem first keeps touches from steering; the move then goes on in
        // FixedUpdate until other code stops it.
        _ControlState = ControlState.OnSystem;
        DinosaurMoveStart (dir);
    }

    public IEnumerator DestinationToHappy ()
    {
        SystemControl ();
        SkeletonRest ();
        // Plays the shout once, then queues the looping idle. ControlBack is never called here, so
        // the dinosaur stays under system control.
        _sA.state.SetAnimation (0, _animName.HappyShout, false);
        _sA.state.AddAnimation (0, _animName.Idle, true, 0);
        yield break;
    }

    public void DinosaurKnock ()
    {
        StartCoroutine (Knock ());
    }

    IEnumerator Knock ()
    {
        // Remembers whether the game was driving it. After the knock, a scripted walk resumes in
        // the same direction; otherwise the player gets control back.
        bool system = _ControlState == ControlState.OnSystem;
        SystemControl ();
        _sA.state.SetAnimation (0, _animName.Knock, false);
        // Thrown one unit back, against its facing.
        MyTween.PositionPlay (gameObject, 0.3f, transform.localPosition - Vector3.right * Mathf.Sign (transform.localScale.x), UITweener.Method.EaseOut);
        // For example, facing right at local x 3, it has slid to x 2 after 0.3 s and holds still
        // until 0.8 s.
        yield return new WaitForSeconds (0.8f);
        _MoveStyle = MoveState.Walk;
        if (system)
            DinosaurSystemMove (_DinosaurDirection);
        else
            ControlBack ();
    }

    public void PlayerEatFood (GameObject food)
    {
        StartCoroutine (EatFood (food));
    }

    IEnumerator EatFood (GameObject food)
    {
        SystemControl ();
        _sA.state.SetAnimation (0, _animName.Eat, false);
        // The food flies to the dinosaur and shrinks away into it.
        MyTween.PositionPlay (food, 0.4f, transform.position + Vector3.up, UITweener.Method.EaseIn);
        TweenScale.Begin (food, 0.4f, Vector3.zero);
        // Destroyed at 0.5 s, after the 0.4 s flight and shrink have finished.
        Destroy (food, 0.5f);
        yield return new WaitForSeconds (1f);
        _MoveStyle = MoveState.HappyMove;
        ControlBack ();
    }

    void ShowWheels (bool show)
    {
        // The wheel objects come from ScooterControl; they are shown while the dinosaur rides and
        // hidden when it gets off.
        for (int i = 0; i < _scooterControl.wheels.Length; i++)
            _scooterControl.wheels [i].gameObject.SetActive (show);
    }

    // Hops onto the scooter at pos; by 1.4 s (when the tool's own sprite goes) it rides.
    public IEnumerator GetScooterTools (Vector2 pos)
    {
        SystemControl ();
        StartCoroutine (DinosaurJump (pos.x));
        yield return new WaitForSeconds (1.4f);
        ShowWheels (true);
        _MoveStyle = MoveState.Scooter;
        // canMove and the wheel rotation are switched on before ControlBack, which starts moving
        // at once if the finger is still down.
        _scooterControl.canMove = true;
        _scooterControl.ScooterWheelCanRot ();
        ControlBack ();
    }

    public IEnumerator ScooterToolsEnd ()
    {
        SystemControl ();
        _scooterControl.canMove = false;
        ShowWheels (false);
        _MoveStyle = MoveState.Walk;
        // Hops 1.5 units forward off the scooter; for example, from x 4 facing left it lands at x
        // 2.5.
        StartCoroutine (DinosaurJump (transform.localPosition.x + Mathf.Sign (transform.localScale.x) * 1.5f));
        yield return new WaitForSeconds (1f);
        ControlBack ();
    }

    public IEnumerator GetUnicycleTools (Vector2 pos)
    {
        SystemControl ();
        _sA.state.SetAnimation (0, _unicycleControl._unicycleAnimation.cycle_geton, false);
        // Glides to the unicycle's x in 0.5 s while the get-on animation plays, then waits until
        // 1.4 s before riding.
        MyTween.PositionPlay (gameObject, 0.5f, new Vector3 (pos.x, transform.localPosition.y, transform.localPosition.z), UITweener.Method.EaseOut);
        yield return new WaitForSeconds (1.4f);
        _MoveStyle = MoveState.Unicycle;
        _unicycleControl._unicycleState = UnicycleControl.UnicycleState.Idle;
        ControlBack ();
    }

    // The stroke under way ends, then UnicycleControl hands over to DiscardUnicycleTools.
    public void UnicycleToolsEnd ()
    {
        _ControlState = ControlState.OnSystem;
        SkeletonRest ();
        _unicycleControl._unicycleState = UnicycleControl.UnicycleState.End;
        _DinosaurState = DinosaurState.Move;
    }

    public IEnumerator DiscardUnicycleTools ()
    {
        // Walk first, so that FixedUpdate stops driving the unicycle.
        _MoveStyle = MoveState.Walk;
        SystemControl ();
        SkeletonRest ();
        _unicycleControl._unicycleState = UnicycleControl.UnicycleState.Idle;
        _sA.state.SetAnimation (0, _unicycleControl._unicycleAnimation.cycle_getoff, false);
        yield return new WaitForSeconds (1f);
        ControlBack ();
    }

    public IEnumerator DiscardSpringShoeTools ()
    {
        _MoveStyle = MoveState.Walk;
        SystemControl ();
        _springShoesControl._springShoesState = SpringShoesControl.SpringShoesState.Idle;
        _springShoesControl.enabled = false;
        StartCoroutine (DinosaurJump (transform.localPosition.x));
        yield return new WaitForSeconds (1f);
        ControlBack ();
    }
}
