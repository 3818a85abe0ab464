// Stands in for the NGUI library's NGUITools.
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab under parent, at its origin with scale one.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Attach(parent, (GameObject)Object.Instantiate(prefab));
    }

    // A new child object carrying a sprite of the atlas.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite s = Attach(go, new GameObject("Sprite")).AddComponent<UISprite>();
        s.atlas = atlas;
        s.spriteName = spriteName;
        return s;
    }

    // The T on go or on the nearest of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    static GameObject Attach(GameObject parent, GameObject go)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}
