// Replacement for the iTween plug-in: MoveBy with time, delay and easing, run by a component per tween.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each MoveBy adds a component that, after its delay, moves the object in self space by the eased
/// progress gained each frame, then removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInCubic }

    Vector3 amount;
    float time = 1f, delay, elapsed, done;
    EaseType ease = EaseType.easeOutQuad;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static float Get(Hashtable h, string key, float fallback)
    {
        return h.Contains(key) ? System.Convert.ToSingle(h[key]) : fallback;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
        t.time = Get(args, "time", 1f);
        t.delay = Get(args, "delay", 0);
        if (args.Contains("easeType")) t.ease = (EaseType)args["easeType"];
    }

    float Ease(float f)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return f * f;
            case EaseType.easeOutQuad: return f * (2f - f);
            case EaseType.easeInCubic: return f * f * f;
        }
        return f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float f = time > 0 ? Ease(Mathf.Clamp01((elapsed - delay) / time)) : 1f;
        transform.Translate(amount * (f - done), Space.Self);
        done = f;
        if (f >= 1f) Destroy(this);
    }
}
