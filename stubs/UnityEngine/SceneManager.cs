// Stand-in for the Unity engine: SceneManager (scenes are the host's builders in Engine.Scenes).
using System;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public struct Scene
{
    public string name { get; internal set; }

    // The scene's root objects, inactive ones too (DontDestroyOnLoad ones live apart, as in Unity).
    public GameObject[] GetRootGameObjects()
    {
        return Engine.objects.FindAll(g => !g.xDead && g.transform.xParent is null && !g.xKeep).ToArray();
    }
}

public static class SceneManager
{
    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

    // Applied at the start of the next frame; an unknown name is reported at once.
    public static void LoadScene(string sceneName)
    {
        if (sceneName != null && Engine.Scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
        else Engine.Print("no scene " + sceneName);
    }

    internal static void Loaded(string name)
    {
        sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
