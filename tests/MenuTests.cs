using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// MenuBattle must stay first: J3 skips it when checking the Bg and Title colours of the other
    /// menus.
    /// </summary>
    static readonly string[] Menus = { "MenuBattle", "MenuCongrats", "MenuContinue", "MenuGameOver", "MenuPause", "MenuRate", "MenuTheme" };

    [Fact]
    public void J1_BootLoadsBattleKeepsServicesSignsInAndLoadsAds()
    {
        Boot();
        // After booting, the Boot scene's root is gone, while the Services objects are still
        // present.
        Assert.Null(Host.Roots.FirstOrDefault(r => r.name == "Boot"));
        Assert.True(Active("Canvas/MenuBattle"));
        Assert.True(Active("Services") && Active("GooglePlayServiceManager"));
        Assert.Equal(1, Printed("Play Games: sign-in succeeded"));
        Assert.Equal(1, Printed("Ad: banner shown"));
        Assert.True(AdCtrl.Instance.IsInterstitialLoaded());
    }

    [Fact]
    public void J2_HomePlayLoadsBattle()
    {
        Boot();
        // The scene load happens at the end of a frame, so the wait gives it time to finish before
        // Battle is checked.
        Play("scene Home", "tap Canvas/Play", "wait 0.1");
        Assert.True(Active("Canvas/MenuBattle"));
        Assert.Null(Host.Roots.FirstOrDefault(r => r.name == "Home"));
        Assert.True(Active("Services"));
    }

    [Fact]
    public void J3_BattleStartsWithOnlyTheBattleMenuInTheSavedTheme()
    {
        // Saved before Boot so that the game starts in theme 3; each test's prefs file begins
        // empty, so theme 0 is the default otherwise.
        Setting.SetThemeId(3);
        Boot();
        Assert.Equal(new[] { "MenuBattle" }, Menus.Where(m => Active("Canvas/" + m)));
        var theme = ThemeCtrl.Instance.themes[3];
        Assert.Equal(theme.bgColor, Get<Camera>("Main Camera").backgroundColor);
        Assert.Equal(theme.maskColor, Get<SpriteRenderer>("Mask2").color);
        Assert.Equal(theme.borderColor, Get<SpriteRenderer>("Border1").color);
        Assert.Equal(theme.crownColor, Get<Image>("Canvas/MenuBattle/Crown").color);
        Assert.Equal(theme.continueColor, Get<Image>("Canvas/MenuContinue/Timer/Fill").color);
        foreach (var menu in Menus.Skip(1))
        {
            Assert.Equal(theme.bgColor, Get<Image>("Canvas/" + menu + "/Bg").color);
            Assert.Equal(theme.numberColor, Get<Text>("Canvas/" + menu + "/Title").color);
        }
    }

    [Fact]
    public void J4_PauseMenuButtons()
    {
        Boot();
        // Tapping Sound turns sound effects off; the button-sound count taken right after is
        // compared at the end to prove that no later tap plays a sound.
        Play("tap Canvas/MenuBattle/Pause", "tap Canvas/MenuPause/Sound");
        Assert.False(AudioCtrl.Instance.IsEnableEffect());
        int sounds = Printed("Sound: button");
        Assert.False(Get<Image>("Canvas/MenuPause/Sound/SoundOn").enabled);
        Assert.True(Get<Image>("Canvas/MenuPause/Sound/SoundOff").enabled);
        Play("tap Canvas/MenuPause/Rate");
        // Rate opens the store page built from Application.identifier and marks the game as rated.
        Assert.Equal(1, Printed("OpenURL: https://play.google.com/store/apps/details?id=" + Application.identifier));
        Assert.True(SocialUtil.IsRated());
        Play("tap Canvas/MenuPause/NoAds");
        // With StandInPays left unset, the store declines, so the NoAds button stays visible.
        Assert.Equal(1, Printed("Store: " + PurchaseProducts.ID_RemoveAds + " declined"));
        Assert.True(Active("Canvas/MenuPause/NoAds"));
        Play("tap Canvas/MenuPause/Leaderboard");
        Assert.Equal(1, Printed("Play Games: leaderboard"));
        Play("tap Canvas/MenuPause/Theme");
        Assert.True(Active("Canvas/MenuTheme"));
        Assert.False(Active("Canvas/MenuPause"));
        Play("tap Canvas/MenuTheme/Close", "tap Canvas/MenuPause/Close");
        Assert.False(Active("Canvas/MenuPause"));
        Assert.Equal(sounds, Printed("Sound: button"));
    }

    [Fact]
    public void J5_ThemeShopCellsBuyChooseAndClose()
    {
        // With 150 coins and 3 earlier plays saved, the shop can afford exactly one theme at 100
        // coins.
        Setting.SetCoin(150);
        for (int i = 0; i < 3; i++)
        {
            Setting.IncreasePlayCount();
        }
        Boot();
        Play("tap Canvas/MenuBattle/Pause", "tap Canvas/MenuPause/Theme");
        var cells = Player.Find("Canvas/MenuTheme/Frame").transform.Cast<Transform>().Select(t => t.GetComponent<MenuItemThemeCtrl>()).ToList();
        // 12 cells: cell 0 is the selected starting theme, cells 1 to 7 cost 100 coins each, and
        // cells 8 to 11 show coming soon with no image.
        Assert.Equal(12, cells.Count);
        Assert.Equal("theme0", cells[0].innerImg.sprite.name);
        Assert.Equal("borderSelected", cells[0].borderImg.sprite.name);
        Assert.All(cells.Skip(1).Take(7), c => Assert.Equal("100", c.coinTxt.text));
        Assert.All(cells.Skip(8), c => Assert.True(c.commingSoon.activeSelf && !c.innerImg.enabled));

        // Buying through cell 3 takes 100 coins (150 to 50) and selects the new theme at once. The
        // test only requires a nonzero id, stored at position 3, and the selection border moves
        // from cell 0 to cell 3.
        Play("tap Canvas/MenuTheme/Frame/3");
        int bought = Setting.GetThemeId();
        Assert.NotEqual(0, bought);
        Assert.Equal(50, Setting.GetCoin());
        Assert.Equal("50", TextAt("Canvas/MenuTheme/Coins"));
        Assert.Equal(3, Setting.GetThemePos(bought));
        Assert.Equal("theme" + bought, cells[3].innerImg.sprite.name);
        Assert.Equal("borderSelected", cells[3].borderImg.sprite.name);
        Assert.Equal("border", cells[0].borderImg.sprite.name);
        Assert.Equal(ThemeCtrl.Instance.themes[bought].bgColor, Get<Camera>("Main Camera").backgroundColor);

        // Choosing a theme already owned costs nothing.
        Play("tap Canvas/MenuTheme/Frame/0");
        Assert.Equal(0, Setting.GetThemeId());
        Assert.Equal(50, Setting.GetCoin());

        int banners = Printed("Ad: banner shown");
        // Closing the shop shows the banner once more and returns to the pause menu.
        Play("tap Canvas/MenuTheme/Close");
        Assert.Equal(banners + 1, Printed("Ad: banner shown"));
        Assert.True(Active("Canvas/MenuPause"));
    }

    [Fact]
    public void ThemeShopWithTooFewCoinsBuysNothing()
    {
        // 99 coins is one short of the 100-coin price: nothing changes, cell 1 stays a
        // placeholder, and of themes 0 to 7 only the starting one counts as bought.
        Setting.SetCoin(99);
        Boot();
        Play("tap Canvas/MenuBattle/Pause", "tap Canvas/MenuPause/Theme", "tap Canvas/MenuTheme/Frame/1");
        Assert.Equal(0, Setting.GetThemeId());
        Assert.Equal(99, Setting.GetCoin());
        Assert.Equal(ThemeId.Placeholder, Get<MenuItemThemeCtrl>("Canvas/MenuTheme/Frame/1").GetData().id);
        Assert.Equal(1, Enumerable.Range(0, 8).Count(Setting.IsBoughtThemeId));
    }

    [Fact]
    public void J6_CoinPackagesAndRemoveAdsOnlyWhenPaid()
    {
        Boot();
        var events = new List<string>();
        // The listeners record each purchase's start product id and its finish success flag, in
        // order.
        EventCtrl.Instance.AddListener(EventDefine.PurchaseStart, (s, d) => events.Add("start " + d));
        EventCtrl.Instance.AddListener(EventDefine.PurchaseFinish, (s, d) => events.Add("finish " + ((Purchaser.PurchaseFinishEventData)d).success));
        Play("tap Canvas/MenuBattle/Pause", "tap Canvas/MenuPause/Theme", "tap Canvas/MenuTheme/Package1");
        // A declined purchase still sends PurchaseFinish, with success set to false, and grants no
        // coins.
        Assert.Equal(new[] { "start " + PurchaseProducts.ID_PackageCoin1, "finish False" }, events);
        Assert.Equal(0, Setting.GetCoin());

        UnityPurchasing.StandInPays = true;
        Play("tap Canvas/MenuTheme/Package1", "tap Canvas/MenuTheme/Package2", "tap Canvas/MenuTheme/Package3");
        // With StandInPays on, the three packages together add 1400 coins, and the shop's coin
        // label follows.
        Assert.Equal(1400, Setting.GetCoin());
        Assert.Equal("1400", TextAt("Canvas/MenuTheme/Coins"));

        Play("tap Canvas/MenuTheme/Close", "tap Canvas/MenuPause/NoAds");
        Assert.True(Purchaser.Instance.IsBoughtRemoveAds());
        Assert.False(Active("Canvas/MenuPause/NoAds"));
        // Buying RemoveAds hides the banner at once; the last banner line printed is the hidden
        // one, trailing space included.
        Assert.Equal("Ad: banner hidden ", Host.Output.Last(l => l.StartsWith("Ad: banner")));
        Assert.False(AdCtrl.Instance.bannerShowing);
    }

    [Fact]
    public void RemoveAdsSkipsBannerAndInterstitialNowAndAfterRestart()
    {
        Boot();
        UnityPurchasing.StandInPays = true;
        Purchaser.Instance.BuyProductID(PurchaseProducts.ID_RemoveAds);
        AdCtrl.Instance.ShowBanner();
        AdCtrl.Instance.ShowInterstitial();
        // The one banner line comes from the boot, before the purchase; after RemoveAds, neither
        // the banner nor the interstitial is shown.
        Assert.Equal(1, Printed("Ad: banner shown"));
        Assert.Equal(0, Printed("Ad: interstitial shown"));

        // Restarting on the same saved data keeps RemoveAds in effect: no banner line at all, and
        // no interstitial loaded.
        Boot();
        Assert.Equal(0, Printed("Ad: banner"));
        Assert.False(AdCtrl.Instance.IsInterstitialLoaded());
    }

    [Fact]
    public void J7_ContinueOfferCountdownWatchAdNoAdAndClose()
    {
        Boot();
        // The countdown runs out within 12 s, which ends the game and opens MenuGameOver.
        Play("call Canvas/MenuContinue MenuContinueCtrl.Show", "wait 12");
        Assert.False(Active("Canvas/MenuContinue"));
        Assert.Equal(GameSate.GameOver, BattleCtrl.Instance.gameState);
        Assert.True(Active("Canvas/MenuGameOver"));

        Advertisement.StandInReady = false;
        // With no ad ready, WatchAd shows the NoAds notice instead of playing.
        Play("call Canvas/MenuContinue MenuContinueCtrl.Show", "wait 1.2", "tap Canvas/MenuContinue/WatchAd");
        Assert.True(Active("Canvas/MenuContinue/NoAds"));

        Advertisement.StandInReady = true;
        // With an ad ready, watching it closes the offer and sends the battle back to
        // WaittingInput.
        Play("tap Canvas/MenuContinue/WatchAd");
        Assert.False(Active("Canvas/MenuContinue"));
        Assert.Equal(GameSate.WaittingInput, BattleCtrl.Instance.gameState);

        Advertisement.StandInReady = false;
        BattleCtrl.Instance.gameState = GameSate.GameOver;
        Play("call Canvas/MenuContinue MenuContinueCtrl.Show", "wait 1.2", "tap Canvas/MenuContinue/WatchAd");
        // The battle still returns to WaittingInput, and the rewarded-video count stays at the one
        // from the earlier tap, so no second video was shown.
        Assert.Equal(1, Printed("Ad: rewarded video shown"));
        Assert.Equal(GameSate.WaittingInput, BattleCtrl.Instance.gameState);

        // Close turns down the offer and ends the game.
        Play("call Canvas/MenuContinue MenuContinueCtrl.Show", "wait 2", "tap Canvas/MenuContinue/Close");
        Assert.False(Active("Canvas/MenuContinue"));
        Assert.Equal(GameSate.GameOver, BattleCtrl.Instance.gameState);
    }

    [Fact]
    public void ContinueCountdownStandsStillWhileAnAdPlays()
    {
        Boot();
        Advertisement.StandInResult = ShowResult.Skipped;
        // A skipped ad leaves the offer in its Waiting state: 15 s later the timer fill has not
        // moved and the game is still not over.
        Play("call Canvas/MenuContinue MenuContinueCtrl.Show", "wait 3", "tap Canvas/MenuContinue/WatchAd");
        float fill = Get<Image>("Canvas/MenuContinue/Timer/Fill").fillAmount;
        Play("wait 15");
        Assert.True(Active("Canvas/MenuContinue/Waiting"));
        Assert.Equal(fill, Get<Image>("Canvas/MenuContinue/Timer/Fill").fillAmount);
        Assert.NotEqual(GameSate.GameOver, BattleCtrl.Instance.gameState);
    }

    [Fact]
    public void J8_GameOverShowsScoresRewardsCoinsAndEscapeRestarts()
    {
        Setting.SetCoin(10);
        Boot();
        // The score is set directly, then GameOver runs; after 1.1 s the menu shows score 120, a
        // new record of 120, 10 coins and a reward of 25.
        BattleCtrl.Instance.score = 120;
        Play("call Battle BattleCtrl.GameOver", "wait 1.1");
        Assert.Equal("120", TextAt("Canvas/MenuGameOver/Container/Score"));
        Assert.Equal("120", TextAt("Canvas/MenuGameOver/Container/Record"));
        Assert.Equal("10", TextAt("Canvas/MenuGameOver/Container/Coins"));
        Assert.Equal("+ 25", TextAt("Canvas/MenuGameOver/Container/RewardContainer/Reward/RewardCoins"));
        Assert.Equal(120, Setting.GetRecord());
        // GameOver counts the play, taking the saved count from 0 to 1.
        Assert.Equal(1, Setting.GetPlayCount());
        Assert.False(Active("Canvas/MenuGameOver/Cover"));

        Play("tap Canvas/MenuGameOver/Container/RewardContainer/Reward", "wait 1");
        // Taking the reward adds 25 (10 to 35), hides the reward row and moves the buttons to y
        // 188, checked to 2 decimal places.
        Assert.Equal(35, Setting.GetCoin());
        Assert.Equal("35", TextAt("Canvas/MenuGameOver/Container/Coins"));
        Assert.False(Active("Canvas/MenuGameOver/Container/RewardContainer"));
        Assert.Equal(188, Get<RectTransform>("Canvas/MenuGameOver/Container/Buttons").anchoredPosition.y, 2);

        Play("tap Canvas/MenuGameOver/Container/Buttons/Sound");
        Assert.False(AudioCtrl.Instance.IsEnableEffect());
        Play("tap Canvas/MenuGameOver/Container/Buttons/Theme");
        Assert.True(Active("Canvas/MenuTheme"));
        Play("tap Canvas/MenuTheme/Close");

        var battle = BattleCtrl.Instance;
        Play("call Battle BattleCtrl.GameOver", "wait 1.1");
        // A second game over offers the reward again, showing the Reward button rather than the
        // Waiting one.
        Assert.True(Active("Canvas/MenuGameOver/Container/RewardContainer/Reward"));
        Assert.False(Active("Canvas/MenuGameOver/Container/RewardContainer/Waiting"));
        Play("key escape", "wait 0.1");
        // Escape on the game-over menu restarts, which leaves a new BattleCtrl instance.
        Assert.NotSame(battle, BattleCtrl.Instance);
        Assert.False(Active("Canvas/MenuGameOver"));
    }

    [Theory]
    [InlineData(9, false, "MenuRate")]
    [InlineData(9, true, "interstitial")]
    [InlineData(2, false, "interstitial")]
    [InlineData(0, false, "nothing")]
    public void GameOverOffersRateOnEveryTenthPlayElseInterstitialWhenEnoughPlays(int plays, bool rated, string expected)
    {
        for (int i = 0; i < plays; i++)
        {
            Setting.IncreasePlayCount();
        }
        Boot();
        if (rated)
        {
            SocialUtil.Rate();
        }
        Play("call Battle BattleCtrl.GameOver", "wait 1.5");
        Assert.Equal(expected == "MenuRate", Active("Canvas/MenuRate"));
        Assert.Equal(expected == "interstitial" ? 1 : 0, Printed("Ad: interstitial shown"));
        var battle = BattleCtrl.Instance;
        Play("key escape", "wait 0.1");
        // While MenuRate is open, Escape does not restart the battle; in every other case it does.
        Assert.Equal(expected != "MenuRate", battle != BattleCtrl.Instance);
    }

    [Fact]
    public void J9_RatePromptRateOpensTheStore()
    {
        Boot();
        // Rate closes the prompt, marks the game as rated and opens one URL.
        Play("call Canvas/MenuRate MenuRateCtrl.Show", "tap Canvas/MenuRate/Rate");
        Assert.False(Active("Canvas/MenuRate"));
        Assert.True(SocialUtil.IsRated());
        Assert.Equal(1, Printed("OpenURL: "));
    }

    [Fact]
    public void RatePromptNeverButtonEveryThirdShowingAndLaterOrNeverMayShowAnInterstitial()
    {
        for (int i = 0; i < 3; i++)
        {
            Setting.IncreasePlayCount();
        }
        Boot();
        var shown = new List<bool>();
        for (int i = 0; i < 3; i++)
        {
            Play("call Canvas/MenuRate MenuRateCtrl.Show");
            shown.Add(Active("Canvas/MenuRate/Never"));
            Play(i < 2 ? "tap Canvas/MenuRate/Later" : "tap Canvas/MenuRate/Never");
        }
        // The Never button appears only on the third showing; each Later or Never tap shows an
        // interstitial, 3 in all with the 3 saved plays.
        Assert.Equal(new[] { false, false, true }, shown);
        Assert.True(SocialUtil.IsNeverRate());
        Assert.False(Active("Canvas/MenuRate"));
        Assert.Equal(3, Printed("Ad: interstitial shown"));
    }

    [Fact]
    public void J10_CongratsPopupFadesInAndReturnsTheBattleToWaitingStart()
    {
        Boot();
        BattleCtrl.Instance.gameState = GameSate.WaittingInput;
        // Shows 2048 with the second argument false, which keeps SpeedUp hidden; the alpha of 0.5
        // to 0.6 right after showing means the popup is still fading in, and it is fully opaque a
        // second later.
        Play("call Canvas/MenuCongrats MenuCongratsCtrl.Show 2048 false");
        Assert.Equal("Congratulations!\nYou have achieved 2048.", TextAt("Canvas/MenuCongrats/Popup/Congrats"));
        Assert.False(Active("Canvas/MenuCongrats/Popup/SpeedUp"));
        Assert.InRange(Get<CanvasGroup>("Canvas/MenuCongrats").alpha, 0.5f, 0.6f);
        Play("wait 1");
        Assert.Equal(1, Get<CanvasGroup>("Canvas/MenuCongrats").alpha);
        Play("tap Canvas/MenuCongrats/Popup/OK");
        Assert.False(Active("Canvas/MenuCongrats"));
        Assert.Equal(GameSate.WaittingStart, BattleCtrl.Instance.gameState);

        BattleCtrl.Instance.gameState = GameSate.WaittingInput;
        // An interstitial shown while the popup is open closes it and returns the battle to
        // WaittingStart, as OK does.
        Play("call Canvas/MenuCongrats MenuCongratsCtrl.Show 4096 false", "call Services AdCtrl.ShowInterstitial");
        Assert.False(Active("Canvas/MenuCongrats"));
        Assert.Equal(GameSate.WaittingStart, BattleCtrl.Instance.gameState);
    }
}
