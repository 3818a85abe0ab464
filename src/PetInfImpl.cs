namespace PetSystem
{
    // What the pet system needs of the game: the pets' items.
    public interface PetInf
    {
        Item GetItem(int itemId);
        void AddItem(int itemId, int count);
        void UpgradeItemTo(int itemId, int level);
    }
}

// The game's side of PetInf, handed to PetManager.Initialize by DataController.
public class PetInfImpl : PetSystem.PetInf
{
    public Item GetItem(int itemId)
    {
        return ItemManager.instance.GetItem(itemId);
    }

    public void AddItem(int itemId, int count)
    {
        ItemManager.instance.AddItem(itemId, count);
    }

    public void UpgradeItemTo(int itemId, int level)
    {
        ItemManager.instance.UpgradeItemTo(itemId, level);
    }
}
