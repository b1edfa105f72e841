/*
 * Sets up the driving scene: it spawns the chosen car prefab at a spawn child found by the car's
 * name, makes the camera follow it, and pulses its scale every 3 s. After 0.7 s, pressing the
 * spawn area makes the child character jump. When the car reaches "End", it starts
 * CameraMoveToDigPos, which pans to the dig spot and pops in the dinosaur heads. GotoDigScene then
 * loads the next scene.
 */
using UnityEngine;
using System.Collections;
using Kakera;

public class CarSceneManage : MonoBehaviour
{
    public GameObject[] carobj;

    public Character _child;

    string carName;
    public Transform carSpawn;
    Transform carPos;
    GameObject car;
    GameObject m_Camera;

    public Vector3 digPosition;
    public GameObject[] dinosaurHead;
    public GameObject fingerTip;

    public string toSceneName = "Gobi_E_03";

    void Start()
    {
        FingerTipShow();

        carName = App.MgrData.m_CarName;
        m_Camera = Camera.main.gameObject;
        carPos = carSpawn.transform.Find(carName);
        // m_CarNum counts from 1, so 1 selects carobj[0]; the spawn child must be named exactly as
        // m_CarName.
        car = Instantiate(carobj[App.MgrData.m_CarNum - 1], carPos.transform.position, carPos.transform.rotation) as GameObject;

        InvokeRepeating("CarAnimPlay", 1f, 3f);

        m_Camera.GetComponent<FollowTarget>().target = car.transform;
        // The camera starts at a fixed x of -206, 2 units above the car.
        m_Camera.transform.position = new Vector3(-206, car.transform.position.y + 2.0f, -10);

        Invoke("CarCanClick",0.7f);    //接小孩

        App.MgrAudio.Play("bright-spark_loop7_8", true, 0.5f, 1f);
    }

    void CarCanClick()
    {
        // This handler is added by a single Invoke, so each press runs it once.
        UIEventListener.Get(carSpawn.gameObject).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                App.MgrTool.TweenPress(car, 0.2f, 1.2f);
                _child.StartJump();
                App.MgrTool.TweenPress(car, 0.2f, 1.2f);
            }
        };
    }

    /// <summary>
    /// The sequence waits 1 s, lets the character arrive, waits 1 s, stops following, and tweens
    /// the camera to digPosition over 3 s. 2.6 s into the tween, the heads scale in one by one,
    /// 0.15 s apart, each with a sound.
    /// </summary>
    public IEnumerator CameraMoveToDigPos()
    {
        yield return new WaitForSeconds(1.0f);
        Character._instance.CharacterArrive();
        yield return new WaitForSeconds(1.0f);
        m_Camera.GetComponent<FollowTarget>().isFollow = false;
        MyTween.PositionPlay(m_Camera, 3f, digPosition, UITweener.Method.EaseInOut);
        yield return new WaitForSeconds(2.6f);
        for (int i = 0; i < dinosaurHead.Length; i++)
        {
            dinosaurHead[i].GetComponent<TweenScale>().PlayForward();
            App.MgrAudio.MultPlay("box-appear_1", 1.0f, 1f);
            yield return new WaitForSeconds(0.15f);
        }
    }

    public void GotoDigScene()
    {
        for (int i = 0; i < dinosaurHead.Length; i++)
        {
            // The head colliders are disabled so that the heads take no further hits during the
            // 2.5 s load.
            dinosaurHead[i].GetComponent<Collider2D>().enabled = false;
        }
        App.MgrLevel.Load(toSceneName, 2.5f, LoadType.LoadingCacheStreamFadeAsync);
    }

    void FingerTipShow()
    {
        // Car numbers 1 to 6 each get their own fingertip offset; any other number leaves the
        // fingertip where it is.
        switch (App.MgrData.m_CarNum - 1)
        {
            case 0: fingerTip.transform.localPosition = new Vector2(0, -0.3f); break;
            case 1: fingerTip.transform.localPosition = new Vector2(0.3f, -0.6f); break;
            case 2: fingerTip.transform.localPosition = new Vector2(0, 0.2f); break;
            case 3: fingerTip.transform.localPosition = new Vector2(0, -0.7f); break;
            case 4: fingerTip.transform.localPosition = new Vector2(0, 0.5f); break;
            case 5: fingerTip.transform.localPosition = new Vector2(0, -0.8f); break;
        }
    }

    void CarAnimPlay()
    {
        StartCoroutine("CarAnim");
    }

    public void CarAnimStop()
    {
        // Stops the repeating pulses and any pulse in progress, then tweens the car back to scale
        // 1 over 0.15 s.
        CancelInvoke("CarAnimPlay");
        StopCoroutine("CarAnim");
        TweenScale.Begin(car, 0.15f, Vector2.one);
    }

    IEnumerator CarAnim()
    {
        // Two pulses to 1.05 and back, each step 0.17 s, take about 0.68 s, well inside the 3 s
        // repeat.
        TweenScale.Begin(car, 0.17f, Vector2.one * 1.05f);
        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(car, 0.17f, Vector2.one);
        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(car, 0.17f, Vector2.one * 1.05f);
        yield return new WaitForSeconds(0.17f);
        TweenScale.Begin(car, 0.17f, Vector2.one);
    }

}
