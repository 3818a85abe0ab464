using PetSystem;

namespace pet_system { }   // imported by TestPet.cs, which uses nothing of it

// The pets: items 31-35, which callers may also pass as 0-4. Configs from "PetConfigs"; the pet on
// the boat (-1 none) and the atlas download are kept in the save.
public class PetManager
{
    private const int FirstPetId = 31;
    private static PetManager m_Instance;

    public static PetManager SharedPetManager()
    {
        if (m_Instance == null)
        {
            m_Instance = new PetManager();
        }
        return m_Instance;
    }

    public PetConfigs m_PetConfigs = new PetConfigs();
    public bool isForMi = false;      // the Xiaomi channel's build; never this one
    public int m_SelectedPetId;       // the pet the check and evolve panels show, 0-4
    private PetInf m_Inf;
    private PetAttribute[] m_Attributes = new PetAttribute[0];

    public void Initialize(PetInf inf)
    {
        m_Inf = inf;
        FileUtil.loadConfig<PetConfigs>("PetConfigs", ref m_PetConfigs);
        m_Attributes = new PetAttribute[m_PetConfigs.m_TotalPetCount];
        for (int i = 0; i < m_Attributes.Length; i++)
        {
            m_Attributes[i] = new PetAttribute(m_PetConfigs.m_Pets[i], FirstPetId + i);
        }
        PetModelManager.SharedPetModelManager().Initialize();
    }

    public int m_OnBoatPetId
    {
        get { return PlayerUtils.GetInt("nOnBoatPetId", -1); }
        set { PlayerUtils.Save("nOnBoatPetId", value); }
    }

    public bool IsPetAtlasLoad
    {
        get { return PlayerUtils.GetInt("bPetAtlasLoad", 0) == 1; }
        set { PlayerUtils.Save("bPetAtlasLoad", value ? 1 : 0); }
    }

    private static int Index(int petId)
    {
        return petId >= FirstPetId ? petId - FirstPetId : petId;
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        return m_Attributes[Index(petId)];
    }

    public Item GetPetItem(int petId)
    {
        return m_Inf.GetItem(FirstPetId + Index(petId));
    }

    public PetBuff GetPetBuff(int petId)
    {
        return GetPetAttribute(petId).m_Config.m_Buff;
    }

    public void AddItem(int itemId, int count)
    {
        m_Inf.AddItem(itemId, count);
        if (GetPetItem(itemId).Level <= 0) m_Inf.UpgradeItemTo(FirstPetId + Index(itemId), 1);   // a new pet starts at level 1
    }

    public void Evolve(int petId)
    {
        m_Inf.UpgradeItemTo(FirstPetId + Index(petId), (GetPetAttribute(petId).m_EvoLevel + 1) * 5);
    }

    public void SetSelectedPetId(int petId)
    {
        m_SelectedPetId = Index(petId);
    }

    public bool IsGetAnyPet()
    {
        for (int i = 0; i < m_Attributes.Length; i++)
        {
            if (GetPetItem(i).Count > 0) return true;
        }
        return false;
    }

    public bool IsAllPetGot()
    {
        for (int i = 0; i < m_Attributes.Length; i++)
        {
            if (GetPetItem(i).Count <= 0) return false;
        }
        return true;
    }
}
