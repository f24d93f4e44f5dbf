/// <summary>
/// Shared enumerations of the game.
/// </summary>
public class Enums
{
    /// <summary>
    /// The kind of bonus area a level holds; it picks the bonus background, the music and swimming.
    /// </summary>
    public enum BonusLevelType
    {
        Normal,
        Underground,
        Water,
        Clouds
    }
}
