using UnityEngine;

/// <summary>
/// The level's own map, bonus area and score values, copied into GameManager when the level wakes.
/// </summary>
public class LevelSettings : MonoBehaviour
{
    public float mapWidth;
    public float bonusMapPosition;
    public Enums.BonusLevelType BonusLevelType;
    public Vector2 bonusFallPosition;
    public Vector2 bonusSpawnPosition;
    public Vector2 bonusCloudsSpawn;
    public int maxScore;

    void Awake()
    {
        GameManager.Instance.mapWidth = mapWidth;
        GameManager.Instance.bonusMapPosition = bonusMapPosition;
        GameManager.Instance.BonusLevelType = BonusLevelType;
        GameManager.Instance.bonusFallPosition = bonusFallPosition;
        GameManager.Instance.bonusSpawnPosition = bonusSpawnPosition;
        GameManager.Instance.bonusCloudsSpawn = bonusCloudsSpawn;
        GameManager.Instance.maxScore = maxScore;
        // The main map ends where the bonus area starts, as ExitBonusBase sets it; a level with no
        // bonus area uses its whole width.
        if (bonusMapPosition > 0)
        {
            GameManager.Instance.mapBoundsMax = bonusMapPosition;
        }
        else
        {
            GameManager.Instance.mapBoundsMax = mapWidth;
        }
    }
}
