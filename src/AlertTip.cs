using UnityEngine;

/// <summary>
/// The tip that UIManager.showAlertTip copies: its label shows the text for a while, then the
/// copy removes itself.
/// </summary>
public class AlertTip : MonoBehaviour
{
    public UILabel label;
    public float showTime = 2f;

    void showTip(string text)
    {
        gameObject.SetActive(true);
        label.text = text;
        Destroy(gameObject, showTime);
    }
}
