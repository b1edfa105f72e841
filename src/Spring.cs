/*
 * Animates a spring pad and launches the car that comes to rest on it. Start hooks the board's
 * collision events. Hitting the floor caches the Car and arms the launch, and the Wheel tag keeps
 * a count of wheels touching the board. Each frame, Update holds the board at x = 0 and bends the
 * bars to match the board-floor gap. When the launch is armed and at least two wheels are on,
 * Update fires it: CarMoveUp pushes the car every 0.02 s until CarCanControl cancels it and hands
 * the car back to normal ground handling.
 */
using UnityEngine;
using System.Collections;

public class Spring : MonoBehaviour
{
    public GameObject board;
    public GameObject floor;
    public float aNum;
    public float eNum;
    public float upTime = 0.6f;
    public GameObject[] bar;
    public GameObject[] bar2;

    SpringJoint2D _springJoint;
    bool isBond;
    Car _car;
    int wheelN;

    // Use this for initialization
    void Start ()
    {
        _springJoint = floor.GetComponent<SpringJoint2D> ();

        Collider2DEvent.Get (board).Event_ColliderEnter2D += delegate(GameObject go, Collision2D other)
        {
            if (other.gameObject == floor) 
            {
                // The Car is found as the parent of the object named "COM".
                _car = GameObject.Find ("COM").transform.parent.GetComponent<Car> ();
                isBond = true;
                App.MgrAudio.Play ("spring_hit");
            }

            if (other.gameObject.tag == "Wheel") 
            {
                wheelN++;
            }
        };

        Collider2DEvent.Get (board).Event_ColliderExit2D += delegate(GameObject go, Collision2D other)
        {
            if (other.gameObject.tag == "Wheel") 
            {
                // Any wheel leaving disarms the launch, so it fires only if the arming survives
                // until two wheels are down.
                isBond = false;
                wheelN--;
            }
        };
    }

    // Update is called once per frame
    void Update ()
    {
        board.transform.localPosition = new Vector2 (0, board.transform.localPosition.y);
        BarForm ();



        // isBond is cleared at once so this block runs once per landing. The floor collider is off
        // while the joint is set to distance 3 and frequency 2, and both are restored (distance
        // 1.5, frequency 1.2) one second later.
        if (isBond && wheelN >= 2) 
        {
            isBond = false;

            floor.GetComponent<Collider2D> ().enabled = false;

            _springJoint.distance = 3;
            _springJoint.frequency = 2;

            App.MgrTool.YieldMethod (1f, delegate 
            {
                _springJoint.distance = 1.5f;
                _springJoint.frequency = 1.2f;
                floor.GetComponent<Collider2D> ().enabled = true;
            });

            // The first push comes after 0.1 s and the rest follow every 0.02 s until
            // CarCanControl cancels them about upTime + 0.4 s after starting. With the default
            // upTime of 0.6 s that is roughly 45 pushes.
            InvokeRepeating ("CarMoveUp", 0.1f, 0.02f);

            StartCoroutine (CarCanControl ());
        }
    }

    void CarMoveUp ()
    {
        _car.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 600);
        // Clearing horizontal velocity on every push makes the car rise straight up.
        _car.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, _car.gameObject.GetComponent<Rigidbody2D> ().velocity.y);

        for (int i = 0; i < _car.wheel.Length; i++) 
        {
            _car.wheel [i].GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 100);
        }
    }

    /// <summary>
    /// Timeline: release sound, wait upTime, OnInertia, then 0.4 s later stop pushing and mark the
    /// car InAir, then 0.6 s later mark it OnLand.
    /// </summary>
    IEnumerator CarCanControl ()
    {
        App.MgrAudio.Play ("spring_release");

        yield return new WaitForSeconds (upTime);

        _car.OnInertia ();

        yield return new WaitForSeconds (0.4f);

        CancelInvoke ("CarMoveUp");

        _car._groundStyle = Car.GroundStyle.InAir;

        yield return new WaitForSeconds (0.6f);

        _car._groundStyle = Car.GroundStyle.OnLand;
    }

    /// <summary>
    /// Spaces the bars evenly between board and floor and tilts them in alternating directions by
    /// distance * aNum degrees. For example, three bars with distance 2 and eNum 0 sit at board y
    /// minus 0.5, 1 and 1.5. bar2 must be at least as long as bar.
    /// </summary>
    void BarForm ()
    {
        board.transform.localPosition = new Vector2 (0, board.transform.localPosition.y);

        float distance = board.transform.localPosition.y - floor.transform.localPosition.y;

        for (int i = 0; i < bar.Length; i++) 
        {
            if (i % 2 == 0) 
            {
                bar [i].transform.localRotation = Quaternion.Euler (0, 0, -distance * aNum);
                bar2 [i].transform.localRotation = Quaternion.Euler (0, 0, -distance * aNum);
            } 
            else 
            {
                bar [i].transform.localRotation = Quaternion.Euler (0, 0, distance * aNum);
                bar2 [i].transform.localRotation = Quaternion.Euler (0, 0, distance * aNum);
            }

            bar [i].transform.localPosition = new Vector2 (bar [i].transform.localPosition.x, board.transform.localPosition.y - (distance + eNum) * (i + 1) / (bar.Length + 1));

            bar2 [i].transform.localPosition = new Vector2 (bar2 [i].transform.localPosition.x, bar [i].transform.localPosition.y);
        }
    }
}
