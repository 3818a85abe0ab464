/*
 * Adds up percentage and time bonuses from the player's role, the pet on board and VIP strings.
 * Each getter starts at zero and adds the role value. Most getters also add a pet buff that counts
 * only when the on-board pet's buff id matches the id the getter asks for. The VIP methods add to
 * a caller's running total through a ref parameter. One shared instance is created on first use.
 */
using System;

using UnityEngine;

/// <summary>
/// Addition manager.each addition two type
/// 1.persentage addition
/// 2.absolute addition
/// </summary>
class AdditionManager
{
    static AdditionManager _instance;
    public static AdditionManager instance
    {
        get
        {
            // Created on the first read of instance, so no setup call is needed before use.
            if (_instance == null)
            {
                _instance = new AdditionManager();
            }
            return _instance;
        }
    }

    public float GetCoinPercentAddition()
    {
        float addition = 0.0f;

        addition += RoleManager.instance.PlayerSingleRoundCoinAdd();
        Debug.Log(" role addition is "+ RoleManager.instance.PlayerSingleRoundCoinAdd());

        //pets
        addition += GetPetBuffAdd(1);
        
            Debug.Log("");

        return addition;
    }

    public float GetScorePercentAddition()
    {
        float addition = 0.0f;

        addition += RoleManager.instance.PlayerScoreAdd();


        // Pet buff id 2 is the one that adds to score; id 1 is the coin one above.
        addition += GetPetBuffAdd(2);

        return addition;
    }

    public float GetShieldTimeAddition()
    {
        float addition = 0.0f;


        // Shield and magnet both use the same role prop-time value and differ only by pet buff id,
        // 3 versus 4.
        addition += RoleManager.instance.PlayerUserPropTimeAdd();

        //pets
        addition += GetPetBuffAdd(3);

        return addition;
    }

    public float GetMagnetTimeAddition()
    {
        float addition = 0.0f;

        addition += RoleManager.instance.PlayerUserPropTimeAdd();
        //pets
        addition += GetPetBuffAdd(4);

        return addition;
    }
    /// <summary>
    /// Only the role contributes here; no pet buff is added.
    /// </summary>
    public float ItemDropAddition()
    {
        float addition = 0.0f;
        addition += RoleManager.instance.PlayerItemDropAdd();
        return addition;
    }
    /// <summary>
    /// Returns 0 when no pet is on board (id -1) or the on-board pet's buff id differs from buffId.
    /// Otherwise it returns the buff bonus at that pet's evolution level.
    /// </summary>
    private float GetPetBuffAdd(int buffId)
    {
        PetManager petManager = PetManager.SharedPetManager();

        int boardPetId = petManager.m_OnBoatPetId;
        if(boardPetId == -1 || petManager.GetPetBuff(boardPetId).m_Id != buffId)
        {
            return 0;
        }

        return petManager.GetPetAttribute(boardPetId).GetBuffBonus(petManager.GetPetAttribute(boardPetId).m_EvoLevel);

    }   

   /// <summary>
   /// Adds the VIP coin bonus only when its kind matches isPercent. For example, "15%" adds 0.15
   /// when isPercent is true and nothing when it is false, and "15" adds 15 only when isPercent is
   /// false. The string must have at least one character.
   /// </summary>
   public void AddVipCoinAddition(ref float additioner,bool isPercent)
   {
        string str="";
       float value = 0.0f;
       Boolean isStrPercent;
        string tempStr = VipManager.instance.getBuffCoinAdd();
        if(tempStr.Substring(tempStr.Length-1) == "%")
        {
            str = tempStr.Substring(0, tempStr.Length - 1);
            isStrPercent = true;
        }else
        {
            str = tempStr;
            isStrPercent = false;
        }
      
        // A string that does not parse leaves additioner unchanged.
        if (float.TryParse(str,out value))
        {
          
            // The two branches are "both percent" and "both absolute"; a mismatch adds nothing.
            if(isStrPercent == isPercent && isPercent)
            {
                additioner += (value / 100);
            }else
                if(isStrPercent == isPercent &&!isPercent)
            {
                additioner += value;
            }
            
        }
   }

    /// <summary>
    /// Same matching and scaling rules as the coin version, applied to the VIP score bonus string.
    /// </summary>
    public void AddVipScoreAddition(ref float additioner, bool isPercent)
    {
        string str = "";
        float value = 0.0f;
        Boolean isStrPercent;
        string tempStr = VipManager.instance.getBuffScoreAdd();
        if (tempStr.Substring(tempStr.Length - 1) == "%")
        {
            str = tempStr.Substring(0, tempStr.Length - 1);
            isStrPercent = true;
        }
        else
        {
            str = tempStr;
            isStrPercent = false;
        }

        if (float.TryParse(str, out value))
        {

            if (isStrPercent == isPercent && isPercent)
            {
                additioner += (value / 100);
            }
            else
                if (isStrPercent == isPercent && !isPercent)
            {
                additioner += value;
            }

        }
    }
}
