// Stands in for the NGUI library's UISprite: a widget showing a named sprite of an atlas.
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
    public float fillAmount = 1f;

    // No sprite images here to take a size from: the widget keeps the size it has.
    public void MakePixelPerfect() { }
}
