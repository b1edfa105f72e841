/*
 * Fades the Ferr2D terrain's vertex colour toward the colour set for the current _colorState.
 * ChangeDayColor records the current colour and the target and raises the flag. Update then lerps
 * between them and rebuilds the terrain each frame until the colour matches. Start must have run
 * first.
 */
using UnityEngine;

public class TerrainColorChange : MonoBehaviour 
{
    Ferr2DT_PathTerrain m_Terrain;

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
        m_Terrain = GetComponent<Ferr2DT_PathTerrain> ();
    }

    public void ChangeDayColor ()
    {
        // Calling this mid-fade restarts from the colour showing at that moment.
        t = 0f;

        beforColor = m_Terrain.vertexColor;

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
            // Lerp clamps t at 1, so after about 0.67 s (t grows 1.5 per second) the colour
            // reaches the target and the fade stops.
            if (m_Terrain.vertexColor == afterColor) 
            {
                changeColor = false;
            }
            else 
            {
                t += Time.deltaTime * 1.5f;

                m_Terrain.vertexColor = Color.Lerp (beforColor, afterColor, t);

                // The mesh is rebuilt so the new vertex colour appears; this happens on every
                // frame of the fade.
                m_Terrain.Build (true);
            }
        }
    }
}
