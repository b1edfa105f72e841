using UnityEngine;
using Spine.Unity;

// The boarded car's icon in Gobi_E_05 (children "Car"/"ToysBag"): slides in from the screen's right edge, leaves, and its child cheers for each toy.
public class IconCar : MonoBehaviour
{
    public SkeletonAnimation _sA;
    private bool isShow;
    private bool isLeave;

    void Start()
    {
        _sA.state.SetAnimation(0, "zuozhedaiji", true);
    }

    public void CarIconShow()
    {
        if (isShow)
            return;
        isShow = true;
        MyTween.PositionPlay(gameObject, 0.6f, transform.localPosition + Vector3.left * 2.5f, UITweener.Method.EaseOut);
    }

    public void CarIconLeave()
    {
        if (!isShow || isLeave)
            return;
        isLeave = true;
        MyTween.PositionPlay(gameObject, 0.6f, transform.localPosition + Vector3.right * 2.5f, UITweener.Method.EaseIn);
    }

    public void ChildHappy()
    {
        string[] animations = new string[] { "zuozhedaiji3", "zuozhedaiji6" };
        _sA.state.SetAnimation(0, animations[Random.Range(0, 2)], false);
        _sA.state.AddAnimation(0, "zuozhedaiji", true, 0);

        string[] soundHappy = new string[] { "m_aha_1", "m_aha_3", "m_aha_4" };
        App.MgrAudio.RandomPlay(soundHappy, false);
    }
}
