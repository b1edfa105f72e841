/*
 * Runs a car-picking screen. A looped row of car slots is dragged sideways and settles with one
 * slot centred, and a click on that slot picks its car, closes the door and loads the next scene.
 * Start opens the door, wires the click and press handlers, and applies the lock state, which also
 * picks a random starting car. A press sets onPress to pause auto-centring. A release waits 0.25
 * s, picks the slot near x = 0 through FindTargetCar, then lets FixedUpdate glide m_DragObj until
 * targetPoint is centred.
 */
using UnityEngine;
using System.Collections;
using System;

public class DragCarManage : MonoBehaviour
{

    public GameObject m_Door;
    /// <summary>
    /// Position the door tweens to when the screen opens; on selection it tweens to (0, -3.96)
    /// instead.
    /// </summary>
    public Vector2 doorPos;

    /// <summary>
    /// Moved by FixedUpdate to centre targetPoint; its SmoothDamp goal assumes the slots move along
    /// with it.
    /// </summary>
    public GameObject m_DragObj;

    /// <summary>
    /// Slot i pairs with m_Car[i] in every loop, so both arrays need the same length and order.
    /// </summary>
    public GameObject[] m_Point;

    /// <summary>
    /// CarLock reads indices 0, 3, 4 and 5, so at least six cars are needed.
    /// </summary>
    public GameObject[] m_Car;

    /// <summary>
    /// SmoothDamp velocity for the centring glide, carried from one fixed step to the next.
    /// </summary>
    float xVelocity;
    float smoothTime = .2f;

    /// <summary>
    /// True from a press until 0.25 s after release; while true, FixedUpdate leaves m_DragObj to
    /// the drag.
    /// </summary>
    bool onPress;
    /// <summary>
    /// Latest finger state, read by the delayed release callbacks so that a new press within 0.25 s
    /// cancels the release handling.
    /// </summary>
    bool isHeld;

    /// <summary>
    /// Spacing between slots; it also sets the centre window (±pointDis/2) and the wrap limits in
    /// FixedUpdate.
    /// </summary>
    float pointDis = 6;

    GameObject targetPoint;
    GameObject targetCar;

    /// <summary>
    /// Set once a car is chosen; it silences touch sounds and stops target selection on release.
    /// </summary>
    [HideInInspector]
    public bool isEnd;

    public SelectCarChild _child;

    public GameObject[] m_Lock;

    void Start()
    {
        MyTween.PositionPlay(m_Door, 1.3f, doorPos, UITweener.Method.EaseIn, UITweener.Style.Once, 1);

        App.MgrTool.YieldMethod(1f, () =>
        {
            App.MgrAudio.Play("door_opening", false, 1f, 1f);
        });

        ClickCar();
        DragEvent();
        // Passed inverted: while not unlocked, only cars 1 and 2 can be the random starting
        // target.
        CarLock(!App.MgrUnlock.IsUnlocked);
        App.MgrAudio.Play("loop13_bright-spark", true, 1, 1);
    }

