// Stands in for the NGUI library's UILabel: a text widget.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;

    // No font here: each character counts as a 16-pixel square (NGUI's default font size).
    public Vector2 printedSize { get { return string.IsNullOrEmpty(text) ? Vector2.zero : new Vector2(text.Length * 16, 16); } }
}
