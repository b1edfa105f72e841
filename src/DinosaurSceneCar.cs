/*
 * Runs the car's departure sequence. The rider greets, then the wheels are freed and driven by
 * torque up to a speed limit. The engine sound fades, and the car is then reset and parented at
 * the CarPosition object. ChildGreet flips two flags over time, and Update acts on them every
 * frame. isLeave drives the wheels, and stopEngineAS lowers the engine volume.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class DinosaurSceneCar : MonoBehaviour {
    public SkeletonAnimation _sA;
    private Transform cOM;
    private Transform frontWheel;
    private Transform backWheel;
    private bool isLeave;
    private AudioSource _engineAS;
    public int EngineAudioNum;
    private bool stopEngineAS;

    void Start()
    {
        cOM = gameObject.transform.Find("COM");
        // Moves the body's center of mass to the COM child, which changes how the car tips while
        // driving.
        gameObject.GetComponent<Rigidbody2D>().centerOfMass = cOM.localPosition;

        frontWheel = gameObject.transform.Find("FrontWheel");
        backWheel = gameObject.transform.Find("BackWheel");

        StartCoroutine(ChildGreet());

        // The looping engine sound is kept so later steps can change its volume and pitch and stop
        // it.
        _engineAS = App.MgrAudio.Play("engine_drive_" + EngineAudioNum, true, 0.2f, 1);
    }

    IEnumerator ChildGreet()
    {
        _sA.state.SetAnimation(0, "zuozhedaiji", true);
        yield return new WaitForSeconds(3);

        string[] happyName = new string[] { "m_aha_2", "m_aha_4", "m_aha_6" };
        App.MgrAudio.RandomPlay(happyName, false);

        _sA.state.SetAnimation(0, "zuozhehuishou", false);
        _sA.state.AddAnimation(0, "zuozhedaiji", true, 0);

        yield return new WaitForSeconds(2.5f);
        // Unfreezing wheel rotation lets the torque applied in Update turn the wheels.
        frontWheel.GetComponent<Rigidbody2D>().freezeRotation = false;
        backWheel.GetComponent<Rigidbody2D>().freezeRotation = false;
        isLeave = true;

        _engineAS.volume = 0.5f;
        _engineAS.pitch = 1.1f;

        yield return new WaitForSeconds(2);
        // Fading at 0.5 per second takes the 0.5 volume set above to zero in about one second.
        stopEngineAS = true;

        yield return new WaitForSeconds(2);
        isLeave = false;
        GameObject carPos = GameObject.Find("CarPosition");
        frontWheel.GetComponent<Rigidbody2D>().freezeRotation = true;
        backWheel.GetComponent<Rigidbody2D>().freezeRotation = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // The car is kinematic while it is repositioned, so physics does not move it; this is
        // undone a second later.
        GetComponent<Rigidbody2D>().isKinematic = true;

        transform.position = carPos.transform.position;
        // Negative x scale mirrors the car to face the other way.
        transform.localScale = new Vector2(-1, 1);
        transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        frontWheel.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        backWheel.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        // Parenting to CarPosition lets the zero local position below place it exactly on that
        // point.
        transform.SetParent(carPos.transform);

        yield return new WaitForSeconds(1);
        stopEngineAS = false;
        _engineAS.Stop();
        GetComponent<Rigidbody2D>().isKinematic = false;
        transform.localPosition = Vector2.zero;
    }

    void Update()
    {
        if (isLeave)
        {
            // Torque is added only while horizontal speed is at most 10, which caps acceleration;
            // negative torque spins the wheels clockwise.
            if (GetComponent<Rigidbody2D>().velocity.x <= 10)
            {
                frontWheel.GetComponent<Rigidbody2D>().AddTorque(-300);
                backWheel.GetComponent<Rigidbody2D>().AddTorque(-300);
            }
        }

        if (stopEngineAS)
        {
            if (_engineAS.volume > 0)
            {
                _engineAS.volume -= Time.deltaTime * 0.5f;
            }
        }
    }

    /// <summary>
    /// Replays the greeting wave and sound without the departure steps.
    /// </summary>
    public void ChildGreetTwo()
    {
        string[] happyName = new string[] { "m_aha_2", "m_aha_4", "m_aha_6" };
        App.MgrAudio.RandomPlay(happyName, false);

        _sA.state.SetAnimation(0, "zuozhehuishou", false);
        _sA.state.AddAnimation(0, "zuozhedaiji", true, 0);
    }
}
