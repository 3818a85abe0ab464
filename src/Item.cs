using System.Xml.Serialization;

// One item: its data from the "item" config, its count and level from the save.
public class Item
{
    public int itemId;
    public string name;
    public string spriteName;
    public string description;
    public string tag;
    public int price;   // pay config id
    [XmlIgnore] public int Count;
    [XmlIgnore] public int Level;

    public void Save()
    {
        PlayerUtils.Save("item_count_" + itemId, Count);
        PlayerUtils.Save("item_level_" + itemId, Level);
    }

    internal void Load()
    {
        Count = PlayerUtils.GetInt("item_count_" + itemId);
        Level = PlayerUtils.GetInt("item_level_" + itemId);
    }
}
