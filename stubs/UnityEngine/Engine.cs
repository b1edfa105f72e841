// Stand-in for the Unity engine: the host API (frame loop, scene and prefab tables, printing), Time and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static Action<string> Output = Console.WriteLine;
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

    internal const float dt = 0.02f;
    internal static long frames;
    internal static int assetDepth;
    internal static string pendingScene, sceneName = "";
    internal static bool behavioursDirty;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
    internal static readonly List<Camera> cameras = new List<Camera>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<Invocation> invokes = new List<Invocation>();
    internal static readonly List<KeyValuePair<double, string>> later = new List<KeyValuePair<double, string>>();
    static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
    static MonoBehaviour[] snapshot = new MonoBehaviour[0];

    internal static double now => frames * (double)dt;

    public static void Print(string line)
    {
        Output(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", Time.time, line));
    }

    public static GameObject Asset(Func<GameObject> build)
    {
        assetDepth++;
        try
        {
            return build();
        }
        finally
        {
            assetDepth--;
        }
    }

    public static void Run(float seconds)
    {
        for (long n = (long)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Frame();
    }

    public static void Frame()
    {
        if (pendingScene != null)
        {
            string s = pendingScene;
            pendingScene = null;
            LoadNow(s);
        }
        for (bool any = true; any;)
        {
            any = false;
            foreach (MonoBehaviour b in Snapshot())
            {
                if (b.xStarted || !b.xAwoken || !b.isActiveAndEnabled) continue;
                b.xStarted = any = true;
                b.Life(2);
            }
        }
        // FixedUpdate runs exactly once per frame, before a single physics step of dt. Unity runs
        // it zero or more times per frame, depending on the time that has passed.
        Loop(0);
        for (int i = 0; i < bodies.Count; i++)
        {
            if (!bodies[i].xDead && bodies[i].xGo.activeInHierarchy) bodies[i].Step(dt);
        }
        Loop(1);
        Scheduler.Tick();
        for (int i; (i = later.FindIndex(l => l.Key <= now + 1e-5)) >= 0; later.RemoveAt(i)) Print(later[i].Value);
        Loop(2);
        // OnGUI is called once per frame here. Unity calls it several times per frame, once for
        // each GUI event such as layout and repaint.
        Loop(3);
        for (int i; (i = doomed.FindIndex(d => d.Value <= now + 1e-5)) >= 0;)
        {
            Object o = doomed[i].Key;
            doomed.RemoveAt(i);
            DestroyNow(o, true);
        }
        objects.RemoveAll(g => g.xDead);
        frames++;
        Input.EndFrame();
    }

    public static void Reset()
    {
        foreach (GameObject g in objects.ToArray())
        {
            if (!g.xDead && g.transform.xParent is null) DestroyNow(g, true);
        }
        Resources.Forget();
        objects.Clear();
        behaviours.Clear();
        behavioursDirty = true;
        bodies.Clear();
        cameras.Clear();
        coroutines.Clear();
        invokes.Clear();
        doomed.Clear();
        later.Clear();
        frames = 0;
        pendingScene = null;
        sceneName = "";
        Time.timeScale = 1;
        Input.Clear();
        PlayerPrefs.DeleteAll();
    }

    static void Loop(int k)
    {
        foreach (MonoBehaviour b in Snapshot())
        {
            Action a = b.xCalls[k];
            if (a == null || !b.xStarted || !b.isActiveAndEnabled) continue;
            try
            {
                a();
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }
    }

    static MonoBehaviour[] Snapshot()
    {
        if (behavioursDirty)
        {
            behaviours.RemoveAll(b => b.xDead);
            snapshot = behaviours.ToArray();
            behavioursDirty = false;
        }
        return snapshot;
    }

    // Lower [DefaultExecutionOrder] first, else creation order.
    internal static void AddBehaviour(MonoBehaviour b)
    {
        int i = behaviours.Count;
        while (i > 0 && behaviours[i - 1].xOrder > b.xOrder) i--;
        behaviours.Insert(i, b);
        behavioursDirty = true;
    }

    internal static void LoadNow(string name)
    {
        foreach (GameObject g in objects.ToArray())
        {
            if (!g.xDead && g.transform.xParent is null && !g.xKeep) DestroyNow(g, true);
        }
        objects.RemoveAll(g => g.xDead);
        sceneName = name;
        if (name == null || !Scenes.TryGetValue(name, out Action build))
        {
            Print("no scene " + name);
            return;
        }
        build();
        Print("scene " + name);
        SceneManager.Loaded(name);
    }

    internal static void QueueDestroy(Object o, float t)
    {
        doomed.Add(new KeyValuePair<Object, double>(o, now + t));
    }

    internal static void DestroyNow(Object o, bool callbacks)
    {
        if (o.xDead) return;
        if (o is GameObject g)
        {
            if (callbacks) Farewell(g, g.activeInHierarchy);
            Kill(g);
            g.transform.xParent?.xKids.Remove(g.transform);
            g.transform.xParent = null;
        }
        else if (o is Component c)
        {
            if (c is Transform) return;
            if (callbacks && c is MonoBehaviour b && b.xAwoken)
            {
                if (b.isActiveAndEnabled) b.Life(3);
                b.Life(4);
            }
            c.xDead = true;
            c.Leave();
            c.xGo.xComps.Remove(c);
        }
        else o.xDead = true;
    }

    static void Farewell(GameObject g, bool active)
    {
        foreach (Component c in g.xComps.ToArray())
        {
            if (!(c is MonoBehaviour b) || !b.xAwoken || b.xDead) continue;
            if (active && b.xOn) b.Life(3);
            b.Life(4);
        }
        foreach (Transform t in g.transform.xKids.ToArray()) Farewell(t.xGo, active && t.xGo.xActive);
    }

    static void Kill(GameObject g)
    {
        g.xDead = true;
        foreach (Component c in g.xComps)
        {
            if (c.xDead) continue;
            c.xDead = true;
            if (!g.xAsset) c.Leave();
        }
        foreach (Transform t in g.transform.xKids) Kill(t.xGo);
    }

    // Brings an instantiated copy into the scene: registered, then Awake/OnEnable where active.
    internal static void Spawn(GameObject root)
    {
        Register(root);
        if (root.activeInHierarchy) Propagate(root, true);
    }

    static void Register(GameObject g)
    {
        g.xAsset = false;
        objects.Add(g);
        foreach (Component c in g.xComps) c.Enter();
        foreach (Transform t in g.transform.xKids) Register(t.xGo);
    }

    internal static void ActiveChanged(GameObject g, bool was)
    {
        if (!g.xAsset && !g.xDead && g.activeInHierarchy != was) Propagate(g, !was);
    }

    static void Propagate(GameObject g, bool active)
    {
        foreach (Component c in g.xComps.ToArray())
        {
            if (!(c is MonoBehaviour b) || b.xDead) continue;
            if (active) b.Activate();
            else if (b.xOn && b.xAwoken) b.Life(3);
        }
        foreach (Transform t in g.transform.xKids.ToArray())
        {
            if (t.xGo.xActive) Propagate(t.xGo, active);
        }
    }

    internal static void Fail(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
        if (where.StartsWith("at ")) where = where.Substring(3);
        int cut = where.IndexOf(" in ", StringComparison.Ordinal);
        if (cut > 0) where = where.Substring(0, cut) + where.Substring(where.LastIndexOf(':'));
        Print("exception " + e.GetType().Name + ": " + e.Message + " at " + where);
    }
}

public static class Time
{
    public static float time => (float)Engine.now;
    /// <summary>
    /// deltaTime is always 0.02, and time advances by 0.02 each frame whatever Time.timeScale
    /// holds. In Unity, deltaTime follows the real frame time and both values are scaled by
    /// timeScale.
    /// </summary>
    public static float deltaTime => Engine.dt;
    /// <summary>
    /// fixedDeltaTime is read-only here and equal to deltaTime, unlike Unity, where it can be set.
    /// </summary>
    public static float fixedDeltaTime => Engine.dt;
    public static int frameCount => (int)Engine.frames;
    public static float timeScale { get; set; } = 1;
}

public static class Debug
{
    public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
    public static void LogError(object message) => Engine.Print("error " + message);
}
