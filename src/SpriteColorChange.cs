/*
 * Fades the SpriteRenderer's colour toward the colour set for the current _colorState.
 * ChangeDayColor records the current colour and the target and raises the flag. Update then lerps
 * between them and clears the flag once the colour matches the target. Start must have run before
 * ChangeDayColor is called.
 */
using UnityEngine;
     
public class SpriteColorChange : MonoBehaviour 
{
    SpriteRenderer m_SpriteRenderer;

    public Color FineDayColor = Color.white;
    public Color CloudyDayColor = Color.white;
    public Color DuskColor = Color.white;
    public Color NightColor = Color.white;

    Color beforColor;
    Color afterColor;

    public ColorState _colorState;
    public enum ColorState
    {
        FineDay,
        CloudyDay,
        Dusk,
        Night
    }

    bool changeColor;

    float t;

    // Use this for initialization
    void Start () 
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer> ();
    }

    public void ChangeDayColor ()
    {
        // Calling this again during a fade restarts it from whatever colour is showing at that
        // moment.
        t = 0f;

        beforColor = m_SpriteRenderer.color;

        switch (_colorState) 
        {
            case ColorState.FineDay:
                afterColor = FineDayColor;
                break;
            case ColorState.CloudyDay:
                afterColor = CloudyDayColor;
                break;
            case ColorState.Dusk:
                afterColor = DuskColor;
                break;
            case ColorState.Night:
                afterColor = NightColor;
                break;
        }

        changeColor = true;
    }

    void Update ()
    {
        if (changeColor) 
        {
            // Color.Lerp clamps t at 1, so after about 0.67 s the colour equals the target and the
            // next frame ends the fade.
            if (m_SpriteRenderer.color == afterColor) 
            {
                changeColor = false;
            }
            else 
            {
                // t grows by 1.5 per second, so a full fade takes about two thirds of a second.
                t += Time.deltaTime * 1.5f;

                m_SpriteRenderer.color = Color.Lerp (beforColor, afterColor, t);
            }
        }
    }
}
