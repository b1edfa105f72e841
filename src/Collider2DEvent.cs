/*
 * Turns the five 2D contact callbacks Unity sends to its object into public delegate fields. Each
 * field is called with this object and with the other collider or the collision. Listeners take
 * the relay from Get and assign or combine handlers; a field left null makes its callback do
 * nothing.
 */
using UnityEngine;
using System;

// Passes an object's 2D trigger and collision messages on to whoever listens.
public class Collider2DEvent : MonoBehaviour
{
    public Action<GameObject, Collider2D> Event_TriggerEnter2D;
    public Action<GameObject, Collider2D> Event_TriggerStay2D;
    public Action<GameObject, Collider2D> Event_TriggerExit2D;
    public Action<GameObject, Collision2D> Event_ColliderEnter2D;
    public Action<GameObject, Collision2D> Event_ColliderExit2D;

    /// <summary>
    /// Adds the relay only when the object has none, so every caller on that object shares one
    /// instance and its handlers.
    /// </summary>
    public static Collider2DEvent Get(GameObject go)
    {
        Collider2DEvent e = go.GetComponent<Collider2DEvent>();
        if (e == null)
        {
            e = go.AddComponent<Collider2DEvent>();
        }
        return e;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (Event_TriggerEnter2D != null) Event_TriggerEnter2D(gameObject, other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (Event_TriggerStay2D != null) Event_TriggerStay2D(gameObject, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (Event_TriggerExit2D != null) Event_TriggerExit2D(gameObject, other);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (Event_ColliderEnter2D != null) Event_ColliderEnter2D(gameObject, other);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (Event_ColliderExit2D != null) Event_ColliderExit2D(gameObject, other);
    }
}
