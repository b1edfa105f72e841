/*
 * Gift box on the track that opens when pressed or when a Dinosaur-tagged object enters its
 * trigger. At start it picks a random skin with matching particle colours. It idles with Spine
 * animations only while visible, and on opening it pops out a random toy and destroys itself.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

[System.Serializable]
public class BoxParticleColor
{
    /// <summary>
    /// One colour per entry of GiftBox._particle, in the same order.
    /// </summary>
    public Color[] color;
}

public class GiftBox : MonoBehaviour
{
    public SkeletonAnimation _sA;

    public BoxParticleColor[] particleColor;

    public ParticleSystem[] _particle;

    GameObject m_Toy;
    public GameObject toys;
    //======================================
    void Start()
    {
        App.MgrTool.YieldMethod(.5f, () =>
        {
            // Random.Range(1, 5) gives skins 1 to 4, so particleColor needs at least four entries,
            // indexed num - 1.
            int num = UnityEngine.Random.Range(1, 5);
            _sA.skeleton.SetSkin(num.ToString());
            for (int i = 0; i < _particle.Length; i++)
            {
                _particle[i].startColor = particleColor[num - 1].color[i];
            }
            _sA.enabled = false;
        });

        VisibleEvent.Get(_sA.gameObject).Event_BecameVisible += delegate ()
        {
            // While visible the box loops its idle animation; the extra animation plays first
            // after 4 s and then every 5 s. Becoming invisible stops the repeats.
            _sA.state.AddAnimation(0, "animation", true, 0);
            //动画
            InvokeRepeating("BoxAnimation", 4, 5);
        };
        VisibleEvent.Get(_sA.gameObject).Event_BecameInvisible += delegate ()
        {
            CancelInvoke("BoxAnimation");
        };

        UIEventListener.Get(gameObject).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                ClickBox();
            }
        };

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Dinosaur")
            {
                // Only a dinosaur in normal move style is knocked back. Either way the collider
                // goes off at once and the box opens 0.5 s later.
                if ((int)other.GetComponent<Dinosaur>()._MoveStyle == (int)Dinosaur.DinosaurMoveStyle.normal)
                {
                    gameObject.GetComponent<Collider2D>().enabled = false;
                    other.transform.GetComponent<Dinosaur>().DinosaurKnock();


                    App.MgrTool.YieldMethod(.5f, () =>
                    {
                        ClickBox();
                    });
                }
                else
                {
                    gameObject.GetComponent<Collider2D>().enabled = false;

                    App.MgrTool.YieldMethod(.5f, () =>
                    {
                        ClickBox();
                    });
                }
            }
        };
    }


    void ClickBox()
    {
        App.MgrAudio.Play("mud_splat_cake", false, 1f, 1f);

        // A random child of the toys container is moved to the box centre.
        m_Toy = toys.transform.GetChild(UnityEngine.Random.Range(0, toys.transform.childCount)).gameObject;
        m_Toy.transform.parent = transform;

        m_Toy.transform.localPosition = Vector2.zero;

        _sA.gameObject.SetActive(false);

        gameObject.GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < _particle.Length; i++)
        {
            _particle[i].Play();
        }

        // The box is destroyed 1 s later, which is after ToyShow's 0.6 s of steps on this object
        // have run.
        StartCoroutine("ToyShow");

        //删除
        Destroy(gameObject, 1f);
    }



    IEnumerator ToyShow()
    {
        TweenScale.Begin(m_Toy, 0.4f, Vector3.one);
        // Unparented at once so the toy is not destroyed with the box; the scale tween keeps
        // running on the toy.
        m_Toy.transform.parent = null;

        yield return new WaitForSeconds(.4f);
        // After the 0.4 s grow, the toy becomes physical and gets an upward push of 350, and its
        // collider turns on 0.2 s later.
        m_Toy.GetComponent<Rigidbody2D>().isKinematic = false;

        m_Toy.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 350);

        App.MgrAudio.Play("item_jump", false, 1f, 1f);

        yield return new WaitForSeconds(.2f);
        m_Toy.GetComponent<Collider2D>().enabled = true;
    }




    /// <summary>
    /// Plays animation2 once, then queues the idle loop back on the same track.
    /// </summary>
    void BoxAnimation()
    {
        _sA.state.SetAnimation(0, "animation2", false);
        _sA.state.AddAnimation(0, "animation", true, 0);
    }
}
