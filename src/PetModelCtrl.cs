using UnityEngine;

// On a pet's model: it wears the dress of its pet's evolve level.
public class PetModelCtrl : MonoBehaviour
{
    public int petId;
    public int dressLevel;

    public void UpdatePetModel()
    {
        dressLevel = PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel;
    }
}
