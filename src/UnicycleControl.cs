/*
 * Holds the dinosaur's unicycle animation names and runs its ride cycle. DinosaurUnicycleMove adds
 * fixedDeltaTime to counter on each call. While counter is at most 1.2 it pushes the body in the
 * facing direction, and past that it acts on _unicycleState. counter starts at 2, so the first
 * call goes straight to that decision.
 */
using UnityEngine;

[System.Serializable]
public class DinosaurUnicycleAnimation
{
    public string cycle_geton;
    public string cycle_idle;
    public string cycle_forward;
    public string cycle_getoff;
}

public class UnicycleControl : MonoBehaviour
{
    public DinosaurUnicycleAnimation _unicycleAnimation;

    Dinosaur _dinosaur;

    public int pushPower;
    float counter = 2;

    public UnicycleState _unicycleState;
    public enum UnicycleState
    {
        Idle,
        Moving,
        End
    }

    // Use this for initialization
    void Start ()
    {
        _dinosaur = gameObject.GetComponent<Dinosaur> ();
    }

    public void DinosaurUnicycleIdle ()
    {
        _dinosaur._DinosaurState = Dinosaur.DinosaurState.Idle;

        _dinosaur._sA.state.SetAnimation(0, _unicycleAnimation.cycle_idle, true);

        // The idle sway ping-pongs the sprite between its tween start and 0.3 units left of
        // animPos, with a duration of 0.5555 s.
        MyTween.PositionPlay (_dinosaur._sA.gameObject, 0.5555f, _dinosaur.animPos + new Vector2 (-0.3f, 0), UITweener.Method.Linear, UITweener.Style.PingPong, 0);
    }

    public void DinosaurUnicycleMove ()
    {
        App.MgrAudio.Play ("bicycle_loop", true);

        counter += Time.fixedDeltaTime;

        // Each forward stroke pushes for the first 1.2 s after counter was reset to 0.
        if (counter <= 1.2f) 
        {
            if (_dinosaur._DinosaurDirection == Dinosaur.DinosaurDirection.Right) 
            {
                // Force is applied only below 7 units per second to the right, or 6 to the left,
                // so the speed caps differ by direction. The force is relative, so the body's
                // rotation turns it, and its upward part is one fifth of pushPower.
                if (GetComponent<Rigidbody2D> ().velocity.x <= 7) 
                {
                    GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (pushPower, pushPower * 0.2f));
                }
            } 
            else 
            {
                if (GetComponent<Rigidbody2D> ().velocity.x >= -6) 
                {
                    GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (-pushPower, pushPower * 0.2f));
                }
            }   
        } 
        else 
        {
            switch (_unicycleState) 
            {
                case UnicycleState.Idle: 
                    App.MgrAudio.Stop ("bicycle_loop");
                    DinosaurUnicycleIdle(); 
                    // Setting counter to 2 keeps later calls in this decision branch.
                    counter = 2;
                    break;
                case UnicycleState.Moving: 
                    _dinosaur._sA.state.SetAnimation(0, _unicycleAnimation.cycle_forward, false); 
                    // Resetting counter to 0 starts a new 1.2 s push phase along with the replayed
                    // forward animation.
                    counter = 0;
                    break;
                case UnicycleState.End: 
                    App.MgrAudio.Stop ("bicycle_loop");
                    StartCoroutine (_dinosaur.DiscardUnicycleTools()); 
                    break;
            }
        }
    }
}
