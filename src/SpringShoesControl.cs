/*
 * Runs the dinosaur's spring-shoe hop as a timed cycle driven by moveGap, which each
 * DinosaurSpringMove call advances by fixedDeltaTime. Each hop moves fast up to 0.75 s, then
 * slower up to 0.84 s. In the window up to 0.86 s it acts on _springShoesState, and past that it
 * replays the jump animation and resets to 0. moveGap starts at 1, so the first call starts a hop
 * at once.
 */
using UnityEngine;

public class SpringShoesControl : MonoBehaviour
{
    Dinosaur _dinosaur;
    float moveGap = 1;

    public SpringShoesState _springShoesState;
    public enum SpringShoesState
    {
        Idle,
        Moving,
        End
    }

    // Use this for initialization
    void Start () 
    {
        _dinosaur = GetComponent<Dinosaur> ();
    }

    public void DinosaurSpringIdle ()
    {
        _dinosaur._DinosaurState = Dinosaur.DinosaurState.Idle;

        // Random.Range(0, 3) picks one of the three idle animations.
        string[] animationName = new string[]{ "tanhuangxie1_1", "tanhuangxie2_1", "tanhuangxie3_1" };

        _dinosaur._sA.state.SetAnimation (0, animationName [Random.Range (0, 3)], true);
    }

    public void DinosaurSpringMove ()
    {
        moveGap += Time.fixedDeltaTime;

        // moveGap is only ever set to 0 or 1 and only grows, so this test always passes.
        if (moveGap >= 0) 
        {
            if (moveGap <= 0.75f) 
            {
                // The sign of localScale.x sets the direction, moving 9 units per second during
                // the fast part of the hop.
                transform.Translate (Vector2.right * transform.localScale.x * 9 * Time.fixedDeltaTime, Space.World);
            }
            else if (moveGap > 0.75f && moveGap <= 0.84f)
            {
                transform.Translate (Vector2.right * transform.localScale.x * 4 * Time.fixedDeltaTime, Space.World);
            }
            else if (moveGap > 0.84f && moveGap <= 0.86f) 
            {
                // Only calls that land inside this 0.02 s window act on the state.
                switch (_springShoesState) 
                {
                    case SpringShoesState.Idle:
                        DinosaurSpringIdle ();
                        // Setting moveGap to 1 means the next call goes straight to the branch
                        // that starts a new hop.
                        moveGap = 1f;
                        break;
                    case SpringShoesState.Moving:
                        transform.Translate (Vector2.right * transform.localScale.x * 0.1f * Time.fixedDeltaTime, Space.World);
                        break;
                    case SpringShoesState.End:
                        StartCoroutine (_dinosaur.DiscardSpringShoeTools ());
                        break;
                }
            }
            else if (moveGap > 0.86f)
            {
                _dinosaur._sA.state.SetAnimation (0, "tanhuangxie4_1", false);
                moveGap = 0;
            }
        }
    }
}
