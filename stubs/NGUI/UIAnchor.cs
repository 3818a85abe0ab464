// Stands in for the NGUI library's UIAnchor (no screen layout here: the offset is only kept).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;
}
