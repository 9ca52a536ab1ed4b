using UnityEngine;

/// <summary>
/// Player progress kept in PlayerPrefs: coins, record, play count and themes.
/// </summary>
public static class Setting {
    const string KeyCoin = "Setting_KeyCoin";
    const string KeyRecord = "Setting_KeyRecord";
    const string KeyPlayCount = "Setting_KeyPlayCount";
    const string KeyThemeId = "Setting_KeyThemeId";
    const string KeyBoughtThemeId = "Setting_KeyBoughtThemeId_";
    const string KeyThemePos = "Setting_KeyThemePos_";

    /// <summary>
    /// Ads other than rewarded ones wait until the player has finished this many games.
    /// </summary>
    const int PlayCountToShowAds = 3;

    public static int GetCoin() {
        return PlayerPrefs.GetInt(KeyCoin, 0);
    }

    public static void SetCoin(int coin) {
        PlayerPrefs.SetInt(KeyCoin, coin);
    }

    public static int GetRecord() {
        return PlayerPrefs.GetInt(KeyRecord, 0);
    }

    public static void SetRecord(int record) {
        PlayerPrefs.SetInt(KeyRecord, record);
    }

    public static int GetPlayCount() {
        return PlayerPrefs.GetInt(KeyPlayCount, 0);
    }

    public static void IncreasePlayCount() {
        PlayerPrefs.SetInt(KeyPlayCount, GetPlayCount() + 1);
    }

    public static bool IsEnoughPlayToShowAds() {
        return GetPlayCount() >= PlayCountToShowAds;
    }

    /// <summary>
    /// The Default theme is owned from the start.
    /// </summary>
    public static bool IsBoughtThemeId(int id) {
        return PlayerPrefs.GetInt(KeyBoughtThemeId + id, id == (int)ThemeId.Default ? 1 : 0) == 1;
    }

    public static void SetBoughtThemeId(int id, bool bought) {
        PlayerPrefs.SetInt(KeyBoughtThemeId + id, bought ? 1 : 0);
    }

    public static int GetThemeId() {
        return PlayerPrefs.GetInt(KeyThemeId, (int)ThemeId.Default);
    }

    public static void SetThemeId(int id) {
        PlayerPrefs.SetInt(KeyThemeId, id);
    }

    /// <summary>
    /// The slot of an owned theme in the theme shop.
    /// </summary>
    public static int GetThemePos(int id) {
        return PlayerPrefs.GetInt(KeyThemePos + id, 0);
    }

    public static void SetThemePos(int id, int pos) {
        PlayerPrefs.SetInt(KeyThemePos + id, pos);
    }
}
