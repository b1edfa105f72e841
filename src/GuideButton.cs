using UnityEngine;

// The steering hint: hidden until GuideButtonShow grows it in, and gone again on the next touch.
public class GuideButton : MonoBehaviour
{
    private bool isShow;
    private float showTime;

    void Start()
    {
        if (!isShow)
            gameObject.SetActive(false);
    }

    public void GuideButtonShow()
    {
        CancelInvoke("GuideButtonHide");
        isShow = true;
        showTime = Time.time;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, 0.3f, Vector3.one);
    }

    void Update()
    {
        // Touches count once the hint has grown in.
        if (isShow && Time.time - showTime > 0.3f && Input.anyKeyDown)
        {
            isShow = false;
            TweenScale.Begin(gameObject, 0.2f, Vector3.zero);
            Invoke("GuideButtonHide", 0.2f);
        }
    }

    void GuideButtonHide()
    {
        gameObject.SetActive(false);
    }
}
