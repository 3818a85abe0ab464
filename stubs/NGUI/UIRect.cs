// Stands in for the NGUI library's UIRect: the base of widgets and panels, which both have an alpha.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}
