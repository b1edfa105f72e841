/*
 * Drives a 2D physics car built from a body rigidbody and several wheel rigidbodies. Finger taps
 * set _carState, and each FixedUpdate turns that into wheel torque, but only under PlayerControl.
 * After that step, FixedUpdate adds weightless thrust or a righting force and may override
 * velocity for a sprint. Collider callbacks registered in Start change ground style and drag, hand
 * the car to the scripted ArriveToDestination loop at "Destination", and brake and shut down at
 * "End". EngineAudioPlay must run before any input or collision touches _engineAS, because it
 * creates that source and enables player control.
 */
using UnityEngine;
using System.Collections;
using Kakera;
using System;

public class Car : MonoBehaviour
{
    /// <summary>
    /// Only PlayerControl lets FixedUpdate apply drive torque; under the other two states the car
    /// is moved by scripted calls or by physics alone.
    /// </summary>
    public enum ControlState
    {
        PlayerControl,
        SystemControl,
        LoseControl,
    }
    public enum GroundStyle
    {
        OnLand,
        InWater,
        InAir,
    }
    public enum CarState
    {
        Inertia,
        Forward,
        Back,
        Brake,
    }
    /// <summary>
    /// The car starts as LoseControl, so it ignores taps until EngineAudioPlay switches it to
    /// PlayerControl.
    /// </summary>
    public ControlState _controlState = ControlState.LoseControl;
    public CarState _carState = CarState.Inertia;
    public GroundStyle _groundStyle = GroundStyle.OnLand;

    public int drivePower = 200;
    /// <summary>
    /// This is the spin cap for wheel 0, in the degrees per second that Rigidbody2D.angularVelocity
    /// uses; the cap for each other wheel is scaled by the ratio of the two radii.
    /// </summary>
    public int maxWheelAngularVelocity = 1100;

    public GameObject carBody;
    public GameObject cOMofCar;
    public GameObject carBorder;
    public GameObject[] wheel;
    public ParticleSystem[] wheelSmoke;
    /// <summary>
    /// Holds one radius per wheel, filled in Start, with indexes matching the wheel array.
    /// </summary>
    float[] wheelRradius;
    [HideInInspector]
    public bool isWeightless;

    int w_Dir;

    /// <summary>
    /// While isSprint is true, FixedUpdate overwrites the root velocity with sprintVector on every
    /// step.
    /// </summary>
    bool isSprint;
    Vector2 sprintVector;
    public int EngineAudioNum = 1;

    AudioSource _engineAS;

    void Start()
    {
        // The marker's local position is used as-is, so it matches the body's own frame only when
        // the marker is a child of carBody.
        carBody.GetComponent<Rigidbody2D>().centerOfMass = cOMofCar.transform.localPosition;

        //get car wheel's init status
        wheelRradius = new float[wheel.Length];
        for (int i = 0; i < wheel.Length; i++)
        {
            // The radius read from CircleCollider2D is used later to scale both the speed cap and
            // the torque, so that wheels of different sizes roll at the same rim speed.
            wheelRradius[i] = wheel[i].GetComponent<CircleCollider2D>().radius;

            // The wheels start locked against rotation, so the car cannot roll until the drive
            // code frees them.
            wheel[i].GetComponent<Rigidbody2D>().freezeRotation = true;
        }

        ColliderEvent();
    }

    /// <summary>
    /// Plays the start sound and waits 0.6 s, then starts the looping drive sound and only
    /// afterwards hands control to the player. Every later volume or pitch change goes to the
    /// looping source kept in _engineAS.
    /// </summary>
    public IEnumerator EngineAudioPlay()
    {
        App.MgrAudio.Play("engine_start", false, 0.5f, 1f);
        yield return new WaitForSeconds(0.6f);
        _engineAS = App.MgrAudio.Play("engine_drive_" + EngineAudioNum, true, 0.4f, 1f);
        _controlState = ControlState.PlayerControl;
    }

