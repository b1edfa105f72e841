/*
 * Get returns the object's VisibleEvent, adding one if missing, so all callers share its two
 * actions. These run when Unity reports that the object's renderer became visible or invisible to
 * any camera.
 */
using UnityEngine;
using System;

// Passes an object's became-visible and became-invisible messages on to whoever listens.
public class VisibleEvent : MonoBehaviour
{
    public Action Event_BecameVisible;
    public Action Event_BecameInvisible;

    public static VisibleEvent Get(GameObject go)
    {
        VisibleEvent e = go.GetComponent<VisibleEvent>();
        if (e == null)
        {
            e = go.AddComponent<VisibleEvent>();
        }
        return e;
    }

    void OnBecameVisible()
    {
        if (Event_BecameVisible != null) Event_BecameVisible();
    }

    void OnBecameInvisible()
    {
        if (Event_BecameInvisible != null) Event_BecameInvisible();
    }
}
