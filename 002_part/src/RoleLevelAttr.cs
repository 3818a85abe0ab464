/*
 * Serializable per-level bonus rates and upgrade price id for a role; id defaults to -1, and Init
 * does nothing.
 */
using System;

[Serializable]
public class RoleLevelAttr
{
    #region public property 

    
    public int id = -1;
    public float addCoinRate = 0.0f;
    public float addScoreRate = 0.0f;
    public float addPropRate = 0.0f;
    public float propDropAddRate = 0.0f;
    public int upgradePayConfigId = 0;
    #endregion

    #region method
    public void Init()
    {
 
    }

    #endregion
}
