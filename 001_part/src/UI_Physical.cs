/*
 * Shows the stamina count and recovery time by polling `ModelLevelManager` every 0.2 s while
 * enabled. Once permanent stamina is reported, it shows the maximum and a fixed text, hides the
 * buy button, and stops polling.
 */
using System.Collections;
using UnityEngine;

public class UI_Physical : MonoBehaviour
{
    public UILabel physicalPoint;   //体力值
    public UILabel remainTime;  //体力剩余恢复时间
    public Transform button;    //购买按钮
    public UILabel physicalLabel;

    void OnEnable()
    {
        // Started by name so that `StopCoroutine` with the same string can end it.
        StartCoroutine("showPhysicalMessage");
        if (ModelLevelManager.instance.isPermanent())
        {
            stopUpdatePhysicalMessage();
        }
    }

    /// <summary>
    /// 进入购买体力面板
    /// </summary>
    public void OnClickBuyPhysicalButton()
    {
        UIManager.instance.ShowPanel("ModelLeveBuyPhysicalPanel",0);
    }

    //用户选择了永久体力，游戏关闭体力更新，显示特殊信息
    void stopUpdatePhysicalMessage()
    {
        physicalPoint.text = "x" + ModelLevelManager.instance.getMaxPhysicalNumber();
        remainTime.text = ConstType.PERMANENT_PHYSICAL;
        button.gameObject.SetActive(false);
        StopCoroutine("showPhysicalMessage");
    }
    IEnumerator showPhysicalMessage()
    {
        while (true)
        {
            physicalPoint.text = "x" + ModelLevelManager.instance.getPhysicalNumber();
            // The timer is blank when stamina is full.
            if (ModelLevelManager.instance.getPhysicalNumber() == ModelLevelManager.instance.getMaxPhysicalNumber())
            {
                remainTime.text = "";
            }
            else
            {
                remainTime.text = ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString();
            }
            // Checked on every tick, so switching to permanent stamina takes effect within 0.2 s.
            if (ModelLevelManager.instance.isPermanent())
                stopUpdatePhysicalMessage();
            yield return new WaitForSeconds(0.2f);
        }
    }
}
