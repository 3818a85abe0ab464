using UnityEngine;

/// <summary>A panel that opens the run's treasure boxes (GameOverUI).</summary>
public interface IOpenTresureBox { }

/// <summary>
/// The run's drops: the treasure boxes picked up, counted in the run's data (PickUpType.pickXiangZi)
/// and opened after the run, and how far apart the toy cards lie.
/// </summary>
public class ItemDropMgr
{
    public static readonly ItemDropMgr instance = new ItemDropMgr();

    public int CardMinDistance = 300;   // the next toy card lies 300-800 m further on
    public int CardMaxDistance = 800;
    private const int CoinsABox = 200;

    public static void AddBox()
    {
        GameDataManager.addVal((G_DataType)PickUpType.pickXiangZi, 1);
    }

    // Nothing without a box; else 200 coins a box in reward[0] and, when there is room, a piece of
    // iceman or passerby debris a box in reward[1]. The boxes stay counted until the round ends.
    public void OpenTreasureBoxNew(ref Item[] reward)
    {
        int boxes = GameDataManager.getVali(PickUpType.pickXiangZi);
        if (boxes <= 0) return;
        reward[0] = ItemManager.instance.CloneItem((int)ItemID.Coin, boxes * CoinsABox);
        if (reward.Length > 1)
            reward[1] = ItemManager.instance.CloneItem((int)(Random.Range(0, 2) == 0 ? ItemID.Debris_Iceman : ItemID.Debris_Passerby), boxes);
    }
}
