/*
 * Rate dialog: Show counts each display and decides the never button from that count; Later and
 * Never close it and then show an interstitial if one is loaded, while Rate only closes it and
 * opens rating.
 */
using UnityEngine;

public class MenuRateCtrl : MenuBaseCtrl {
    public GameObject neverRateBtn;

    public void Show() {
        SocialUtil.IncreaseRateDialogDisplayNum();
        neverRateBtn.SetActive(SocialUtil.ShouldDisplayNeverRateBtn());

        gameObject.SetActive(true);
    }

    void Close() {
        gameObject.SetActive(false);
    }

    void ShowAds() {
        // Nothing is requested here when no interstitial is loaded.
        if (Setting.IsEnoughPlayToShowAds()) {
            if (!Purchaser.Instance.IsBoughtRemoveAds() && AdCtrl.Instance.IsInterstitialLoaded()) {
                AdCtrl.Instance.ShowInterstitial();
            }
        }
    }

    public void OnClickRate() {
        Close();

        SocialUtil.Rate();
    }

    public void OnClickLater() {
        Close();

        ShowAds();
    }

    public void OnClickNever() {
        SocialUtil.NeverRate();
        Close();

        ShowAds();
    }
}
