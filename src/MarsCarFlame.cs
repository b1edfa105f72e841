using UnityEngine;

public class MarsCarFlame : MonoBehaviour
{
    public Rigidbody2D m_Rigidbody;
    Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Abs counts both directions; at exactly 2 units per second the flame stays hidden.
        if (Mathf.Abs(m_Rigidbody.velocity.x) > 2f)
        {
            anim.SetBool("Open", true);
        }
        else
        {
            anim.SetBool("Open", false);
        }
    }
}
