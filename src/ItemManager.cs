using System.Collections.Generic;

// The player's items: one shared Item per id, saved on each change, which is announced as
// "ItemCountChangeEvent" (count) or "ItemUpgradeEvent" (level).
public class ItemManager
{
    private static ItemManager _instance;
    public static ItemManager instance
    {
        get
        {
            if (_instance == null) _instance = new ItemManager();
            return _instance;
        }
    }

    private Dictionary<int, Item> items = new Dictionary<int, Item>();

    private ItemManager()
    {
        List<Item> list = new List<Item>();
        FileUtil.loadConfig("item", ref list);
        foreach (Item item in list)
        {
            item.Load();
            items[item.itemId] = item;
        }
    }

    public Item GetItem(ItemID id) { return GetItem((int)id); }

    // An id without data gets a blank item, so counts of any id are kept.
    public Item GetItem(int id)
    {
        Item item;
        if (!items.TryGetValue(id, out item))
        {
            item = new Item { itemId = id };
            item.Load();
            items[id] = item;
        }
        return item;
    }

    public void AddItem(ItemID id, int num) { AddItem((int)id, num); }

    public void AddItem(int id, int num)
    {
        Item item = GetItem(id);
        item.Count += num;
        Changed(item, false);
    }

    public bool UseItem(ItemID id, int num) { return UseItem((int)id, num); }

    // Refuses, changing nothing, when the count is short.
    public bool UseItem(int id, int num)
    {
        Item item = GetItem(id);
        if (item.Count < num) return false;
        item.Count -= num;
        Changed(item, false);
        return true;
    }

    public void UpgradeItem(ItemID id, int num) { UpgradeItem((int)id, num); }

    public void UpgradeItem(int id, int num) { UpgradeItemTo(id, GetItem(id).Level + num); }

    public void UpgradeItemTo(ItemID id, int level) { UpgradeItemTo((int)id, level); }

    public void UpgradeItemTo(int id, int level)
    {
        Item item = GetItem(id);
        item.Level = level;
        Changed(item, true);
    }

    // A copy with the item's data and the given count, not kept or saved.
    public Item CloneItem(int id, int count)
    {
        Item src = GetItem(id);
        return new Item { itemId = id, name = src.name, spriteName = src.spriteName, description = src.description,
            tag = src.tag, price = src.price, Level = src.Level, Count = count };
    }

    public List<Item> getItemsByTag(string tag)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in items.Values)
        {
            if (item.tag == tag) list.Add(item);
        }
        return list;
    }

    private void Changed(Item item, bool level)
    {
        item.Save();
        if (level)
            GameEventDispatcher.dispatcherEvent("ItemUpgradeEvent", new ItemUpgradeEvent((ItemID)item.itemId));
        else
            GameEventDispatcher.dispatcherEvent("ItemCountChangeEvent", new ItemCountChangeEvent((ItemID)item.itemId));
    }
}
