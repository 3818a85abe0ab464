using System.Collections.Generic;

// The "PetConfigs" config: one PetConfig a pet, in item order (31-35).
public class PetConfigs
{
    public List<PetConfig> m_Pets = new List<PetConfig>();
    public int m_TotalPetCount { get { return m_Pets.Count; } }
}

public class PetConfig
{
    public int payConfigId;           // price of the pet
    public int evolvePayConfigId;     // price of one evolution
    public int m_SkillId;
    public string m_SkillDescription = "";
    public string m_SkillCD = "";     // seconds, one a evolve level: "30,28,26,24,22"
    public PetBuff m_Buff = new PetBuff();
    public int m_Version;             // version of the pet's asset bundle
}

// A run bonus: m_Id 1 coins, 2 score, 3 shield time, 4 magnet time (AdditionManager);
// m_Bonus the rate, one a evolve level.
public class PetBuff
{
    public int m_Id;
    public string m_Bonus = "";
}
