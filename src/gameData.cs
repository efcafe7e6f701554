using UnityEngine;

/// <summary>
/// Saved progress, coins and settings on PlayerPrefs.
/// </summary>
public class gameData
{
    // The number of levels open; the first one is open when nothing is saved.
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("LevelOpen", 1);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt("cash");
    }

    public static void AddCoins(int coins)
    {
        PlayerPrefs.SetInt("cash", GetCoins() + coins);
    }

    public static int GetMiles()
    {
        return PlayerPrefs.GetInt("Miles");
    }

    // 1 is on, the default.
    public static int GetSoundStatus()
    {
        return PlayerPrefs.GetInt("Sound", 1);
    }

    public static void SetFirstTimeStatus()
    {
        PlayerPrefs.SetInt("FirstTime", 1);
    }

    public static int GetRewardCoin()
    {
        return PlayerPrefs.GetInt("RewardCoin");
    }

    public static void SetRewardCoin(int coins)
    {
        PlayerPrefs.SetInt("RewardCoin", coins);
    }
}
