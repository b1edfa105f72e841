/*
 * Turns a dinosaur portrait into a selection button. When its skeleton becomes visible, it
 * schedules a repeating random wait animation. A press records the dinosaur's number and name in
 * shared data and plays a happy animation. A random voice clip follows after audioDelay, and the
 * car scene manager is asked to go to the dig scene.
 */
using UnityEngine;
using Spine.Unity;

public class DinosaurHeadPortrait : MonoBehaviour {

    [System.Serializable]
    public class HeadPortraitAnimation
    {
        public string idle;
        public string happy;
        public string[] wait = new string[2];
    }
    public HeadPortraitAnimation _headPortraitAnim;
    public SkeletonAnimation _sA;
    public int dinosaurNum;
    public string dinosaurName;
    public string[] dinoAudio;
    public float audioDelay = 0.5f;

    void Start()
    {
        VisibleEvent.Get(_sA.gameObject).Event_BecameVisible += () =>
        {
            _sA.enabled = true;
            CancelInvoke("WaitAnimPlay");
            // Cancelling first stops repeated visibility events from stacking schedules; the first
            // wait plays after 1 to 2.5 seconds, then every 5 to 6 seconds.
            InvokeRepeating("WaitAnimPlay", Random.Range(1, 2.5f), Random.Range(5, 6f));
            _sA.state.AddAnimation(0, _headPortraitAnim.idle, false, 0);
        };

        UIEventListener.Get(gameObject).onPress += (GameObject go, bool isDown) =>
        {
            // Only the press-down edge acts; the release is ignored.
            if (!isDown) return;
            App.MgrTool.TweenShake(gameObject, 0);

            App.MgrData.m_DinosaurNum = dinosaurNum;
            App.MgrData.m_DinosaurName = dinosaurName;

            App.MgrAudio.Play("menu_select_1", false, 1, 1);
            
            HappyAnimPlay();
            GameObject.Find("CarSceneManage").GetComponent<CarSceneManage>().GotoDigScene();
        };
    }

    void WaitAnimPlay()
    {
        // Integer range 0 to 2 excludes 2, so only wait[0] or wait[1] is played; idle loops
        // afterwards.
        _sA.state.SetAnimation(0, _headPortraitAnim.wait[Random.Range(0, 2)], false);
        _sA.state.AddAnimation(0, _headPortraitAnim.idle, true, 0);
    }

    void HappyAnimPlay()
    {
        // Stops the wait schedule so it cannot override the happy animation.
        CancelInvoke("WaitAnimPlay");
        _sA.state.SetAnimation(0, _headPortraitAnim.happy, false);
        _sA.state.AddAnimation(0, _headPortraitAnim.idle, true, 0);
        App.MgrTool.YieldMethod(audioDelay, () =>
        {
            App.MgrAudio.RandomPlay(dinoAudio, false);
        });

    }
}