    /// <summary>
    /// Waits 0.4 s, plays the stop sound, then silences the engine loop 0.5 s later.
    /// </summary>
    IEnumerator EngineAudioStop()
    {
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("engine_stop", false, 1f, 1f);
        yield return new WaitForSeconds(0.5f);
        _engineAS.Stop();
    }

    void ColliderEvent()
    {
        // On hitting "Border", the car brakes without the brake sound and the engine drops to its
        // idle volume and pitch of 0.4 and 1.0, the same values OnInertia uses.
        Collider2DEvent.Get(carBorder).Event_ColliderEnter2D += (go, other) =>
        {
            if (other.gameObject.name == "Border")
            {
                OnBrake(false);
                App.MgrAudio.Play("player_hit", false, 1f, 1f);
                _engineAS.volume = 0.4f;
                _engineAS.pitch = 1.0f;
            }
        };

        Collider2DEvent.Get(carBody).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.name == "Destination")
            {
                // Taking control from the player first stops tap-driven torque from competing with
                // the repeating scripted drive; disabling the trigger makes this branch run only
                // once.
                _controlState = ControlState.SystemControl;
                InvokeRepeating("ArriveToDestination", 0, 0.1f);
                other.enabled = false;
                _engineAS.volume = 0.7f;
                _engineAS.pitch = 1.1f;
            }
            if (other.name == "End")
            {
                // At "End", the scripted drive is cancelled, the wheels are braked and locked, and
                // the camera sequence on the scene manager, found by object name, is started.
                StartCoroutine(GameObject.Find("CarSceneManage").GetComponent<CarSceneManage>().CameraMoveToDigPos());
                CancelInvoke("ArriveToDestination");
                _controlState = ControlState.LoseControl;
                OnBrake(true);
                other.enabled = false;
                StartCoroutine(EngineAudioStop());
                var popSpawn = transform.Find("POPSpawn");
                if (popSpawn != null) popSpawn.GetComponent<POPSpawn>().POPStop();
            }
        };

        // The drag is captured once, when the handlers are registered, so that the exit handler
        // can restore it.
        float originalDrag = carBody.GetComponent<Rigidbody2D>().drag;
        // Stay is used rather than Enter, so the setting is reapplied on every step of overlap.
        // Water and soil are treated alike: InWater with drag 5.
        Collider2DEvent.Get(carBody).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Water" || other.tag == "Soil")
            {
                _groundStyle = GroundStyle.InWater;
                carBody.GetComponent<Rigidbody2D>().drag = 5f;
            }
        };
        Collider2DEvent.Get(carBody).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Water" || other.tag == "Soil")
            {
                _groundStyle = GroundStyle.OnLand;
                carBody.GetComponent<Rigidbody2D>().drag = originalDrag;
            }
        };
        // Only the first wheel touching something on layer 12 sets the ground back to OnLand.
        Collider2DEvent.Get(wheel[0]).Event_ColliderEnter2D += (go, other) =>
        {
            if (other.gameObject.layer == 12)
            {
                _groundStyle = GroundStyle.OnLand;
            }
        };
    }

    void FixedUpdate()
    {
        MyCarControlState();

        if (isWeightless)
        {
            // The force is applied in the root body's local frame: w_Dir = -1 gives (-250, -15), a
            // sideways push with a slight downward pull.
            GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(250 * w_Dir, -15f));
        }
        else
        {
            RotationLimit(); //automatic righting
        }


        // The sprint velocity is written last, replacing the velocity left by the previous
        // simulation step.
        if (isSprint) GetComponent<Rigidbody2D>().velocity = sprintVector;
    }

    void MyCarControlState()
    {
        switch (_controlState)
        {
            case ControlState.PlayerControl:
                MyCarState();
                break;
            case ControlState.SystemControl:

                break;
            case ControlState.LoseControl:

                break;
        }
    }

    void MyCarState()
    {
        switch (_carState)
        {
            case CarState.Forward:
                // Negative torque turns a wheel clockwise in Unity 2D, which rolls it toward +x.
                // Reverse is capped at 70 percent of the forward cap: 1100 becomes 770.
                OnDynamic(-1, maxWheelAngularVelocity);
                break;
            case CarState.Back:
                OnDynamic(1, (int)(maxWheelAngularVelocity * 0.7f));
                break;
            case CarState.Brake:
                break;
            case CarState.Inertia:
                break;
        }
    }

    /// <summary>
    /// Each wheel gets torque only while its spin is under the cap scaled by wheel 0's radius over
    /// its own. With radii 0.5 and 0.25 and a cap of 1100, the small wheel may reach 2200, giving
    /// equal rim speed. Angular drag is cleared and rotation freed so that torque takes effect even
    /// right after a brake.
    /// </summary>
    void OnDynamic(int d, int maxAngularVelocity)
    {
        //put the data wheel into work.
        for (int i = 0; i < wheel.Length; i++)
        {
            if (Mathf.Abs(wheel[i].GetComponent<Rigidbody2D>().angularVelocity) <= maxAngularVelocity * (wheelRradius[0] / wheelRradius[i]))// ensure the same linear velocity
            {
                wheel[i].GetComponent<Rigidbody2D>().angularDrag = 0f;
                wheel[i].GetComponent<Rigidbody2D>().fixedAngle = false;
                wheel[i].GetComponent<Rigidbody2D>().AddTorque(drivePower * d);
            }
        }
        //In the air
        if (_groundStyle == GroundStyle.InAir)
        {
            // In the air, reversing (d > 0) pushes the body left with 400, while driving forward
            // pushes it right with 800.
            if (d > 0) carBody.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
            else carBody.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 800);
        }
    }

    public void OnBrake(bool haveSound)
    {
        _carState = CarState.Brake;
        // Integer Random.Range excludes its maximum, so the clip suffix is 1 to 6.
        if (haveSound) App.MgrAudio.MultPlay("cartoon_brake_" + UnityEngine.Random.Range(1, 7), 0.7f, 1f);
        for (int i = 0; i < wheel.Length; i++)
        {
            // An angular drag of 100 stops the wheels almost at once; 0.1 s later they are locked
            // outright, and smoke plays only when on land.
            wheel[i].GetComponent<Rigidbody2D>().angularDrag = 100f; //brake
        }
        App.MgrTool.YieldMethod(0.1f, () =>
        {
            for (int i = 0; i < wheel.Length; i++)
            {
                wheel[i].GetComponent<Rigidbody2D>().fixedAngle = true; //lock the rotate
            }
        });
        if (_groundStyle == GroundStyle.OnLand)
        {
            for (int i = 0; i < wheelSmoke.Length; i++)
            {
                wheelSmoke[i].Play();
            }
        }

    }

    public void OnInertia()
    {
        _engineAS.volume = 0.4f;
        _engineAS.pitch = 1.0f;

        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].GetComponent<Rigidbody2D>().fixedAngle = false;
            // An angular drag of 2 lets the freed wheels coast and slowly lose speed.
            wheel[i].GetComponent<Rigidbody2D>().angularDrag = 2.0f;
        }
    }

    void RotationLimit()
    {
        // eulerAngles.z lies in 0..360 and is mapped to -180..180: 300 becomes -60.
        float z = carBody.transform.rotation.eulerAngles.z;

        if (z > 180)
            z = z - 360;

        if (z > 80 || z < -80)
        {
            // Beyond 80 degrees, a torque against the tilt, scaled by mass, goes to the root
            // rigidbody.
            gameObject.GetComponent<Rigidbody2D>().AddTorque(-z * gameObject.GetComponent<Rigidbody2D>().mass);
        }

        if (z > 45 || z < -45)
        {
            // Beyond 45 degrees, the body is also rotated back directly by half its tilt per
            // second: at 60 degrees with a 0.02 s step, that is -0.6 degrees per step.
            carBody.transform.Rotate(0, 0, -z * Time.fixedDeltaTime * 0.5f, Space.World);
        }
    }

    void OnFingerDown(FingerEvent fingerEvent)
    {
        // Taps on objects tagged "UI" are ignored, as is all input outside player control.
        if (UICamera.currentObject.CompareTag("UI") || _controlState != ControlState.PlayerControl) return;

        // The right half of the screen, including exactly the midpoint, means forward, unless the
        // car is already moving left faster than 2, in which case the tap brakes instead. The left
        // half mirrors this.
        if (fingerEvent.Position.x >= Screen.width * 0.5f)
        {
            // go Forward
            if (carBody.GetComponent<Rigidbody2D>().velocity.x <= -2)
            {
                _carState = CarState.Brake;
                OnBrake(true);
            }
            else
            {
                _carState = CarState.Forward;
                _engineAS.volume = 0.7f;
                _engineAS.pitch = 1.1f;
            }
        }

        if (fingerEvent.Position.x < Screen.width * 0.5f)
        {
            if (carBody.GetComponent<Rigidbody2D>().velocity.x >= 2)
            {
                _carState = CarState.Brake;
                OnBrake(true);
            }
            else
            {
                _carState = CarState.Back;
                _engineAS.volume = 0.7f;
                _engineAS.pitch = 1.1f;
            }
        }
    }

    void OnFingerUp(FingerEvent fingerEvent)
    {
        if (_controlState != ControlState.PlayerControl) return;

        // Releasing the finger affects only the driving states; a brake stays in place until the
        // next tap.
        if (_carState == CarState.Forward || _carState == CarState.Back)
        {
            _carState = CarState.Inertia;
            OnInertia();
        }
    }

    /// <summary>
    /// Runs every 0.1 s. Below an x speed of 16, it adds torque scaled by wheel 0's radius over
    /// each wheel's radius, so smaller wheels get more. From 16 upward, the x velocity is set to 18
    /// and the vertical speed is kept.
    /// </summary>
    void ArriveToDestination()
    {
        if (carBody.GetComponent<Rigidbody2D>().velocity.x < 16)
        {
            for (int i = 0; i < wheel.Length; i++)
            {
                wheel[i].GetComponent<Rigidbody2D>().angularDrag = 0;
                wheel[i].GetComponent<Rigidbody2D>().fixedAngle = false;
                wheel[i].GetComponent<Rigidbody2D>().AddTorque(-drivePower * (wheelRradius[0] / wheelRradius[i]));
            }
        }
        else
        {
            carBody.GetComponent<Rigidbody2D>().velocity = new Vector2(18, carBody.GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    public void SprintMove(Vector2 V, float duration)
    {
        // V is copied into sprintVector, and the sprint is cleared after the given duration.
        sprintVector = new Vector2(V.x, V.y);
        isSprint = true;
        App.MgrTool.YieldMethod(duration, () =>
        {
            isSprint = false;
        });
    }

    //对于无重力飞行
    public void WeightlessMove(int d)
    {
        w_Dir = d;
        // Gravity is switched off for the body and the wheels, and control goes to the system. The
        // car then sprints at 15 times d horizontally for 0.5 s, keeping its current vertical
        // speed; after that, the thrust in FixedUpdate carries it.
        sprintVector = new Vector2(15 * w_Dir, GetComponent<Rigidbody2D>().velocity.y);
        GetComponent<Rigidbody2D>().gravityScale = 0;
        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        _controlState = ControlState.SystemControl;
        _carState = CarState.Inertia;
        isWeightless = true;
        isSprint = true;
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            isSprint = false;
        });
    }

    public void WeightlessMoveStop()
    {
        // Gravity is restored as 1 on the root and 5 on each wheel, and control returns to the
        // player.
        GetComponent<Rigidbody2D>().gravityScale = 1;
        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].GetComponent<Rigidbody2D>().gravityScale = 5;
        }

        _controlState = ControlState.PlayerControl;

        isWeightless = false;
    }



}
