// Stand-in for the Unity engine: Transform with parent/child maths (position, rotation, scale) and hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Keeps each object's local position, rotation and scale and derives world values up the parent
/// chain: TransformPoint applies scale, then rotation, then offset at each level, and
/// InverseTransformPoint undoes them from the root down, with a zero scale axis giving zero.
/// SetParent saves the world pose, relinks the child lists, rewrites the local values from that
/// pose when asked, and reports the activity change to Engine.
/// </summary>
public class Transform : Component, IEnumerable
{
    internal Transform xParent;
    internal readonly List<Transform> xKids = new List<Transform>();
    Vector3 lp, ls = Vector3.one;
    Quaternion lr = Quaternion.identity;

    internal Transform() { }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => xParent is null ? lp : xParent.TransformPoint(lp);
        set => lp = xParent is null ? value : xParent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => xParent is null ? lr : xParent.rotation * lr;
        set => lr = xParent is null ? value : Quaternion.Inverse(xParent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => xParent is null ? ls : Vector3.Scale(xParent.lossyScale, ls);
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 forward => rotation * Vector3.forward;

    public Transform parent { get => xParent; set => SetParent(value, true); }

    public Transform root
    {
        get
        {
            Transform t = this;
            while (!(t.xParent is null)) t = t.xParent;
            return t;
        }
    }

    public int childCount => xKids.Count;
    public Transform GetChild(int index) => xKids[index];
    public IEnumerator GetEnumerator() => xKids.ToArray().GetEnumerator();

    public bool IsChildOf(Transform other)
    {
        for (Transform t = this; !(t is null); t = t.xParent)
        {
            if (ReferenceEquals(t, other)) return true;
        }
        return false;
    }

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (ReferenceEquals(parent, xParent) || (!(parent is null) && parent.IsChildOf(this))) return;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        bool was = xGo.activeInHierarchy;
        xParent?.xKids.Remove(this);
        xParent = parent;
        xParent?.xKids.Add(this);
        if (worldPositionStays)
        {
            rotation = wr;
            position = wp;
            ls = xParent is null ? ws : Div(ws, xParent.lossyScale);
        }
        Engine.ActiveChanged(xGo, was);
    }

    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            t = t.xKids.Find(k => k.xGo.name == part);
            if (t is null) return null;
        }
        return t;
    }

    static Vector3 Div(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public Vector3 TransformPoint(Vector3 v)
    {
        Vector3 w = lp + lr * Vector3.Scale(ls, v);
        return xParent is null ? w : xParent.TransformPoint(w);
    }

    public Vector3 InverseTransformPoint(Vector3 w)
    {
        if (!(xParent is null)) w = xParent.InverseTransformPoint(w);
        return Div(Quaternion.Inverse(lr) * (w - lp), ls);
    }

    // Self space moves along the object's own axes (its rotation; scale does not stretch the step).
    public void Translate(Vector3 translation, Space relativeTo = Space.Self)
    {
        position += relativeTo == Space.World ? translation : rotation * translation;
    }

    public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        Quaternion q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self) lr = lr * q;
        else rotation = q * rotation;
    }

    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
}
