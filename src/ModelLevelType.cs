/// <summary>Level-mode kinds, compared with ModelLevelMessage.levelType next to LevelType's values.</summary>
public enum ModelLevelType
{
    BOSS = 6,           // LevelType.KillBoss: the list shows the boss background
    ASSASINATE = 7,     // a timed level that counts the time left, not the distance to catch up
}
