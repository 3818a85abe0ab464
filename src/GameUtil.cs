using UnityEngine;

/// <summary>Small helpers on game objects.</summary>
public class GameUtil
{
    /// <summary>Puts the object and everything under it on the layer, so one camera draws the whole model.</summary>
    public static void SetGameObjectLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetGameObjectLayer(child.gameObject, layer);
    }
}
