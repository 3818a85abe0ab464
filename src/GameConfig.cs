/// <summary>
/// Holds the menu scene's name, which the host registers as scene 1.
/// </summary>
public class GameConfig
{
    public const string MainSceneName = "Menu";   // scene 1
}
