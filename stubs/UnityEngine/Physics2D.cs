// Stand-in for the Unity engine: 2D physics as plain holders; bodies integrate forces and velocity (no gravity, no contacts).

namespace UnityEngine;

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity, centerOfMass;
    public float angularVelocity, mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
    public bool isKinematic, freezeRotation;
    Vector2 force;
    float torque;
    Vector2? moveTo;

    public bool fixedAngle { get => freezeRotation; set => freezeRotation = value; }

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = new Vector3(value.x, value.y, transform.position.z);
    }

    public float rotation
    {
        // Read back through eulerAngles, the angle is wrapped into 0 to 360 degrees, whereas
        // Unity's Rigidbody2D.rotation is not wrapped and can pass 360 or go negative.
        get => transform.eulerAngles.z;
        set => transform.rotation = Quaternion.Euler(0, 0, value);
    }

    internal override void Enter() { Engine.bodies.Add(this); }
    internal override void Leave() { Engine.bodies.Remove(this); }

    public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
    {
        if (mode == ForceMode2D.Force) force += f;
        else if (!isKinematic) velocity += f / mass;
    }

    public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
    {
        AddForce(transform.rotation * (Vector3)f, mode);
    }

    public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
    {
        // Torque is divided by mass here, both for impulses and in Step. Unity divides it by the
        // body's rotational inertia instead.
        if (mode == ForceMode2D.Force) torque += t;
        else if (!isKinematic && !freezeRotation) angularVelocity += t / mass;
    }

    public void MovePosition(Vector2 p) { moveTo = p; }

    // One fixed step: forces, drag, then the transform moves by the velocity.
    internal void Step(float dt)
    {
        if (moveTo.HasValue)
        {
            position = moveTo.Value;
            moveTo = null;
        }
        if (!isKinematic)
        {
            velocity += force / mass * dt;
            velocity *= 1f / (1f + drag * dt);
            if (freezeRotation) angularVelocity = 0;
            else angularVelocity = (angularVelocity + torque / mass * dt) / (1f + angularDrag * dt);
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt, Space.World);
        }
        force = Vector2.zero;
        torque = 0;
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 offset;

    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
    public virtual bool OverlapPoint(Vector2 point) => false;

    internal Vector2 Scale => transform.lossyScale;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = Vector2.one;

    public override Bounds bounds
    {
        get
        {
            Vector2 s = Scale;
            return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
        }
    }

    // The point taken into the box's own space (its rotation and scale), then tested against offset and size.
    public override bool OverlapPoint(Vector2 point)
    {
        Vector3 w = new Vector3(point.x, point.y, transform.position.z);
        Vector2 local = (Vector2)transform.InverseTransformPoint(w) - offset;
        Vector2 s = Scale;
        if (s.x == 0 || s.y == 0) return false;
        return Mathf.Abs(local.x) <= size.x / 2 && Mathf.Abs(local.y) <= size.y / 2;
    }
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;

    float WorldRadius { get { Vector2 s = Scale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

    public override Bounds bounds => new Bounds(transform.TransformPoint(offset), new Vector3(2 * WorldRadius, 2 * WorldRadius, 0));

    public override bool OverlapPoint(Vector2 point)
    {
        return Vector2.Distance(transform.TransformPoint(offset), point) <= WorldRadius;
    }
}

public class Collision2D
{
    public Collision2D(Collider2D other) { collider = other; }

    public Collider2D collider { get; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}

public class Joint2D : Behaviour { }

public class SpringJoint2D : Joint2D
{
    public float distance = 1, frequency = 1, dampingRatio;
}

public static class Physics2D
{
    // No collision detection here, so there is nothing to ignore.
    public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
}
