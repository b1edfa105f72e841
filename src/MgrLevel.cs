using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

// Scene changes: after a delay the screen fades out, the scene loads, and it fades in (or waits for the scene's FadeScene.FadeIn()).
public class MgrLevel : MonoBehaviour
{
    bool isLoading;

    public void Load(string scene, float delay, LoadType type)
    {
        if (isLoading) return;
        isLoading = true;
        StartCoroutine(Loading(scene, delay, type));
    }

    IEnumerator Loading(string scene, float delay, LoadType type)
    {
        yield return new WaitForSeconds(delay);
        FadeScene.FadeOut();
        yield return new WaitForSeconds(FadeScene.duration);
        SceneManager.LoadScene(scene);
        yield return null;
        isLoading = false;
        if (type == LoadType.LoadingCacheStreamFadeAsync)
        {
            FadeScene.FadeIn();
        }
    }
}
