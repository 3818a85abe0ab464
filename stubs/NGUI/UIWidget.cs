// Stands in for the NGUI library's UIWidget: the base of the UI elements (sizes and depth kept, nothing drawn).
public class UIWidget : UIRect
{
    public int depth;
    public int width = 100;
    public int height = 100;

    public void SetDimensions(int w, int h) { width = w; height = h; }
}
