/*
 * Tracks app-rating prompt state in PlayerPrefs: whether the player rated or declined for good,
 * and how many times the rate dialog was shown.
 */
using UnityEngine;

public class SocialUtil {
    private static readonly string KeyRated = "SocialUtil_KeyRated";
    private static readonly string KeyNeverRate = "SocialUtil_KeyNeverRate";
    private static readonly string KeyRateDialogDisplayNum = "SocialUtil_KeyRateDialogDisplayNum";

    public static void Rate() {
        string packageName = Application.identifier;
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
        // The rated flag is set as soon as the store page is opened.
        PlayerPrefs.SetInt(KeyRated, 1);
    }

    public static void NeverRate() {
        PlayerPrefs.SetInt(KeyNeverRate, 1);
    }

    public static bool IsNeverRate() {
        return PlayerPrefs.GetInt(KeyNeverRate, 0) == 1;
    }

    public static bool IsRated() {
        return PlayerPrefs.GetInt(KeyRated, 0) == 1;
    }

    //评分弹出窗口被弹出次数
    public static int GetRateDialogDisplayNum() {
        return PlayerPrefs.GetInt(KeyRateDialogDisplayNum, 0);
    }

    public static void IncreaseRateDialogDisplayNum() {
        PlayerPrefs.SetInt(KeyRateDialogDisplayNum, GetRateDialogDisplayNum() + 1);
    }

    public static bool ShouldDisplayNeverRateBtn() { //当被弹出3次后，显示Never按钮
        // True when the count is a multiple of 3, including 0: counts 0, 3 and 6 show the button,
        // while 1, 2, 4 and 5 do not.
        return (GetRateDialogDisplayNum() % 3 == 0);
    }
}
