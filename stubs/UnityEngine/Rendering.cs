// Stand-in for the Unity engine: renderers, sprites, the orthographic camera, Screen, Animator, ParticleSystem.

namespace UnityEngine;

public class Renderer : Component
{
    public bool enabled = true;
    public int sortingOrder;

    // No art: one world unit per unit of lossy scale, around the object's position.
    public Bounds bounds
    {
        get
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }
}

public class SpriteRenderer : Renderer
{
    public Color color = Color.white;
    public Sprite sprite;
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

// No state machine: the last played state is kept for the host to show; parameters drive nothing.
public class Animator : Behaviour
{
    public float speed = 1;
    public string stateName = "";

    public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { this.stateName = stateName; }
    public void SetBool(string name, bool value) { }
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
