// Stands in for the NGUI library's UIScrollView: a panel moved to scroll its content.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPos;
    Vector2 mStartClip;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { mStartPos = transform.localPosition; if (panel != null) mStartClip = panel.clipOffset; }

    // Scrolls back to where the view started.
    public void ResetPosition()
    {
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipOffset = mStartClip;
    }
}
