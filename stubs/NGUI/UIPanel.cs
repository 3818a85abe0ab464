// Stands in for the NGUI library's UIPanel.
using UnityEngine;

public class UIPanel : UIRect
{
    public Vector2 clipOffset;

    // No clip region here: the panel spans the screen, as an unclipped one does.
    public float height { get { return Screen.height; } }
}
