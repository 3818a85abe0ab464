// Stands in for the NGUI library's TweenAlpha: tweens the alpha of the widget or panel of its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect rect { get { UIRect[] r = GetComponents<UIRect>(); return r.Length > 0 ? r[0] : null; } }

    protected override void OnUpdate(float f) { UIRect r = rect; if (r != null) r.alpha = Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        UIRect r = t.rect;
        t.from = r != null ? r.alpha : 1f;
        t.to = alpha;
        return t;
    }
}
