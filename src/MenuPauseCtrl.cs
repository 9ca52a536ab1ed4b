/*
 * Pause menu with sound, rate, theme, remove-ads and leaderboard buttons. While enabled it listens
 * for purchase events, and a successful remove-ads purchase hides the remove-ads button and the
 * banner. Opening themes hides this menu; the theme menu's close handler enables it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPauseCtrl : MenuBaseCtrl {
    public GameObject noAdsBtn;
    public Image soundOnImg, soundOffImg;

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    void OnEnable() {
        EventCtrl.Instance.AddListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.AddListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
        // Redrawn on each enable since the effects setting can also be toggled from the game-over
        // screen.
        UpdateSoundDisplay();
    }

    void OnDisable() {
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
    }

    void OnEvent_PurchaseStart(object sender, object data) {
    }

    void OnEvent_PurchaseFinish(object sender, object data) {
        Purchaser.PurchaseFinishEventData eData = (Purchaser.PurchaseFinishEventData)data;
        if (eData.success) {
            if (eData.productId.Equals(PurchaseProducts.ID_RemoveAds)) {
                noAdsBtn.SetActive(false);
                AdCtrl.Instance.HideBanner();
            }
        }
    }

    public void OnTouchBtnSound() {
        // Flips the effects setting, then redraws both icons so exactly one of them is visible.
        AudioCtrl.Instance.SetEnableEffect(!AudioCtrl.Instance.IsEnableEffect());

        UpdateSoundDisplay();
    }

    void UpdateSoundDisplay() {
        soundOnImg.enabled = AudioCtrl.Instance.IsEnableEffect();
        soundOffImg.enabled = !AudioCtrl.Instance.IsEnableEffect();
    }

    public void OnTouchBtnRate() {
        SocialUtil.Rate();
    }

    public void OnTouchBtnTheme() {
        gameObject.SetActive(false);
        MenuCtrl.Instance.menuTheme.Show();
    }

    public void OnTouchBtnNoAds() {
        Purchaser.Instance.BuyProductID(PurchaseProducts.ID_RemoveAds);
    }

    public void OnShowLeaderBoard() {
        GooglePlayServiceManager.Instance.ShowLeaderBoard();
    }
}