    //锁车
    public void CarLock(bool isLock)
    {
        // Locking tints cars 0, 3, 4 and 5 grey (0.5) and shows the lock icons; unlocking hides
        // the icons and restores white. Both branches first re-pick the target through RangCar, so
        // an unlock during play moves the row to a new random car.
        Color cL = new Color(0.5f, 0.5f, 0.5f);
        Color cN = new Color(1, 1, 1);

        if (isLock)//锁车
        {
            RangCar(true);

            SpriteRenderer[][] sprites = new SpriteRenderer[4][];

            sprites[0] = m_Car[0].GetComponentsInChildren<SpriteRenderer>();
            sprites[1] = m_Car[3].GetComponentsInChildren<SpriteRenderer>();
            sprites[2] = m_Car[4].GetComponentsInChildren<SpriteRenderer>();
            sprites[3] = m_Car[5].GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < sprites.Length; j++)
            {
                for (int i = 0; i < sprites[j].Length; i++)
                {
                    sprites[j][i].color = cL;
                }
            }

            for (int j = 0; j < m_Lock.Length; j++)
            {
                m_Lock[j].SetActive(true);
                // Set after the tint loop, so an icon stays white even if it sits under one of the
                // greyed cars.
                m_Lock[j].GetComponent<SpriteRenderer>().color = cN;
            }
        }
        else
        {
            RangCar(false);
            for (int j = 0; j < m_Lock.Length; j++)
            {
                m_Lock[j].SetActive(false);
            }

            SpriteRenderer[][] sprites = new SpriteRenderer[4][];

            sprites[0] = m_Car[0].GetComponentsInChildren<SpriteRenderer>();
            sprites[1] = m_Car[3].GetComponentsInChildren<SpriteRenderer>();
            sprites[2] = m_Car[4].GetComponentsInChildren<SpriteRenderer>();
            sprites[3] = m_Car[5].GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < sprites.Length; j++)
            {
                for (int i = 0; i < sprites[j].Length; i++)
                {
                    sprites[j][i].color = cN;
                }
            }
        }
    }

    /// <summary>
    /// With locks on, Random.Range(1, 3) returns 1 or 2, the two cars never greyed; otherwise it
    /// returns any index. After 2.8 s it enables the row's drag collider and the chosen slot's
    /// collider, and starts the idle pulse timer.
    /// </summary>
    void RangCar(bool isL)
    {
        int carRom;
        if (isL)
        {
            carRom = UnityEngine.Random.Range(1, 3);
        }
        else
        {
            carRom = UnityEngine.Random.Range(0, m_Car.Length);
        }

        targetPoint = m_Point[carRom];
        targetCar = m_Car[carRom];

        App.MgrTool.YieldMethod(2.8f, () =>
        {
            //拖拽火车
            gameObject.GetComponent<Collider2D>().enabled = true;

            m_Point[carRom].GetComponent<Collider2D>().enabled = true;

            isdelay = true;
        });
    }


    /// <summary>
    /// While true, FixedUpdate counts delayTime up and pulses targetCar each time it passes 4 s;
    /// any press clears both.
    /// </summary>
    bool isdelay;
    float delayTime;

    //拖拽Event
    void DragEvent()
    {
        //火车拖拽
        UIEventListener.Get(gameObject).onPress += delegate (GameObject go, bool isDown)
        {
            // Stored before branching so a pending release callback sees the newest state.
            isHeld = isDown;
            if (isDown)
            {
                onPress = true;
                if (!isEnd)
                {
                    App.MgrAudio.Play("touch-train", false, 1f, 1f);
                }
                isdelay = false;
                delayTime = 0f;
            }
            else
            {
                // Release waits 0.25 s before picking the centred car and resuming auto-centring,
                // unless a new press has come meanwhile.
                App.MgrTool.YieldMethod(.25f, () =>
                {
                    if (isHeld) return;
                    if (!isEnd)
                    {
                        FindTargetCar();
                        App.MgrAudio.Play("touch_car_release", false, 1f, 1f);
                    }
                    onPress = false;
                });
            }
        };

        //滚动的车子点
        for (int i = 0; i < m_Point.Length; i++)
        {
            // Lays the slots out centred, with index 0 rightmost: six slots at spacing 6 give x =
            // 15, 9, 3, -3, -9, -15.
            m_Point[i].transform.localPosition = new Vector3((((float)(m_Point.Length - 1) / 2) - i) * pointDis,
                m_Point[i].transform.localPosition.y, 0);

            // Slot presses act like presses on the row but play no touch sound, so a drag can
            // start on a car too.
            UIEventListener.Get(m_Point[i]).onPress += delegate (GameObject go, bool isDown)
            {
                isHeld = isDown;
                if (isDown)
                {
                    onPress = true;
                    isdelay = false;
                    delayTime = 0f;
                }
                else
                {
                    App.MgrTool.YieldMethod(.25f, () =>
                    {
                        if (isHeld) return;
                        if (!isEnd)
                        {
                            FindTargetCar();
                            App.MgrAudio.Play("touch_car_release", false, 1f, 1f);
                        }
                        onPress = false;
                    });
                }
            };
        }
    }

    /// <summary>
    /// The slot whose world x lies in (-pointDis/2, pointDis/2], i.e. (-3, 3], becomes the target,
    /// and only its collider stays on. If no slot is inside, every collider is turned off and the
    /// old target is kept.
    /// </summary>
    void FindTargetCar()
    {
        for (int i = 0; i < m_Point.Length; i++)
        {
            if (m_Point[i].transform.position.x <= pointDis / 2 && m_Point[i].transform.position.x > -pointDis / 2)
            {
                m_Point[i].GetComponent<Collider2D>().enabled = true;
                targetPoint = m_Point[i];
                targetCar = m_Car[i];
            }
            else
            {
                m_Point[i].GetComponent<Collider2D>().enabled = false;
            }
        }

        // Restarts the idle pulse countdown; delayTime was already zeroed by the press.
        isdelay = true;
    }

    //火车Event
    void ClickCar()
    {
        // Every slot gets the same handler, and it acts on targetCar rather than on the clicked
        // slot.
        for (int i = 0; i < m_Point.Length; i++)
        {
            UIEventListener.Get(m_Point[i]).onClick += delegate (GameObject go)
            {
                // Each name sets a horn sound and the car number in App.MgrData. Four cars go
                // through App.MgrUnlock.CheckUnlock with CarLock(false) as its callback, and a
                // false result ends the handler before anything is chosen. An unlisted name plays
                // nothing and keeps the old m_CarNum, but still goes on to selection.
                switch (targetCar.name)
                {
                    case "Jeep":
                        App.MgrAudio.Play("cartoon_horn_1", false, 1f, 1f);
                        App.MgrData.m_CarNum = 2;
                        break;
                    case "CarrotCar":
                        App.MgrAudio.Play("cartoon_horn_3", false, 1f, 1f);
                        if (!App.MgrUnlock.CheckUnlock(() =>
                        {
                            CarLock(false);
                        }))
                        { return; }
                        App.MgrData.m_CarNum = 1;
                        break;
                    case "PramCar":
                        App.MgrAudio.Play("cartoon_horn_5", false, 1f, 1f);
                        App.MgrData.m_CarNum = 5;
                        break;
                    case "POPCar":
                        App.MgrAudio.Play("cartoon_horn_2", false, 1f, 1f);
                        if (!App.MgrUnlock.CheckUnlock(() =>
                        {
                            CarLock(false);
                        }))
                        { return; }
                        App.MgrData.m_CarNum = 4;
                        break;
                    case "MarsCar":
                        App.MgrAudio.Play("cartoon_horn_4", false, 1f, 1f);
                        if (!App.MgrUnlock.CheckUnlock(() =>
                        {
                            CarLock(false);
                        }))
                        { return; }
                        App.MgrData.m_CarNum = 3;
                        break;
                    case "Tractor":
                        App.MgrAudio.Play("cartoon_horn_6", false, 1f, 1f);
                        if (!App.MgrUnlock.CheckUnlock(() =>
                        {
                            CarLock(false);
                        }))
                        { return; }
                        App.MgrData.m_CarNum = 6;
                        break;
                }

                // Turning both colliders off and setting isEnd stops any further drag or click
                // from changing the choice.
                targetPoint.GetComponent<Collider2D>().enabled = false;
                gameObject.GetComponent<Collider2D>().enabled = false;
                isEnd = true;

                App.MgrTool.TweenPress(targetCar);
                MyTween.PositionPlay(m_Door, 2.1f, new Vector2(0, -3.96f), UITweener.Method.BounceIn, UITweener.Style.Once, .4f);
                StartCoroutine("CloseDoorAudio");

                // m_SceneName is read by the load call on the next line before it is cleared.
                App.MgrData.m_CarName = targetCar.name;
                App.MgrLevel.Load(App.MgrData.m_SceneName, 3.3f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrData.m_SceneName = null;
                _child.ChildMakeSelect();
            };
        }
    }

    /// <summary>
    /// Door sounds, timed from the click: door_closing at 0.4 s, then door_close at 1.1, 1.85, 2.25
    /// and 2.4 s, with the first number falling 1, 0.7, 0.4, 0.3.
    /// </summary>
    IEnumerator CloseDoorAudio()
    {
        yield return new WaitForSeconds(.4f);
        App.MgrAudio.Play("door_closing", false, 1f, 1f);

        yield return new WaitForSeconds(.7f);
        App.MgrAudio.MultPlay("door_close", 1f, 1f);

        yield return new WaitForSeconds(.75f);
        App.MgrAudio.MultPlay("door_close", .7f, 1f);

        yield return new WaitForSeconds(.4f);
        App.MgrAudio.MultPlay("door_close", .4f, 1f);

        yield return new WaitForSeconds(.15f);
        App.MgrAudio.MultPlay("door_close", .3f, 1f);
    }

    void FixedUpdate()
    {
        //重置
        for (int i = 0; i < m_Point.Length; i++)
        {
            // The wrap limit is half the row width (six slots at spacing 6 give ±18). A slot past
            // the right edge goes one spacing left of slot i - 1 (slot 0 uses the last one), which
            // at that moment is the leftmost, so the ring stays gap-free.
            if (m_Point[i].transform.position.x >= m_Point.Length * 0.5f * pointDis)
            {
                int ret = i - 1;
                if (ret < 0)
                {
                    ret = m_Point.Length - 1;
                }
                // The car is parented to its slot before the jump, so it moves with the slot
                // instead of being dragged there by MovePosition.
                m_Car[i].transform.parent = m_Point[i].transform;
                m_Point[i].transform.position = new Vector3(m_Point[ret].transform.position.x - pointDis, m_Point[i].transform.position.y, 0);
            }
            else if (m_Point[i].transform.position.x < -m_Point.Length * 0.5f * pointDis)
            {
                int ret = i + 1;
                if (ret > m_Point.Length - 1)
                {
                    ret = 0;
                }

                m_Car[i].transform.parent = m_Point[i].transform;
                m_Point[i].transform.position = new Vector3(m_Point[ret].transform.position.x + pointDis, m_Point[i].transform.position.y, 0);
            }
            else
            {
                // Inside the limits the car is unparented and follows its slot's x through
                // Rigidbody2D.MovePosition, keeping its own y.
                m_Car[i].transform.parent = null;
                m_Car[i].GetComponent<Rigidbody2D>().MovePosition(new Vector3(m_Point[i].transform.position.x, m_Car[i].transform.position.y, 0));
            }
        }

        if (!onPress)
        {
            // The goal is the current x minus the target's world x. With the drag at 2 and the
            // target at 4, the goal is -2, so the target slides toward 0 and the goal meets the
            // drag when it arrives.
            float x = Mathf.SmoothDamp(m_DragObj.transform.position.x, (m_DragObj.transform.position.x - targetPoint.transform.position.x), ref xVelocity, smoothTime);
            m_DragObj.transform.position = new Vector2(x, m_DragObj.transform.position.y);
        }

        if (isdelay)
        {
            // The check is strictly greater than 4, so the pulse repeats about every 4 s plus one
            // step while idle.
            if (delayTime > 4)
            {
                delayTime = 0;
                StartCoroutine(CarAnim());
            }
            else
            {
                delayTime += Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Pulses the chosen car between 0.96 and 0.9 scale, four tweens of 0.17 s each.
    /// </summary>
    IEnumerator CarAnim()
    {
        TweenScale.Begin(targetCar, 0.17f, Vector2.one * 0.96f);

        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(targetCar, 0.17f, Vector2.one * 0.9f);

        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(targetCar, 0.17f, Vector2.one * 0.96f);

        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(targetCar, 0.17f, Vector2.one * 0.9f);
    }
}
