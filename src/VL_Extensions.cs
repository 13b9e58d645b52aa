/*
 * Extension helpers for Unity objects: a transform's slash-separated path from its root, and a
 * null test.
 */
using UnityEngine;
using System.Text;

public static class VL_Extensions
{
    public static string GetFullPathInHirarchy(this Transform transform)
    {
        StringBuilder sb = new StringBuilder();

        // Walks up the parents, prepending each name and a slash: Gun under Plane gives
        // "/Plane/Gun".
        for (Transform tr = transform; tr != null; tr = tr.parent)
        {
            sb.Insert(0, tr.gameObject.name);
            sb.Insert(0, '/');
        }

        return sb.ToString();
    }

    /// <summary>
    /// 判断是否为null/未定义的值
    /// </summary>
    public static bool IsNull(this Object o)
    {
        // Uses UnityEngine.Object's == operator, so destroyed objects also count as null.
        return o == null;
    }
}
