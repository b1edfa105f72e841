using UnityEngine;

// The game's managers, made on first use as components of one "App" object that lives across scene loads.
public static class App
{
    static GameObject m_App;

    static T Get<T>() where T : Component
    {
        if (m_App == null)
        {
            m_App = new GameObject("App");
            Object.DontDestroyOnLoad(m_App);
        }
        T mgr = m_App.GetComponent<T>();
        if (mgr == null)
        {
            mgr = m_App.AddComponent<T>();
        }
        return mgr;
    }

    public static MgrData MgrData { get { return Get<MgrData>(); } }
    public static MgrAudio MgrAudio { get { return Get<MgrAudio>(); } }
    public static MgrTool MgrTool { get { return Get<MgrTool>(); } }
    public static MgrLevel MgrLevel { get { return Get<MgrLevel>(); } }
    public static MgrPrefab MgrPrefab { get { return Get<MgrPrefab>(); } }
    public static MgrUnlock MgrUnlock { get { return Get<MgrUnlock>(); } }
}
