/*
 * Animates one of the other dinosaurs through two coroutines that a caller starts. The Spine
 * skeleton on the first child is used. ToIdle enables the skeleton and, after a delay, loops
 * breathing at a given sorting order. ToHappy later plays heart particles and a one-shot shout
 * that returns to breathing, then starts a sound. The sound is picked by name: shoutAudioName must
 * match one of the private audio coroutines, each of which waits a fixed time before playing a
 * randomly numbered clip.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class DinosaurHappy : MonoBehaviour {

    private SkeletonAnimation _sA;
    public string shoutAnim;
    public string shoutAudioName;

	void Start () {
        _sA = transform.GetChild(0).GetComponent<SkeletonAnimation>();
	}

    public IEnumerator ToIdle(float delay, int order)
    {
        // The skeleton is enabled before the delay; the breathing loop and sorting order are
        // applied only after it.
        _sA.enabled = true;

        yield return new WaitForSeconds(delay);

        _sA.state.SetAnimation(0, "huxi", true);
        _sA.GetComponent<Renderer>().sortingOrder = order;
    }

    public IEnumerator ToHappy(float delay)
    {
        yield return new WaitForSeconds(delay);

        Transform par = transform.Find("HeartParticlePosition");
        // Mirrors the particle anchor horizontally before playing it.
        par.localScale = new Vector2(-1, 1);
        par.GetComponent<ParticleSystem>().Play();
        _sA.state.SetAnimation(0, shoutAnim, false);
        // Queued with zero delay on track 0, so the breathing loop resumes when the shout ends.
        _sA.state.AddAnimation(0, "huxi", true, 0);
        // Starts a coroutine by method name, so shoutAudioName must equal one of the methods
        // below, for example JianLAudio.
        StartCoroutine(shoutAudioName);
    }

    IEnumerator JianLAudio()
    {
        yield return new WaitForSeconds(0.7f);
        // Integer Random.Range excludes the maximum, so this picks dino1_1, dino1_2 or dino1_3.
        App.MgrAudio.MultPlay("dino1_" + Random.Range(1,4), 1, 1);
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
