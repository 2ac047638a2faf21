using UnityEngine;

/// <summary>
/// The player's settings and progress, kept in PlayerPrefs.
/// </summary>
public static class UserPrefs
{
    public static bool isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
    public static bool isMusic = PlayerPrefs.GetInt("isMusic", 1) == 1;
    public static bool isRatesUS = PlayerPrefs.GetInt("isRatesUS", 0) == 1;
    public static bool isTutorialFinished = PlayerPrefs.GetInt("isTutorialFinished", 0) == 1;
    public static int currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
    // The store build flag: false in this build.
    public static bool isAmazonBuild = false;

    public static void Save()
    {
        PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
        PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
        PlayerPrefs.SetInt("isRatesUS", isRatesUS ? 1 : 0);
        PlayerPrefs.SetInt("isTutorialFinished", isTutorialFinished ? 1 : 0);
        PlayerPrefs.SetInt("currentLevel", currentLevel);
        PlayerPrefs.Save();
    }
}
