/*
 * Drives the game-over screen: Show fades a cover in, may open the rate dialog or an interstitial
 * while the cover hides the screen, reveals the content and fades the cover out, and fills the
 * score, record and coin texts. While enabled it listens for rewarded-video and purchase events,
 * and a rewarded video grants 25 coins with a flying-coin animation. The reward button appears
 * only when a rewarded video is available, and the button block shifts up when it is hidden.
 * Sound, rate, theme and remove-ads buttons call into the audio, social, theme-menu and purchase
 * controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuGameOverCtrl : MenuBaseCtrl {
    /// <summary>
    /// Anchored Y the button block moves to when the reward row is hidden; 0 is its position when
    /// the row is shown.
    /// </summary>
    const float BtnsContainerPosYIfNoRewardBtn = 188;

    public Text coinTxt;
    public Text scoreTxt;
    public Text recordTxt;
    public Image soundOnImg, soundOffImg;
    public Image cover;
    public GameObject container;
    public Image crownImg;
    public GameObject rewardBtnContainer;
    public Text rewardCoinTxt;
    public GameObject rewardBtn;
    /// <summary>
    /// Shown in place of the reward button between the tap and the reward event.
    /// </summary>
    public GameObject waitting;
    public RectTransform btnsContainer;
    /// <summary>
    /// Parent of the coin sprites animated after a reward; its child count sets how the 25 coins
    /// are split across arrivals.
    /// </summary>
    public Transform animCoins;
    public Transform animCoinTarget;
    public GameObject themeImage;
    public GameObject noAdsBtn;
    public GameObject waitPanel;

    void Awake() {
        // Bobs the theme image; SetLoops(-1) repeats the punch forever.
        themeImage.transform.DOPunchPosition(Vector3.up * 10, 1, 1, 2, true).SetLoops(-1);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape restarts only when neither the rate dialog nor the theme menu is open, so
            // Escape on those overlays does not also restart.
            if (!MenuCtrl.Instance.menuRate.gameObject.activeSelf && !MenuCtrl.Instance.menuTheme.gameObject.activeSelf) {
                BattleCtrl.Instance.OnClickRestart();
            }
        }
    }

    void OnEnable() {
        // Paired with OnDisable so a hidden screen does not react to rewards or purchases.
        EventCtrl.Instance.AddListener(EventDefine.VideoAdsRewarded, OnEvent_VideoRewarded);
        EventCtrl.Instance.AddListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.AddListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
        // Refreshed on every enable because remove-ads may have been bought since the screen was
        // last shown.
        noAdsBtn.SetActive(!Purchaser.Instance.IsBoughtRemoveAds());
    }

    void OnDisable() {
        EventCtrl.Instance.RemoveListener(EventDefine.VideoAdsRewarded, OnEvent_VideoRewarded);
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
    }

    void OnEvent_PurchaseStart(object sender, object data) {
        waitPanel.SetActive(true);
    }

    void OnEvent_PurchaseFinish(object sender, object data) {
        waitPanel.SetActive(false);

        // Only a successful remove-ads purchase changes this screen; other products and failures
        // just close the wait panel.
        Purchaser.PurchaseFinishEventData eData = (Purchaser.PurchaseFinishEventData)data;
        if (eData.success) {
            if (eData.productId.Equals(PurchaseProducts.ID_RemoveAds)) {
                noAdsBtn.SetActive(false);
                AdCtrl.Instance.HideBanner();
            }
        }
    }

    public void OnEvent_VideoRewarded(object sender, object data) {
        HideRewardBtnWithAnim();

        // The full reward is saved at once; the coin text catches up as each coin lands.
        int prevCoin = Setting.GetCoin();
        Setting.SetCoin(prevCoin + 25);
        
        animCoins.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        int i = 0;
        int count = animCoins.childCount;
        foreach (Transform tran in animCoins) {
            int temp = i + 1;
            // Running total shown when this coin lands. With 4 coins, 25/4 is 6, giving 6, 12 and
            // 18; the last coin is forced to the full 25 so integer division loses nothing.
            int newCoin = prevCoin + (25 / count) * temp;
            if (temp == count) {
                newCoin = prevCoin + 25;
            }

            // Each coin flies on its own; on arrival it is hidden and put back for the next reward.
            Vector3 start = tran.position;
            tran.gameObject.SetActive(true);
            // Coins start 0.1 s apart and each takes 0.5 s to reach the counter.
            sequence.Insert(i * 0.1f, tran.DOMove(animCoinTarget.position, 0.5f).OnComplete(() => {
                coinTxt.text = newCoin.ToString();
                AudioCtrl.Instance.PlayEffect(AudioCtrl.Instance.rewardCoin);
                tran.gameObject.SetActive(false);
                tran.position = start;
            }));
            i++;
        }
    }

    public override void ApplyCurThemeAdditionalWork() {
        crownImg.color = ThemeCtrl.Instance.CurTheme.crownColor;
        cover.color = ThemeCtrl.Instance.CurTheme.bgColor;
    }

    public void Show(int scoreVal, bool isDelayForAds) {
        UpdateCoin();

        gameObject.SetActive(true);
        container.SetActive(false);
        cover.gameObject.SetActive(true);

        // The sequence runs after Show returns, so the texts below are set while the cover is
        // still fading in.
        DOTween.Sequence()
            .Append(cover.DOFade(1, 0.5f))
            .AppendInterval(isDelayForAds ? 0.4f : 0)       // Wait a little to avoid lag when show ad
            .AppendCallback(() => {
                // Runs while the cover is fully opaque: on every tenth play count the rate dialog
                // opens unless rating is done or declined; otherwise an interstitial is shown if
                // loaded, or requested for next time.
                if (Setting.GetPlayCount() % 10 == 0 && !SocialUtil.IsRated() && !SocialUtil.IsNeverRate()) {
                    MenuCtrl.Instance.menuRate.Show();
                }
                else if (Setting.IsEnoughPlayToShowAds() && !Purchaser.Instance.IsBoughtRemoveAds()) {
                    if (AdCtrl.Instance.IsInterstitialLoaded()) {
                        AdCtrl.Instance.ShowInterstitial();
                    }
                    else {
                        AdCtrl.Instance.LoadInterstitial();
                    }
                }
                // Content is switched on behind the opaque cover so it appears as the cover fades
                // out.
                container.SetActive(true);
            })
            .Append(cover.DOFade(0, 0.5f))
            .AppendCallback(() => {
                cover.gameObject.SetActive(false);
            });

        coinTxt.text = Setting.GetCoin().ToString();
        scoreTxt.text = scoreVal.ToString();
        recordTxt.text = Setting.GetRecord().ToString();
        rewardCoinTxt.text = "+ " + 25;

        // The reward button is offered only when a rewarded video is ready now.
        if (AdCtrl.Instance.IsRewardedVideoAvaiable()) {
            ShowRewardBtn();
        }
        else {
            HideRewardBtn();
        }

        UpdateSoundDisplay();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnTouchBtnSound() {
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

    public void OnTouchBtnReward() {
        rewardBtn.SetActive(false);
        // The coins arrive later through OnEvent_VideoRewarded when the ad reports a reward.
        waitting.SetActive(true);

        AdCtrl.Instance.ShowRewardVideo(false);
    }

    void ShowRewardBtn() {
        rewardBtnContainer.SetActive(true);     
        rewardBtn.SetActive(true);
        waitting.SetActive(false);
        // Restores the button block to its place below the reward row.
        btnsContainer.anchoredPosition = new Vector2(0, 0);
    }

    void HideRewardBtn() {
        rewardBtnContainer.SetActive(false);            
        btnsContainer.anchoredPosition = new Vector2(0, BtnsContainerPosYIfNoRewardBtn);
    }

    void HideRewardBtnWithAnim() {
        rewardBtnContainer.SetActive(false);
        // Used after a reward so the buttons slide up over 0.5 s instead of jumping as in
        // HideRewardBtn.
        btnsContainer.DOAnchorPosY(BtnsContainerPosYIfNoRewardBtn, 0.5f);
    }

    public void UpdateCoin() {
        coinTxt.text = Setting.GetCoin().ToString();
    }

    public void OnTouchBtnNoAds() {
        Purchaser.Instance.BuyProductID(PurchaseProducts.ID_RemoveAds);
    }
}
