/*
 * Instantiates a prefab under a parent and resets its local position, rotation and scale to
 * identity.
 */
using UnityEngine;

public static class AppConst
{
    public static GameObject CreateObject(Transform parent, GameObject prefab)
    {
        GameObject obj = Object.Instantiate(prefab, parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }
}
