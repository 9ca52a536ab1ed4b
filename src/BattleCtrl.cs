using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the round's state and score, and ends, continues or restarts the round for the menus.
/// </summary>
public class BattleCtrl : MonoBehaviour {
    public static BattleCtrl Instance { get; private set; }

    public GameSate gameState;
    public int score;

    void Awake() {
        Instance = this;
    }

    public void ToWaittingStartMode() {
        gameState = GameSate.WaittingStart;
    }

    public void Continue() {
        gameState = GameSate.WaittingInput;
    }

    /// <summary>
    /// Keeps the record, reports the score and counts the play before the game-over menu shows.
    /// </summary>
    public void GameOver() {
        gameState = GameSate.GameOver;
        if (score > Setting.GetRecord()) {
            Setting.SetRecord(score);
        }
        GooglePlayServiceManager.Instance.ReportScore(GPGSIds.leaderboard_high_score, score);
        Setting.IncreasePlayCount();

        bool isDelayForAds = Setting.IsEnoughPlayToShowAds() && !Purchaser.Instance.IsBoughtRemoveAds();
        MenuCtrl.Instance.menuGameOver.Show(score, isDelayForAds);
    }

    public void OnClickRestart() {
        SceneManager.LoadScene("Battle");
    }
}
