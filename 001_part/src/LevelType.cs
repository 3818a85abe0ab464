/// <summary>
/// Numbered level kinds; the game panel casts RunDistance and RunTime to int to match levelType.
/// </summary>
public enum LevelType {
    GetPickup = 1,
    GetObstacle = 2,
    GetProp = 3,
    RunDistance = 4,
    RunTime = 5,
    KillBoss = 6,
    CatchNPC = 7,
    CatchRide = 8
}
