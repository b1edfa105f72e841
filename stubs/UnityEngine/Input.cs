// Stand-in for the Unity engine: Input as the device's one finger (touch or mouse), fed by the host.
namespace UnityEngine;

public static class Input
{
    public static Vector3 mousePosition;
    public static GameObject fingerHit;
    static bool held, down, up;

    public static bool anyKeyDown => down;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;

    // Host additions: the finger goes down (aimed at an object, or hit-tested by position), moves, lifts.
    public static void FingerDown(Vector2 screen, GameObject hit = null)
    {
        mousePosition = screen;
        fingerHit = hit;
        held = down = true;
    }

    public static void FingerMove(Vector2 screen)
    {
        mousePosition = screen;
    }

    public static void FingerUp()
    {
        held = false;
        up = true;
    }

    internal static void EndFrame()
    {
        down = up = false;
    }

    internal static void Clear()
    {
        mousePosition = Vector3.zero;
        fingerHit = null;
        held = down = up = false;
    }
}
