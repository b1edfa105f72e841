// Stand-in for the Unity engine: Object (lifetime, ==, Destroy, Instantiate as a deep copy, Find), attributes, enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int ids;
    internal bool xDead;
    readonly int id = ++ids;
    string objName = "";

    public virtual string name { get => objName; set => objName = value; }

    public override string ToString() => name + " (" + GetType().Name + ")";
    public override bool Equals(object o) => o is Object other ? this == other : o == null && xDead;
    public override int GetHashCode() => id;

    static bool Gone(Object o) => o is null || o.xDead;

    public static bool operator ==(Object a, Object b)
    {
        bool an = Gone(a), bn = Gone(b);
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Gone(o);

    public static void Destroy(Object obj, float t = 0)
    {
        if (!Gone(obj)) Engine.QueueDestroy(obj, t);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject.xKeep = true;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new List<T>();
        foreach (GameObject go in Engine.objects)
        {
            if (go.xDead || !go.activeInHierarchy) continue;
            if (go is T g) found.Add(g);
            foreach (Component c in go.xComps)
            {
                if (c is T t) found.Add(t);
            }
        }
        return found.ToArray();
    }

    public static T Instantiate<T>(T original) where T : Object => Clone(original, null, Vector3.zero, Quaternion.identity, false);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, Vector3.zero, Quaternion.identity, false);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => Clone(original, null, position, rotation, true);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        => Clone(original, parent, position, rotation, true);

    // A deep copy of the original's hierarchy; references into the source hierarchy point into the copy.
    static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation, bool world) where T : Object
    {
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (Gone(src)) throw new ArgumentException("The Object you want to instantiate is null.");
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        Engine.assetDepth++;
        GameObject copy;
        try
        {
            copy = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
        }
        finally
        {
            Engine.assetDepth--;
        }
        copy.name = src.name + "(Clone)";
        Transform t = copy.transform;
        if (parent != null) t.SetParent(parent, false);
        if (world)
        {
            t.position = position;
            t.rotation = rotation;
        }
        if (Engine.assetDepth == 0) Engine.Spawn(copy);
        return (T)map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        GameObject go = new GameObject(src.name);
        go.tag = src.tag;
        go.layer = src.layer;
        go.xActive = src.activeSelf;
        map[src] = go;
        Transform s = src.transform, t = go.transform;
        map[s] = t;
        t.localPosition = s.localPosition;
        t.localRotation = s.localRotation;
        t.localScale = s.localScale;
        foreach (Component c in src.xComps)
        {
            if (c is Transform) continue;
            Component n = (Component)Activator.CreateInstance(c.GetType(), true);
            go.Attach(n);
            map[c] = n;
        }
        foreach (Transform child in s.xKids)
        {
            CloneTree(child.gameObject, map).transform.SetParent(t, false);
        }
        return go;
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

    static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
        List<FieldInfo> list = new List<FieldInfo>();
        for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Every instance field down to Component is copied, including private ones without
                // SerializeField. Fields of any type other than arrays and List<T> end up shared
                // by reference between the original and the copy. Unity's Instantiate copies only
                // serialized fields and leaves the others at their defaults.
                if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            }
        }
        return fieldCache[type] = list.ToArray();
    }

    static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
    {
        if (src is Behaviour b) ((Behaviour)dst).xOn = b.xOn;
        foreach (FieldInfo f in Fields(src.GetType()))
        {
            f.SetValue(dst, Redirect(f.GetValue(src), map));
        }
    }

    static object Redirect(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
        if (v is Array a)
        {
            Array n = (Array)a.Clone();
            if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                for (int i = 0; i < n.Length; i++) n.SetValue(Redirect(n.GetValue(i), map), i);
            }
            return n;
        }
        if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            IList n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l) n.Add(Redirect(e, map));
            return n;
        }
        return v;
    }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum Space { World, Self }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Class)]
public sealed class DefaultExecutionOrder : Attribute
{
    public int order;

    public DefaultExecutionOrder(int order) { this.order = order; }
}
