/*
 * Moves the camera after a target each physics step. It either snaps to the target plus deviation,
 * or smooths toward a point that leads the target by its Rigidbody2D velocity. It then optionally
 * clamps x and y into the box between minBorder and maxBorder.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    public bool isFollow = true; //Whether or not to move the camera
    public float cameraZ = -10; //Value for camera's Z position
    public float smoothTime = 0.5f; //How much to smooth out camera movement. (0 = no smoothing)
    public bool borderLimit; //端点限制

    public Vector2 maxBorder;
    public Vector2 minBorder;

    public Transform target;
    /// <summary>
    /// x and y scale how far the view leads along the velocity; z scales how far the camera pulls
    /// back with horizontal speed.
    /// </summary>
    public Vector3 ratio = new Vector3(.5f, .45f, .23f);
    public Vector2 deviation;

    public bool isSmooth;

    private Vector3 velocity = Vector3.zero;

    void FixedUpdate()
    {
        if (isFollow && target != null)
        {

            if (isSmooth)
            {
                // Smooth mode needs a Rigidbody2D on the target. With the default ratio and
                // velocity (10, 0), the goal is 5 units ahead in x, and z = -10 + 1.5 - 2.3 =
                // -10.8. At rest z is -8.5, which is nearer than cameraZ.
                Vector3 vector3 = new Vector3(target.position.x + deviation.x + target.GetComponent<Rigidbody2D>().velocity.x * ratio.x,
                      target.position.y + deviation.y + target.GetComponent<Rigidbody2D>().velocity.y * ratio.y,
                      cameraZ + 1.5f - ratio.z * Mathf.Abs(target.GetComponent<Rigidbody2D>().velocity.x));


                transform.position = Vector3.SmoothDamp(transform.position, vector3, ref velocity, smoothTime);
            }
            else
            {
                transform.position = new Vector3(target.position.x + deviation.x, target.position.y + deviation.y, cameraZ);
            }
        }
        // The clamp runs even when following is off or target is null, and each axis is clamped on
        // its own.
        if (borderLimit)
        {
            if (transform.position.x <= minBorder.x)
            {
                transform.position = new Vector3(minBorder.x, transform.position.y, transform.position.z);
            }
            else if (transform.position.x >= maxBorder.x)
            {
                transform.position = new Vector3(maxBorder.x, transform.position.y, transform.position.z);
            }

            if (transform.position.y >= maxBorder.y)
            {
                transform.position = new Vector3(transform.position.x, maxBorder.y, transform.position.z);
            }
            else if (transform.position.y <= minBorder.y)
            {
                transform.position = new Vector3(transform.position.x, minBorder.y, transform.position.z);
            }

        }
    }

}
