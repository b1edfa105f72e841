/*
 * A black sprite is made on first use and parented to the MgrLevel object. In LateUpdate it
 * follows the main camera and moves its alpha toward a target: FadeOut sets the target to 1 and
 * FadeIn sets it to 0, and a full change takes duration seconds.
 */
using UnityEngine;

// The black screen-covering sprite (a child of the App object) that fades scenes out and in.
public class FadeScene : MonoBehaviour
{
    public const float duration = 0.3f;

    static FadeScene _fade;
    SpriteRenderer _sprite;
    float targetAlpha;

    static FadeScene Fade
    {
        get
        {
            if (_fade == null)
            {
                GameObject m_Fade = new GameObject("FadeScene");
                m_Fade.transform.parent = App.MgrLevel.transform;
                _fade = m_Fade.AddComponent<FadeScene>();
                _fade._sprite = m_Fade.AddComponent<SpriteRenderer>();
                _fade._sprite.color = new Color(0, 0, 0, 0);
                _fade._sprite.sortingOrder = 1000;
            }
            return _fade;
        }
    }

    public static void FadeIn()
    {
        Fade.targetAlpha = 0;
    }

    public static void FadeOut()
    {
        Fade.targetAlpha = 1;
    }

    void LateUpdate()
    {
        Color c = _sprite.color;
        float step = Time.deltaTime / duration;
        // Alpha moves by deltaTime/duration each frame and stops at the target. For example, at
        // 0.02 s per frame the step is 0.067, so an alpha of 0.95 goes to 1, not 1.017.
        c.a = c.a < targetAlpha ? Mathf.Min(c.a + step, targetAlpha) : Mathf.Max(c.a - step, targetAlpha);
        _sprite.color = c;

        Camera cam = Camera.main;
        if (cam != null)
        {
            transform.position = cam.transform.position + new Vector3(0, 0, 1);
            transform.localScale = new Vector3(cam.orthographicSize * 2 * cam.aspect, cam.orthographicSize * 2, 1);
        }
    }
}
