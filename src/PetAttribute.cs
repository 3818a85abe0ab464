using System.Globalization;
using UnityEngine;

// A pet's config and state. Its level (1-25) is its item's level; its evolve level is level / 5
// (at least 1), so an evolution lifts the level to the next multiple of five, and 25 is the fifth.
public class PetAttribute
{
    public PetConfig m_Config;
    private int itemId;

    public PetAttribute(PetConfig config, int itemId)
    {
        m_Config = config;
        this.itemId = itemId;
    }

    public int Level
    {
        get { return Mathf.Max(1, PetManager.SharedPetManager().GetPetItem(itemId).Level); }
    }

    public int m_EvoLevel
    {
        get { return Mathf.Clamp(Level / 5, 1, 5); }
    }

    public string GetSkillDescription()
    {
        return m_Config.m_SkillDescription;
    }

    public float GetSkillCD(int evoLevel)
    {
        return ByEvoLevel(m_Config.m_SkillCD, evoLevel);
    }

    public float GetBuffBonus(int evoLevel)
    {
        return ByEvoLevel(m_Config.m_Buff.m_Bonus, evoLevel);
    }

    private static float ByEvoLevel(string values, int evoLevel)
    {
        string[] arr = values.Split(',');
        return float.Parse(arr[Mathf.Clamp(evoLevel, 1, arr.Length) - 1], CultureInfo.InvariantCulture);
    }
}
