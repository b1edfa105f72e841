// Stand-in for the Unity engine: GameObject (active flags, tags, components, messages, Find) and Component.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> xComps = new List<Component>();
    internal bool xAsset, xKeep, xActive = true;
    /// <summary>
    /// Any string is accepted as a tag here, and CompareTag compares strings only. Unity throws
    /// when a tag that is not defined in the tag manager is set.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        xAsset = Engine.assetDepth > 0;
        transform = new Transform();
        Attach(transform);
        if (!xAsset) Engine.objects.Add(this);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (Type t in components) AddComponent(t);
    }

    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf => xActive;

    public bool activeInHierarchy
    {
        get
        {
            for (Transform t = transform; !(t is null); t = t.xParent)
            {
                if (!t.xGo.xActive) return false;
            }
            return true;
        }
    }

    public void SetActive(bool value)
    {
        if (xActive == value) return;
        bool was = activeInHierarchy;
        xActive = value;
        Engine.ActiveChanged(this, was);
    }

    public bool CompareTag(string t) => tag == t;

    internal void Attach(Component c)
    {
        c.xGo = this;
        xComps.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (!xAsset)
        {
            c.Enter();
            if (c is MonoBehaviour b && activeInHierarchy) b.Activate();
        }
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in xComps)
        {
            if (c is T t && !c.xDead) return t;
        }
        return default;
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in xComps)
        {
            if (type.IsInstanceOfType(c) && !c.xDead) return c;
        }
        return null;
    }

    public T[] GetComponents<T>()
    {
        List<T> list = new List<T>();
        foreach (Component c in xComps)
        {
            if (c is T t && !c.xDead) list.Add(t);
        }
        return list.ToArray();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        List<T> list = new List<T>();
        if (includeInactive || activeInHierarchy) Walk(this, includeInactive, list, true);
        return list.Count > 0 ? list[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> list = new List<T>();
        if (includeInactive || activeInHierarchy) Walk(this, includeInactive, list, false);
        return list.ToArray();
    }

    static void Walk<T>(GameObject go, bool inactive, List<T> list, bool one)
    {
        foreach (Component c in go.xComps)
        {
            if (c is T t && !c.xDead)
            {
                list.Add(t);
                if (one) return;
            }
        }
        foreach (Transform k in go.transform.xKids)
        {
            if (inactive || k.xGo.xActive) Walk(k.xGo, inactive, list, one);
            if (one && list.Count > 0) return;
        }
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; !(t is null); t = t.xParent)
        {
            T c = t.xGo.GetComponent<T>();
            if (c != null) return c;
        }
        return default;
    }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
    }

    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);


    // Messages reach every script on an active object, private methods too, with 0 or 1 parameter.
    internal bool Deliver(string methodName, object value)
    {
        if (xDead || xAsset || !activeInHierarchy) return false;
        bool any = false;
        foreach (Component c in xComps.ToArray())
        {
            if (c is MonoBehaviour b && !b.xDead) any |= b.Receive(methodName, value);
        }
        return any;
    }

    public static GameObject Find(string name)
    {
        string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return null;
        foreach (GameObject go in Engine.objects)
        {
            if (go.xDead || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
            Transform t = go.transform;
            int k = parts.Length - 2;
            for (; k >= 0; k--)
            {
                t = t.xParent;
                if (t is null || t.xGo.name != parts[k]) break;
            }
            if (k < 0 && (!name.StartsWith("/") || t.xParent is null)) return go;
        }
        return null;
    }

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
    /// UnityException.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag)
    {
        foreach (GameObject go in Engine.objects)
        {
            if (!go.xDead && go.tag == tag && go.activeInHierarchy) return go;
        }
        return null;
    }
}

public class Component : Object
{
    internal GameObject xGo;

    public GameObject gameObject => xGo;
    public Transform transform => xGo.transform;
    public override string name { get => xGo.name; set => xGo.name = value; }
    public string tag { get => xGo.tag; set => xGo.tag = value; }

    // Called when the component joins or leaves the running scene.
    internal virtual void Enter() { }
    internal virtual void Leave() { }

    public bool CompareTag(string t) => xGo.tag == t;
    public T GetComponent<T>() => xGo.GetComponent<T>();
    public Component GetComponent(Type type) => xGo.GetComponent(type);
    public T[] GetComponents<T>() => xGo.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => xGo.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => xGo.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => xGo.GetComponentInParent<T>();
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => xGo.SendMessage(methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => xGo.SendMessage(methodName, null, options);
}
