/*
 * Loads the named prefab from Resources, instantiates it at the scene root or under the parent,
 * and hands the instance to the callback. A missing prefab is only logged, and the callback is not
 * called.
 */
using UnityEngine;
using System;

// Makes prefabs by name from Resources and hands the instance to the caller.
public class MgrPrefab : MonoBehaviour
{
    public void Create(GameObject parent, string name, Action<GameObject> callback, PrefabFrom from = PrefabFrom.Auto)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            Debug.Log("no prefab " + name);
            return;
        }
        GameObject go;
        if (parent == null)
        {
            go = Instantiate(prefab);
        }
        else
        {
            go = Instantiate(prefab, parent.transform);
            // The instance sits at the parent's origin, whatever position the prefab was saved
            // with.
            go.transform.localPosition = Vector3.zero;
        }
        callback(go);
    }
}
