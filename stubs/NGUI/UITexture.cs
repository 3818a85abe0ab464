// Stands in for the NGUI library's UITexture: a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
    Texture mTexture;

    // The picture the scene gave is not here: until one is set, a blank texture of the widget's size.
    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mTexture = new Texture2D(width, height)); }
        set { mTexture = value; }
    }
}
