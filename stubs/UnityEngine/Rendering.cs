// Stand-in for the Unity engine: renderers, sprites, the orthographic camera, Screen, Animator, ParticleSystem.
using System.Collections.Generic;

namespace UnityEngine;

public class Renderer : Component
{
    public bool enabled = true;
    public int sortingOrder;
    public string sortingLayerName = "Default";

    // No art: one world unit per unit of lossy scale, around the object's position.
    public Bounds bounds
    {
        get
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public bool isVisible
    {
        get
        {
            Camera cam = Camera.main;
            if (!enabled || xDead || !xGo.activeInHierarchy || cam == null) return false;
            Vector3 c = cam.transform.position;
            float h = cam.orthographicSize, w = h * cam.aspect;
            Bounds b = bounds, view = new Bounds(new Vector3(c.x, c.y, 0), new Vector3(2 * w, 2 * h, 0));
            b.center = new Vector3(b.center.x, b.center.y, 0);
            b.size = new Vector3(b.size.x, b.size.y, 0);
            return view.Intersects(b);
        }
    }
}

public class SpriteRenderer : Renderer
{
    public Color color = Color.white;
    public Sprite sprite;
    public bool flipX;
}

public class MeshRenderer : Renderer { }

public class Sprite : Object { }

public class Camera : Behaviour
{
    public bool orthographic = true;
    public float orthographicSize = 5;
    public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);

    // The first active, enabled camera tagged MainCamera.
    public static Camera main
    {
        get
        {
            foreach (Camera c in Engine.cameras)
            {
                if (c.isActiveAndEnabled && c.xGo.tag == "MainCamera") return c;
            }
            return null;
        }
    }

    public float aspect => (float)Screen.width / Screen.height;

    internal override void Enter() { Engine.cameras.Add(this); }
    internal override void Leave() { Engine.cameras.Remove(this); }

    // Orthographic and unrotated: screen pixels (0,0 bottom left) map to the view around the camera; z is the distance.
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        float unit = 2 * orthographicSize / Screen.height;
        return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        float unit = 2 * orthographicSize / Screen.height;
        return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
    }
}

public static class Screen
{
    public static int width => 1024;
    public static int height => 768;
}

// No state machine: parameters and the last played state are kept for the host to show.
public class Animator : Behaviour
{
    public float speed = 1;
    public string stateName = "";
    [System.NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { this.stateName = stateName; }
    public void SetBool(string name, bool value) { parameters[name] = value; }
    public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
    public void SetTrigger(string name) { parameters[name] = true; }
    public void SetInteger(string name, int value) { parameters[name] = value; }
    public void SetFloat(string name, float value) { parameters[name] = value; }
}

public class ParticleSystem : Component
{
    public float startLifetime = 5, startSpeed = 5, emissionRate = 10;
    public Color startColor = Color.white;
    bool playing;

    public bool isPlaying => playing && !xDead && xGo.activeInHierarchy;

    public void Play(bool withChildren = true) { Set(withChildren, true); }
    public void Stop(bool withChildren = true) { Set(withChildren, false); }

    void Set(bool withChildren, bool play)
    {
        if (!withChildren) playing = play;
        else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = play;
    }
}
