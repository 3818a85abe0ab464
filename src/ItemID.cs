// Every item of the game by id. The code spells some items several ways; each other spelling is an
// alias of the first name.
public enum ItemID
{
    NONE = 0, None = NONE, AVATORINVALID = NONE,
    Diamond = 1, DIAMOND = Diamond, diamond = Diamond, DIAMONDS = Diamond, Currency_Diamond = Diamond,
    ItemIDDiamond = Diamond, SMALLGOLD = Diamond,
    Coin = 2, COIN = Coin, coin = Coin, gold = Coin, GOLD = Coin, COINS = Coin, Currency_Coin = Coin,
    Currency_Normal = Coin, ItemIDCoin = Coin, BIGGOLD = Coin,
    Shield = 3, ItemIDShield = Shield, RowingShield = Shield,
    DoubleCoin = 4, ItemIDDoubleCoin = DoubleCoin,
    Magnet = 20, ItemIDMagnet = Magnet, IRONSTONE = Magnet, Prop_Lantern = Magnet,
    StartRide = 21, ItemIDRidePropID = StartRide,
    // pets 31-35 (Xiaoguai + i, PetTxt_executive + i run over all five)
    Xiaoguai = 31, PetTxt_executive = Xiaoguai, Pet_Quick = Xiaoguai,
    Pet_Normal = 32, xiaokala = Pet_Normal,
    Pet_NewGirl = 33,
    Pet_Fire = 34, hongweiba = Pet_Fire,
    leishenku = 35, Pet_Big = leishenku,
    // debris traded in the exchange panel
    Debris_Iceman = 51, Debris_Passerby = 52, Debris_Minister = 53,
    // roles 100-104, contiguous from nimakeniba to Zhanniuren
    nimakeniba = 100, Role_MuTong = nimakeniba,
    Xifeila = 101, Role_Minister = Xifeila,
    Niangao = 102, Role_Rich = Niangao,
    Luotuoren = 103,
    Zhanniuren = 104,
    // toy cards 201-204
    ItemIDCardMonkey = 201, ItemIDCardTV = 204,
    FuHuo = 800, REVIVAL = FuHuo,
    Lottery = 801,
    FPoint = 802,
    VipLevelLib1 = 803, Section_VIPLevel = VipLevelLib1,
    JSX_item_physical = 804,
    // riders 930-932
    RIDER_ID_MIN = 930,
}
