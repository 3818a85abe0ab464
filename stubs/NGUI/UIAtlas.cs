// Stands in for the NGUI library's UIAtlas: the sprite sheet a UISprite names (holds no images here).
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
