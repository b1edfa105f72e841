using UnityEngine;

// A level's day and night: the car reaching a colour trigger turns the scene's sprites and terrain to that light, and the jeep's lamp shines at dusk and night.
public class SceneColorManage : MonoBehaviour 
{
    [System.Serializable]
    public class ColorTrigger
    {
        public GameObject trigger;
        public SpriteColorChange.ColorState colorState;
    }

    public ColorTrigger[] colorTriggers;

    SpriteColorChange[] spriteColorChanges;
    TerrainColorChange[] terrainColorChanges;
    SpriteColorChange.ColorState colorState;
    GameObject m_JeepLight;

    void Start () 
    {
        spriteColorChanges = FindObjectsOfType<SpriteColorChange> ();
        terrainColorChanges = FindObjectsOfType<TerrainColorChange> ();

        for (int i = 0; i < colorTriggers.Length; i++) 
        {
            ColorTrigger colorTrigger = colorTriggers [i];
            Collider2DEvent.Get (colorTrigger.trigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) 
            {
                if (other.tag == "Car" || other.GetComponentInParent<Car> () != null)
                    ChangeSceneColor (colorTrigger.colorState);
            };
        }
    }

    void ChangeSceneColor (SpriteColorChange.ColorState state)
    {
        // The body and the wheels pass one after another; only a new light changes anything.
        if (state == colorState)
            return;
        colorState = state;

        for (int i = 0; i < spriteColorChanges.Length; i++) 
        {
            spriteColorChanges [i]._colorState = state;
            spriteColorChanges [i].ChangeDayColor ();
        }
        for (int i = 0; i < terrainColorChanges.Length; i++) 
        {
            terrainColorChanges [i]._colorState = (TerrainColorChange.ColorState)state;
            terrainColorChanges [i].ChangeDayColor ();
        }

        JeepLightShow ();
    }

    // The boarded car's child "JeepLight", if it has one; off by day.
    public void FindJeepLight ()
    {
        GameObject car = GameObject.FindGameObjectWithTag ("Car");
        Transform jeepLight = car != null ? car.transform.Find ("JeepLight") : null;
        if (jeepLight == null)
            return;

        m_JeepLight = jeepLight.gameObject;
        m_JeepLight.SetActive (false);
        JeepLightShow ();
    }

    void JeepLightShow ()
    {
        if (m_JeepLight == null)
            return;

        bool dark = colorState == SpriteColorChange.ColorState.Dusk || colorState == SpriteColorChange.ColorState.Night;
        if (dark && !m_JeepLight.activeSelf) 
        {
            m_JeepLight.SetActive (true);
            TweenAlpha.Begin (m_JeepLight, 0, 0);
        }
        // Fades along with the scene's colours.
        TweenAlpha.Begin (m_JeepLight, 0.67f, dark ? 1 : 0);
    }
}
