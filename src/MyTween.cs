/*
 * Both shortcuts take the object's tween component, adding it if missing, and set it to run from
 * the object's current state toward the target. Play then sets the timing and restarts the tween
 * from its beginning.
 */
using UnityEngine;

// Shortcuts that (re)start an object's NGUI position or alpha tween from where it is now.
public static class MyTween
{
    public static void PositionPlay(GameObject go, float duration, Vector3 localTo, UITweener.Method method, UITweener.Style style = UITweener.Style.Once, float delay = 0)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenPosition>();
        }
        tween.from = go.transform.localPosition;
        tween.to = localTo;
        Play(tween, duration, method, style, delay);
    }

    public static void AlphaPlay(GameObject go, float duration, float alpha, UITweener.Method method, UITweener.Style style)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.from = tween.value;
        tween.to = alpha;
        Play(tween, duration, method, style, 0);
    }

    static void Play(UITweener tween, float duration, UITweener.Method method, UITweener.Style style, float delay)
    {
        tween.duration = duration;
        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        // Direction is set before the reset because ResetToBeginning picks factor 0 or 1 from it.
        // A tween last played backwards would otherwise reset to its end.
        tween.PlayForward();
        tween.ResetToBeginning();
    }
}
