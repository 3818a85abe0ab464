// Stands in for the NGUI library's TweenPosition: tweens transform.localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

    /// <summary>
    /// With zero duration NGUI sets pos at once and disables the tween; this stub reaches pos only
    /// at the next Update.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = t.transform.localPosition;
        t.to = pos;
        return t;
    }
}
