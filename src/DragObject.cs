/*
 * OnPress stores the gap between the object and the pointer's world point. Each Update during the
 * press then puts the object at the pointer plus that gap, keeping its own z.
 */
using UnityEngine;

// While its object is pressed, the object follows the finger, keeping where it was grabbed.
public class DragObject : MonoBehaviour
{
    bool isPress;
    Vector3 offset;

    void OnPress(bool isDown)
    {
        // SendMessage still reaches a disabled component, so the enabled check stops a disabled
        // one from starting a drag.
        isPress = isDown && enabled;
        if (isPress)
        {
            offset = transform.position - FingerPosition();
            TweenPosition tween = GetComponent<TweenPosition>();
            if (tween != null) tween.enabled = false;
        }
    }

    void OnDisable()
    {
        isPress = false;
    }

    void Update()
    {
        if (isPress)
        {
            Vector3 pos = FingerPosition() + offset;
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        }
    }

    Vector3 FingerPosition()
    {
        Vector3 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(finger.x, finger.y, 0);
    }
}
