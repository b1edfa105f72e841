// Stand-in for the Unity engine: Behaviour, MonoBehaviour (life cycle by reflection, messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Behaviour : Component
{
    internal bool xOn = true;

    public bool enabled
    {
        get => xOn;
        set
        {
            if (xOn == value) return;
            xOn = value;
            if (this is MonoBehaviour b && !xDead && !xGo.xAsset && xGo.activeInHierarchy)
            {
                if (!value) { if (b.xAwoken) b.Life(3); }
                else if (b.xAwoken) b.Life(1);
                else b.Activate();
            }
        }
    }

    public bool isActiveAndEnabled => xOn && !xDead && xGo.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal Script xScript;
    internal int xOrder;
    internal bool xAwoken, xStarted;
    internal readonly Action[] xCalls = new Action[4];

    public MonoBehaviour() { xScript = Script.Of(GetType()); xOrder = xScript.xOrder; }

    internal override void Enter()
    {
        for (int k = 0; k < 4; k++)
        {
            MethodInfo m = xScript.loop[k];
            if (m != null) xCalls[k] = m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), this) : () => Call(m, null);
        }
        Engine.AddBehaviour(this);
    }

    internal override void Leave() { Engine.behavioursDirty = true; }

    // Awake once, then OnEnable when enabled: when the object first becomes active in the scene.
    internal void Activate()
    {
        if (!xAwoken)
        {
            xAwoken = true;
            Life(0);
        }
        if (xOn && !xDead && xGo.activeInHierarchy) Life(1);
    }

    // 0 Awake, 1 OnEnable, 2 Start, 3 OnDisable, 4 OnDestroy.
    internal void Life(int k)
    {
        if (xScript.life[k] != null) Call(xScript.life[k], null);
    }

    // A method that returns an enumerator runs as a coroutine (named when started by name).
    internal object Call(MethodInfo m, object[] args, string coroutineName = null)
    {
        try
        {
            object r = m.Invoke(this, args);
            return r is IEnumerator e ? Scheduler.Start(this, e, coroutineName) : r;
        }
        catch (Exception e)
        {
            Engine.Fail(e);
            return null;
        }
    }

    // SendMessage: the method with the argument when it fits (or converts), else the one without.
    internal bool Receive(string methodName, object value)
    {
        MethodInfo zero = null, one = null;
        foreach (MethodInfo m in xScript.Methods(methodName))
        {
            if (m.GetParameters().Length == 0) zero = m;
            else one = m;
        }
        Type t = one?.GetParameters()[0].ParameterType;
        if (one != null && value != null && (t.IsInstanceOfType(value) || (t.IsPrimitive && value is IConvertible)))
            Call(one, new[] { t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t) });
        else if (zero != null) Call(zero, null);
        else if (one != null && value == null && !t.IsValueType) Call(one, new object[] { null });
        else return false;
        return true;
    }

    /// <summary>
    /// Neither overload checks whether the object is active, so a coroutine starts and takes its
    /// first step even on an inactive GameObject, unlike Unity, which refuses to start it there and
    /// logs an error.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine) => routine == null ? null : Scheduler.Start(this, routine, null);

    public Coroutine StartCoroutine(string methodName, object value = null)
    {
        foreach (MethodInfo m in xScript.Methods(methodName))
        {
            if (m.GetParameters().Length == (value == null ? 0 : 1) && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                return Call(m, value == null ? null : new[] { value }, methodName) as Coroutine;
        }
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
    }

    // By name: only coroutines started by name (as Unity does).
    public void StopCoroutine(string methodName)
    {
        foreach (Coroutine c in Engine.coroutines)
        {
            if (c.owner == this && c.method == methodName) c.done = true;
        }
    }

    public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, 0, false);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate, true);

    public void CancelInvoke() => CancelInvoke(null);

    public void CancelInvoke(string methodName)
    {
        foreach (Invocation i in Engine.invokes)
        {
            if (i.owner == this && (methodName == null || i.method == methodName)) i.done = true;
        }
    }

    public bool IsInvoking() => IsInvoking(null);
    public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => !i.done && i.owner == this && (methodName == null || i.method == methodName));
}

// What the engine knows of a script type: its execution order and its life-cycle and message methods.
sealed class Script
{
    static readonly Dictionary<Type, Script> all = new Dictionary<Type, Script>();
    static readonly string[] LifeNames = { "Awake", "OnEnable", "Start", "OnDisable", "OnDestroy" };
    static readonly string[] LoopNames = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
    readonly Type type;
    readonly Dictionary<string, MethodInfo[]> named = new Dictionary<string, MethodInfo[]>();
    internal readonly int xOrder;
    internal readonly MethodInfo[] life = new MethodInfo[5], loop = new MethodInfo[4];

