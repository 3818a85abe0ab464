using UnityEngine;

/// <summary>The scroll view of CustomGrid's list: CustomGrid sets the content's bounds, the view keeps within them.</summary>
public class CustomScrollView : UIScrollView
{
    public Bounds bounds;

    public void UpdateScrollbars(bool recalculateBounds) { }   // the list has no scroll bars

    // Moves the view back inside the content: not above its top, not past its end.
    public void RestrictWithinBounds(bool instant)
    {
        Vector3 p = transform.localPosition;
        float y = Mathf.Clamp(p.y, 0f, Mathf.Max(0f, bounds.size.y - panel.height));
        if (y != p.y) transform.localPosition = new Vector3(p.x, y, p.z);
    }
}
