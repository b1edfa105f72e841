// Small helpers the scene builders share: objects, sprites, colliders, the camera.
using UnityEngine;

public static class Kit
{
    // The cars in m_CarNum order (1 to 6).
    public static readonly string[] Cars = { "CarrotCar", "Jeep", "MarsCar", "POPCar", "PramCar", "Tractor" };

    // The host stands in for the garage's choice when a user loads a later scene directly: the Jeep
    // when no car was chosen, and the chosen number's name when the name was cleared.
    public static void ChosenCar()
    {
        MgrData d = App.MgrData;
        if (d.m_CarNum < 1 || d.m_CarNum > Cars.Length)
        {
            d.m_CarNum = 2;
            d.m_CarName = Cars[1];
        }
        else if (string.IsNullOrEmpty(d.m_CarName))
        {
            d.m_CarName = Cars[d.m_CarNum - 1];
        }
    }

    public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        return go;
    }

    public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, int order = 0)
    {
        GameObject go = Go(name, parent, x, y);
        go.AddComponent<SpriteRenderer>().sortingOrder = order;
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float w = 1, float h = 1, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static CircleCollider2D Circle(GameObject go, float radius = 0.5f, bool trigger = false)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    public static T Off<T>(T behaviour) where T : Behaviour
    {
        behaviour.enabled = false;
        return behaviour;
    }

    public static GameObject Camera(float x = 0, float y = 0, float size = 5)
    {
        GameObject go = Go("Camera", null, x, y, "MainCamera");
        go.transform.position = new Vector3(x, y, -10);
        UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
        cam.orthographic = true;
        cam.orthographicSize = size;
        go.AddComponent<UICamera>();
        return go;
    }
}
