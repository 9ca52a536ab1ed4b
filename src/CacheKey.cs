/// <summary>
/// PlayerPrefs keys of one-time migrations.
/// </summary>
public static class CacheKey {
    public const string SavedThemeOrderFromOldVer = "CacheKey_SavedThemeOrderFromOldVer";
}
