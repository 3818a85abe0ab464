/*
 * Plays the role sound for an id unless the upgrade panel is open and active, or the ride choice
 * UI exists.
 */
using UnityEngine;

class RoleMusic : MonoBehaviour
{
    public void PlayRoleMusic(int id)
    {
        if(UIManager.instance.GetPanel("UpgradePanel") != null &&
            UIManager.instance.GetPanel("UpgradePanel").activeSelf)
        {
        }else 
        if(null == RideChooseUI.instance || (null != RideChooseUI.instance && !RideChooseUI.instance.isUIExist))
        {
            MusicManager.instance.PlayerRoleSound(id);
        }
    }   
}
