public class ExchangeModel
{
    public Item exchangeItem;//兑换道具
    public Item debrisItem;//碎片
    public int exchangeNum;//兑换数量
    /// <summary>
    /// Marks a repeated exchange of the same item.
    /// </summary>
    public bool isExchangeAgain;
}
