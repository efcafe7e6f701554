/// <summary>
/// Game state shared across scenes.
/// </summary>
public class Constants
{
    public static int selectedLevel, selectedCharacter, pickupCount;
    public static int enemiesKilled, enemyCoptersKilled, enemyTanksKilled;
    public static int totalEnemies, totalEnemyCopters, totalEnemyTanks;
    public static bool isEscapeLevel, levelComplete;
}
