// Replacement for the FingerGestures plug-in: finger down/up detectors that message a target.
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position;
}

public abstract class FingerDetector : MonoBehaviour
{
    public GameObject MessageTarget;

    protected void Send(string message)
    {
        GameObject target = MessageTarget != null ? MessageTarget : gameObject;
        target.SendMessage(message, new FingerEvent { Position = Input.mousePosition }, SendMessageOptions.DontRequireReceiver);
    }
}

public class FingerDownDetector : FingerDetector
{
    void Update()
    {
        // Only mouse button 0 counts here, while FingerGestures reports each touch finger
        // separately.
        if (Input.GetMouseButtonDown(0)) Send("OnFingerDown");
    }
}

public class FingerUpDetector : FingerDetector
{
    void Update()
    {
        if (Input.GetMouseButtonUp(0)) Send("OnFingerUp");
    }
}
