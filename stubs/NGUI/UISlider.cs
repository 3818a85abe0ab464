// Stands in for the NGUI library's UISlider: a 0..1 value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value = 1f;
}
