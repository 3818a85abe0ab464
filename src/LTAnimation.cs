using UnityEngine;

namespace LTAnima { }   // UpgradeMaxUI imports it; the components are global, as their other callers use them so

/// <summary>
/// An intro played over time: its value runs from 0 to 1 at startSpeed a second (from 1 to 0 when
/// negative) until it ends or stop() is called. This one wobbles its object, as the skill button
/// does to draw the eye, and repeats.
/// </summary>
public class LTAnimation : MonoBehaviour
{
    public float startSpeed = 1f;
    protected float value;
    bool playing;

    public void reset()
    {
        value = startSpeed < 0 ? 1f : 0f;
        Show(value);
    }

    public void startIntro(bool fromCurrent)
    {
        if (!fromCurrent) reset();
        playing = true;
    }

    public void stop() { playing = false; }

    void Update()
    {
        if (!playing) return;
        value += startSpeed * Time.deltaTime;
        if (value < 0f || value > 1f)
        {
            if (Repeats) value += value < 0f ? 1f : -1f;
            else { value = Mathf.Clamp01(value); playing = false; }
        }
        Show(value);
    }

    protected virtual bool Repeats { get { return true; } }
    protected virtual void Show(float v) { transform.localEulerAngles = new Vector3(0f, 0f, 10f * Mathf.Sin(v * 2f * Mathf.PI)); }
}

/// <summary>Fades its widget or panel in (or out, with a negative speed) once.</summary>
public class LTAlphaAnima : LTAnimation
{
    protected override bool Repeats { get { return false; } }
    protected override void Show(float v)
    {
        UIRect r = GetComponent<UIRect>();
        if (r != null) r.alpha = v;
    }
}

/// <summary>A star stamped in: it shrinks from twice its size to its own once.</summary>
public class LTStarAnima : LTAnimation
{
    protected override bool Repeats { get { return false; } }
    protected override void Show(float v) { transform.localScale = Vector3.one * (2f - v); }
}
