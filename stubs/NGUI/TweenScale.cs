// Stands in for the NGUI library's TweenScale: tweens transform.localScale.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }

    /// <summary>
    /// With zero duration NGUI sets scale at once and disables the tween; this stub reaches scale
    /// only at the next Update.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = t.transform.localScale;
        t.to = scale;
        return t;
    }
}
