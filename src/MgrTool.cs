using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// The game's small helpers: delayed calls and the press and shake effects, run on a per-scene "MgrTool" object so they end with their scene.
public class MgrTool : MonoBehaviour
{
    MgrTool _sceneTool;
    Dictionary<GameObject, Vector3> _shakeFrom = new Dictionary<GameObject, Vector3>();

    MgrTool SceneTool()
    {
        if (_sceneTool == null)
        {
            _sceneTool = new GameObject("MgrTool").AddComponent<MgrTool>();
        }
        return _sceneTool;
    }

    public void YieldMethod(float delay, Action action)
    {
        SceneTool().StartCoroutine(Yield(delay, action));
    }

    IEnumerator Yield(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public void TweenPress(GameObject go, float duration = 0.2f, float scale = 1.2f)
    {
        Vector3 origin = go.transform.localScale;
        TweenScale.Begin(go, duration / 2, origin * scale);
        YieldMethod(duration / 2, () =>
        {
            if (go != null) TweenScale.Begin(go, duration / 2, origin);
        });
    }

    public void TweenShake(GameObject go, float delay)
    {
        SceneTool().StartCoroutine(Shake(go, delay));
    }

    // About 0.4 s of fading rotation wobbles, ending at the start angle.
    IEnumerator Shake(GameObject go, float delay)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        if (go == null) yield break;
        // An overlapping shake keeps the first one's start angle, so the object comes back level.
        Vector3 angles;
        if (!_shakeFrom.TryGetValue(go, out angles)) _shakeFrom[go] = angles = go.transform.localEulerAngles;
        float[] shake = { 10, -10, 6, -6, 3, 0 };
        for (int i = 0; i < shake.Length && go != null; i++)
        {
            go.transform.localEulerAngles = angles + new Vector3(0, 0, shake[i]);
            yield return new WaitForSeconds(0.07f);
        }
        _shakeFrom.Remove(go);
    }
}
