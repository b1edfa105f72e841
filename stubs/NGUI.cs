// Replacement for the NGUI plug-in: touch routing, event listener, tweens, drag.
using System;
using UnityEngine;

[DefaultExecutionOrder(-100)]
public class UICamera : MonoBehaviour
{
    public static GameObject currentObject;
    static UICamera active;
    GameObject pressed;
    Vector2 last;
    float dragged;

    /// <summary>
    /// Only the left mouse button acts here, as a single pointer; NGUI's UICamera also handles each
    /// touch and the other mouse buttons.
    /// </summary>
    void Update()
    {
        if (active == null || !active.enabled || !active.gameObject.activeInHierarchy) active = this;
        if (active != this) return;
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            pressed = currentObject = Hit();
            last = pos;
            dragged = 0;
            pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (pressed != null && Input.GetMouseButton(0) && pos != last)
        {
            Vector2 delta = pos - last;
            last = pos;
            dragged += delta.magnitude;
            pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject go = pressed;
            pressed = null;
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go != null && dragged <= 40f && Hit() == go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    static bool Usable(Collider2D c)
    {
        return c != null && c.enabled && c.gameObject.activeInHierarchy;
    }

    GameObject Hit()
    {
        GameObject aim = Input.fingerHit;
        if (aim != null && aim.activeInHierarchy && Usable(aim.GetComponent<Collider2D>())) return aim;
        Camera cam = Camera.main;
        if (cam == null) return gameObject;
        Vector2 world = cam.ScreenToWorldPoint(Input.mousePosition);
        GameObject best = null;
        int bestOrder = 0;
        float bestZ = 0;
        foreach (Collider2D c in FindObjectsOfType<Collider2D>())
        {
            if (!Usable(c) || !c.OverlapPoint(world)) continue;
            Renderer r = c.GetComponentInChildren<Renderer>();
            int order = r != null ? r.sortingOrder : int.MinValue;
            float z = c.transform.position.z;
            if (best == null || order > bestOrder || (order == bestOrder && z < bestZ))
            {
                best = c.gameObject;
                bestOrder = order;
                bestZ = z;
            }
        }
        return best != null ? best : gameObject;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    /// <summary>
    /// Only click and press are passed on here; NGUI's UIEventListener also has hover, drag, select
    /// and other delegates.
    /// </summary>
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }

    void OnPress(bool isDown)
    {
        if (onPress != null) onPress(gameObject, isDown);
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public Vector3 dragMovement = Vector3.one;

    /// <summary>
    /// Moves the target straight by the screen delta converted to world units, with none of the
    /// momentum or panel limits of NGUI's UIDragObject.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Camera cam = Camera.main;
        if (cam == null) return;
        float unit = 2f * cam.orthographicSize / Screen.height;
        Transform t = target != null ? target : transform;
        t.position += new Vector3(delta.x * unit * dragMovement.x, delta.y * unit * dragMovement.y, 0);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public float tweenFactor;
    public Action onFinished;
    float dir = 1f, waited;

    protected abstract void OnUpdate(float f);

    void OnEnable()
    {
        waited = 0;
    }

    void Update()
    {
        if (waited < delay)
        {
            waited += Time.deltaTime;
            return;
        }
        // Time.deltaTime here follows Time.timeScale, while NGUI tweens ignore the time scale by
        // default.
        tweenFactor += duration > 0 ? dir * Time.deltaTime / duration : dir;
        bool done = false;
        if (style == Style.Once)
        {
            done = tweenFactor >= 1f || tweenFactor <= 0f;
            tweenFactor = Mathf.Clamp01(tweenFactor);
        }
        else if (style == Style.Loop)
        {
            tweenFactor -= Mathf.Floor(tweenFactor);
        }
        else if (tweenFactor > 1f || tweenFactor < 0f)
        {
            tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
            dir = -dir;
        }
        Sample(tweenFactor);
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public void Sample(float f)
    {
        OnUpdate(Ease(method, Mathf.Clamp01(f)));
    }

    static float Ease(Method m, float f)
    {
        switch (m)
        {
            case Method.EaseIn: return 1f - Mathf.Cos(f * Mathf.PI / 2f);
            case Method.EaseOut: return Mathf.Sin(f * Mathf.PI / 2f);
            // This is a cosine half-wave. NGUI instead uses f - sin(2πf)/2π, so at f = 0.25 this
            // gives 0.146 where NGUI gives 0.091.
            case Method.EaseInOut: return (1f - Mathf.Cos(f * Mathf.PI)) / 2f;
            case Method.BounceIn: return 1f - Bounce(1f - f);
            case Method.BounceOut: return Bounce(f);
        }
        return f;
    }

    static float Bounce(float f)
    {
        if (f < 1f / 2.75f) return 7.5625f * f * f;
        if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
        if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }

    public void Play(bool forward)
    {
        dir = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        waited = 0;
        tweenFactor = dir < 0 ? 1f : 0f;
        Sample(tweenFactor);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.GetComponent<T>();
        if (t == null) t = go.AddComponent<T>();
        t.duration = duration;
        t.delay = 0;
        t.style = Style.Once;
        t.dir = 1f;
        t.tweenFactor = 0;
        t.waited = 0;
        t.enabled = true;
        return t;
    }

    protected static T Finish<T>(T t) where T : UITweener
    {
        if (t.duration <= 0)
        {
            t.tweenFactor = 1f;
            t.Sample(1f);
            t.enabled = false;
        }
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = Vector3.Lerp(from, to, f);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = go.transform.localPosition;
        t.to = pos;
        return Finish(t);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = Vector3.Lerp(from, to, f);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        return Finish(t);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation t = Begin<TweenRotation>(go, duration);
        t.from = go.transform.localEulerAngles;
        Vector3 e = rot.eulerAngles;
        // Each target angle is moved to within 180° of the start, so a turn from 350° to 10° goes
        // 20° forward to 370°. NGUI tweens straight to the raw Euler angles instead.
        t.to = new Vector3(Near(t.from.x, e.x), Near(t.from.y, e.y), Near(t.from.z, e.z));
        return Finish(t);
    }

    static float Near(float a, float b)
    {
        return a + ((b - a) % 360f + 540f) % 360f - 180f;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    SpriteRenderer[] Sprites()
    {
        SpriteRenderer own = GetComponent<SpriteRenderer>();
        return own != null ? new[] { own } : GetComponentsInChildren<SpriteRenderer>();
    }

    public float value
    {
        get
        {
            SpriteRenderer[] s = Sprites();
            return s.Length > 0 ? s[0].color.a : 1f;
        }
        set
        {
            foreach (SpriteRenderer s in Sprites())
            {
                Color c = s.color;
                c.a = value;
                s.color = c;
            }
        }
    }

    protected override void OnUpdate(float f)
    {
        value = from + (to - from) * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        t.from = t.value;
        t.to = alpha;
        return Finish(t);
    }
}
