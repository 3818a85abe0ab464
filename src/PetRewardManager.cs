// Hatches a pet's egg: its model is made ready, from the asset server if need be.
public class PetRewardManager
{
    public delegate void OpenEggCallback();

    private static PetRewardManager m_Instance;

    public static PetRewardManager SharedPetRewardManager()
    {
        if (m_Instance == null)
        {
            m_Instance = new PetRewardManager();
        }
        return m_Instance;
    }

    // True when the model is there and the callback has run; false while it loads, and the
    // callback runs when the load ends.
    public bool OpenEgg(int petId, OpenEggCallback callBack)
    {
        PetModelManager pmm = PetModelManager.SharedPetModelManager();
        if (petId >= 31) petId -= 31;
        if (!pmm.isPetModelNull(petId))
        {
            if (callBack != null) callBack();
            return true;
        }
        pmm.LoadPetModel(petId, delegate { if (callBack != null) callBack(); });
        return false;
    }
}
