/// <summary>
/// Global sound volume, written by the menu slider and read wherever clips play.
/// </summary>
public static class GameSettings
{
    public static float soundVolume = 0.1f;
}
