/*
 * Copies a prefab under a parent with Object.Instantiate and returns the copy.
 */
using UnityEngine;

public static class GlobalSpace
{
    // prefab の複製を parent の下に作る
    public static GameObject CreateObject(GameObject prefab, Transform parent)
    {
        return Object.Instantiate(prefab, parent);
    }
}
