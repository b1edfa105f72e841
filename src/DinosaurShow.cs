/*
 * Reveals a found dinosaur. At Start the skeleton is lifted 50 units above its place and its
 * shadow fades in. FadeShow is started by a caller. It plays a sound, restores the skeleton, hides
 * the shadow and tells each SkeletonItem under it to disappear. It then loops breathing, plays the
 * happy animation and shout, and asks the level manager to load toSceneName. The shout sound is
 * picked by name from the audio coroutines at the end.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class DinosaurShow : MonoBehaviour {

    private SkeletonItem[] _skeletonItem;
    public string happyAnimName = "kaixin";
    public string toSceneName = "Gobi_E_05";
    public GameObject skeletonShadow;
    public SkeletonAnimation _sA;

    private Vector3 dinSkePos;
    public string shoutAudioName;

    void Start()
    {
        // The original position is saved so FadeShow can put the skeleton back.
        dinSkePos = _sA.transform.localPosition;
        _sA.transform.localPosition = dinSkePos + new Vector3(0, 50, 0);

        App.MgrTool.YieldMethod(0.4f, () =>
        {
            // After 0.4 seconds, the shadow's alpha tweens to 0.5 over 0.8 seconds.
            TweenAlpha.Begin(skeletonShadow, 0.8f, 0.5f);
        });
    }

    public IEnumerator FadeShow()
    {
        // Items are gathered before the wait, so the list reflects the shadow's children at the
        // moment FadeShow starts.
        _skeletonItem = skeletonShadow.GetComponentsInChildren<SkeletonItem>();
        yield return new WaitForSeconds(1);

        // Integer range picks item_appear_1 to item_appear_3.
        App.MgrAudio.Play("item_appear_" + Random.Range(1,4), false, 1,1);
        _sA.transform.localPosition = dinSkePos;
        _sA.enabled = true;
        skeletonShadow.GetComponent<SpriteRenderer>().enabled = false;
        for (int i = 0; i < _skeletonItem.Length; i++)
        {
            _skeletonItem[i].SkeletonDisappear();
        }

        // Counted from the start of FadeShow: the reveal happens at 1 s, breathing at 2.33 s and
        // the happy animation at 3.63 s.
        yield return new WaitForSeconds(1.33f);
        _sA.state.SetAnimation(0, "huxi", true);

        yield return new WaitForSeconds(1.3f);
        _sA.state.SetAnimation(0, happyAnimName, false);
        // Breathing is queued to resume once the one-shot happy animation ends.
        _sA.state.AddAnimation(0, "huxi", true, 0);

        // shoutAudioName must equal one of the coroutine method names below.
        StartCoroutine(shoutAudioName);

        App.MgrLevel.Load(toSceneName, 3.7f, LoadType.LoadingCacheStreamFadeInAsync);
    }

    IEnumerator JianLAudio()
    {
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.MultPlay("dino1_" + Random.Range(1, 4), 1, 1);
        yield break;
    }

    IEnumerator JianLAudio2()
    {
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.MultPlay("dino1_" + Random.Range(4, 6), 1, 1);
        yield break;
    }

    IEnumerator KaiJiaoLAudio()
    {
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.MultPlay("dino2_" + Random.Range(1, 4), 1, 1);
        yield break;
    }
    IEnumerator KaiJiaoLAudio2()
    {
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.MultPlay("dino2_4", 1, 1);
        yield break;
    }

    IEnumerator BaoLAudio()
    {
        yield return new WaitForSeconds(0.8f);
        App.MgrAudio.MultPlay("dino3_" + Random.Range(1, 5), 1, 1);
        yield break;
    }
    IEnumerator BaoLAudio2()
    {
        yield return new WaitForSeconds(0.8f);
        App.MgrAudio.MultPlay("dino3_5", 1, 1);
        yield break;
    }

    IEnumerator LiangLAudio()
    {
        yield return new WaitForSeconds(0.48f);
        App.MgrAudio.MultPlay("dino4_" + Random.Range(1, 5), 1, 1);
        yield break;
    }
    IEnumerator LiangLAudio2()
    {
        yield return new WaitForSeconds(0.48f);
        App.MgrAudio.MultPlay("dino4_5", 1, 1);
        yield break;
    }

    IEnumerator JiaLAudio()
    {
        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.MultPlay("dino5_" + Random.Range(1, 6), 1, 1);
        yield break;
    }
    IEnumerator JiaLAudio2()
    {
        yield return new WaitForSeconds(0.5f);
        // Range 6 to 8 gives dino5_6 or dino5_7.
        App.MgrAudio.MultPlay("dino5_" + Random.Range(6, 8), 1, 1);
        yield break;
    }

    IEnumerator XunMengLAudio()
    {
        yield return new WaitForSeconds(0.6f);
        App.MgrAudio.MultPlay("dino6_" + Random.Range(1, 4), 1, 1);
        yield break;
    }
    IEnumerator XunMengLAudio2()
    {
        yield return new WaitForSeconds(0.6f);
        App.MgrAudio.MultPlay("dino6_" + Random.Range(4, 7), 1, 1);
        yield break;
    }
}
