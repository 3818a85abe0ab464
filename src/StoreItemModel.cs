/// <summary>One goods row of Resources/data/store, as ParserUtil reads it.</summary>
public class StoreItemModel
{
    public int ID;
    public string bigIconName;
    public string smallIconName;
    public string price;
    public string title;
    public string description;
    public string buttonIconName;
}
