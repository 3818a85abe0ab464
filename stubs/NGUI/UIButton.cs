// Stands in for the NGUI library's UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    string mNormal;

    // The sprite the button shows when idle; setting it sets the sprite of its object.
    public string normalSprite
    {
        get { return mNormal; }
        set { mNormal = value; UISprite s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
    }
}