    internal static Script Of(Type t)
    {
        if (!all.TryGetValue(t, out Script s)) all[t] = s = new Script(t);
        return s;
    }

    Script(Type t)
    {
        type = t;
        xOrder = t.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
        for (int k = 0; k < 5; k++) life[k] = NoArgs(LifeNames[k]);
        for (int k = 0; k < 4; k++) loop[k] = NoArgs(LoopNames[k]);
    }

    MethodInfo NoArgs(string name) => Array.Find(Methods(name), m => m.GetParameters().Length == 0);

    // The most derived method of that name for each parameter count (0 or 1), private ones too.
    internal MethodInfo[] Methods(string name)
    {
        if (named.TryGetValue(name, out MethodInfo[] found)) return found;
        List<MethodInfo> list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                int n = m.GetParameters().Length;
                if (m.Name == name && n <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetParameters().Length == n)) list.Add(m);
            }
        }
        return named[name] = list.ToArray();
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal Coroutine waitFor, waiter;
    internal double wake;
    internal long frame;
    internal bool done;
}

sealed class Invocation
{
    internal MonoBehaviour owner;
    internal string method;
    internal double due;
    internal float rate;
    internal bool repeat, done;
}

// Runs coroutines and Invokes once a frame; both pause while their object is inactive and end with it.
static class Scheduler
{
    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
    {
        Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
        Engine.coroutines.Add(co);
        Step(co);
        return co;
    }

    static void Step(Coroutine co)
    {
        object y;
        try
        {
            if (!co.routine.MoveNext())
            {
                Finish(co);
                return;
            }
            y = co.routine.Current;
        }
        catch (Exception e)
        {
            Engine.Fail(e);
            Finish(co);
            return;
        }
        co.frame = Engine.frames;
        co.wake = 0;
        // The wait counts engine time and ignores Time.timeScale, unlike Unity, where
        // WaitForSeconds runs on scaled time.
        if (y is WaitForSeconds w) co.wake = Engine.now + w.seconds;
        else if (y is IEnumerator e)
        {
            Coroutine child = Start(co.owner, e, null);
            if (!child.done) Wait(co, child);
        }
        else if (y is Coroutine c && !c.done) Wait(co, c);
    }

    static void Wait(Coroutine co, Coroutine on)
    {
        co.waitFor = on;
        on.waiter = co;
    }

    static void Finish(Coroutine co)
    {
        co.done = true;
        Coroutine w = co.waiter;
        if (w == null || w.waitFor != co) return;
        w.waitFor = null;
        if (!w.done && !w.owner.xDead && w.owner.xGo.activeInHierarchy) Step(w);
    }

    internal static void Tick()
    {
        List<Coroutine> list = Engine.coroutines;
        int n = list.Count;
        for (int i = 0; i < n; i++)
        {
            Coroutine co = list[i];
            if (co.done) continue;
            if (co.owner.xDead)
            {
                co.done = true;
                continue;
            }
            // A coroutine on an inactive object is only paused here: its WaitForSeconds deadline
            // is pushed back by each skipped frame, and it resumes when the object is active
            // again. Unity instead stops every coroutine of a MonoBehaviour whose GameObject is
            // deactivated.
            if (!co.owner.xGo.activeInHierarchy)
            {
                if (co.wake > 0) co.wake += Engine.dt;
                continue;
            }
            if ((co.waitFor != null && !co.waitFor.done) || co.frame >= Engine.frames || Engine.now + 1e-5 < co.wake) continue;
            co.waitFor = null;
            Step(co);
        }
        list.RemoveAll(c => c.done);

        List<Invocation> inv = Engine.invokes;
        n = inv.Count;
        for (int i = 0; i < n; i++)
        {
            Invocation e = inv[i];
            if (e.done) continue;
            if (e.owner.xDead)
            {
                e.done = true;
                continue;
            }
            if (!e.owner.xGo.activeInHierarchy)
            {
                e.due += Engine.dt;
                continue;
            }
            // Due times ignore Time.timeScale here, while in Unity Invoke delays run on scaled
            // time, so a timeScale of 0 holds them back.
            if (Engine.now + 1e-5 < e.due) continue;
            if (e.repeat && e.rate > 0) e.due += e.rate;
            else e.done = true;
            MethodInfo m = Array.Find(e.owner.xScript.Methods(e.method), x => x.GetParameters().Length == 0);
            if (m != null) e.owner.Call(m, null);
            else Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
        }
        inv.RemoveAll(e => e.done);
    }

    internal static void Invoke(MonoBehaviour owner, string method, float time, float rate, bool repeat)
    {
        Engine.invokes.Add(new Invocation { owner = owner, method = method, due = Engine.now + time, rate = rate, repeat = repeat });
    }
}
