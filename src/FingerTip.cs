/*
 * Shows a tap hint. The hint grows in 0.2 s after start, and its finger and ring tweens begin 0.5
 * s later. From then on, the first key or mouse press fades every child sprite out over 0.3 s and
 * destroys the hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FingerTip : MonoBehaviour
{

    /// <summary>
    /// Armed only once the hint is fully shown and cleared on the first press, so the fade starts
    /// once even though OnGUI can run several times a frame.
    /// </summary>
    private bool isPress;

    private SpriteRenderer[] sprites;

    public GameObject finger;
    public GameObject fingerPoint;
    public GameObject circular1;
    public GameObject circular2;

    void Start()
    {
        // Kept at zero scale until FingerTipShow plays its TweenScale.
        transform.localScale = Vector2.zero;
        StartCoroutine(FingerTipShow());
    }

    IEnumerator FingerTipShow()
    {
        yield return new WaitForSeconds(.2f);
        gameObject.GetComponent<TweenScale>().PlayForward();

        yield return new WaitForSeconds(.5f);
        isPress = true;
        finger.GetComponent<TweenScale>().PlayForward();
        fingerPoint.GetComponent<TweenScale>().PlayForward();
        circular1.GetComponent<TweenScale>().PlayForward();
        circular2.GetComponent<TweenScale>().PlayForward();

        fingerPoint.GetComponent<TweenAlpha>().PlayForward();
        circular1.GetComponent<TweenAlpha>().PlayForward();
        circular2.GetComponent<TweenAlpha>().PlayForward();

    }
    //本身隐藏
    void FingerTipDisapperar()
    {
        sprites = transform.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < sprites.Length; i++)
        {
            TweenAlpha.Begin(sprites[i].gameObject, 0.3f, 0);
        }
        Destroy(gameObject, 0.3f);
    }

    void OnGUI()
    {
        if (isPress && Input.anyKeyDown)
        {
            isPress = false;
            FingerTipDisapperar();
        }
    }
}
