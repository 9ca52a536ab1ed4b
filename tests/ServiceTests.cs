/*
 * Boots the game and drives the ad controller, the Play Games manager, the event hub and the audio
 * controller through their singleton instances. Each check reads lines printed to Host.Output,
 * counted with Printed, or reads state flags. Play("wait N") advances game time so that delayed
 * work can run.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Returns the latest output line that starts with "Ad: banner", so each check sees the current
    /// banner state and not an earlier one; FindLast gives null when there is no such line.
    /// </summary>
    static string LastBanner() => Host.Output.FindLast(l => l.StartsWith("Ad: banner"));

    [Fact]
    public void J11_BannerInterstitialAndRewardedVideo()
    {
        Boot();
        var ads = AdCtrl.Instance;
        ads.HideBanner();
        Assert.StartsWith("Ad: banner hidden", LastBanner());
        Assert.False(ads.bannerShowing);
        ads.ShowBanner();
        Assert.StartsWith("Ad: banner shown", LastBanner());
        Assert.True(ads.bannerShowing);

        // A value above one million here means no interstitial has been shown yet.
        Assert.True(ads.GetTimeFromLastShowInterstitial() > 1e6);
        BattleCtrl.Instance.gameState = GameSate.WaittingInput;
        ads.ShowInterstitialDelay(0.5f);
        // With a 0.5 s delay, nothing is shown after 0.4 s and exactly one ad is shown after 0.6 s
        // in total.
        Play("wait 0.4");
        Assert.Equal(0, Printed("Ad: interstitial shown"));
        Play("wait 0.2");
        Assert.Equal(1, Printed("Ad: interstitial shown"));
        Assert.True(ads.IsInterstitialLoaded());
        Assert.InRange(ads.GetTimeFromLastShowInterstitial(), 0, 60);
        Assert.Equal(GameSate.WaittingInput, BattleCtrl.Instance.gameState);

        int rewarded = 0;
        EventCtrl.Instance.AddListener(EventDefine.VideoAdsRewarded, (s, d) => rewarded++);
        // When StandInReady is false, a rewarded video is only available after LoadRewarded, and
        // showing it makes it unavailable again.
        Advertisement.StandInReady = false;
        Assert.False(ads.IsRewardedVideoAvaiable());
        ads.LoadRewarded();
        Assert.True(ads.IsRewardedVideoAvaiable());
        ads.ShowRewardVideo(false);
        Assert.Equal(1, rewarded);
        Assert.Equal(1, Printed("Ad: rewarded video shown"));
        Assert.False(ads.IsRewardedVideoAvaiable());

        // When StandInReady is true, a video shows without loading first and the reward event
        // fires a second time.
        Advertisement.StandInReady = true;
        ads.ShowRewardVideo(false);
        Assert.Equal(2, rewarded);
        // A skipped video does not raise VideoAdsRewarded, so the count stays at 2.
        Advertisement.StandInResult = ShowResult.Skipped;
        ads.ShowRewardVideo(false);
        Assert.Equal(2, rewarded);
    }

    [Fact]
    public void J12_PlayGamesScoresAchievementsAndBoards()
    {
        Boot();
        var games = GooglePlayServiceManager.Instance;
        bool reported = false, unlocked = false;
        games.ReportScore("board", 50, () => reported = true);
        // The later, lower score of 20 does not replace 50; the leaderboard still prints board=50
        // once.
        games.ReportScore("board", 20);
        games.UnlockAchievement("first", () => unlocked = true);
        Assert.True(reported && unlocked);
        games.ShowLeaderBoard();
        games.ShowAchievement();
        Assert.Equal(1, Printed("Play Games: leaderboard board=50"));
        Assert.Equal(1, Printed("Play Games: achievements first=100"));
    }

    [Fact]
    public void LeaderboardAndAchievementsSignInFirstWhenNotSignedIn()
    {
        // Boot gets a setup action that makes sign-in fail.
        Boot(() => PlayGamesPlatform.StandInSignInSucceeds = false);
        GooglePlayServiceManager.Instance.ShowLeaderBoard();
        GooglePlayServiceManager.Instance.ShowAchievement();
        // Three failed sign-in lines are expected, but only one "Error: Sign in fail" line, and no
        // leaderboard is shown.
        Assert.Equal(3, Printed("Play Games: sign-in failed"));
        Assert.Equal(0, Printed("Play Games: leaderboard"));
        Assert.Equal(1, Printed("Error: Sign in fail"));

        PlayGamesPlatform.StandInSignInSucceeds = true;
        BattleCtrl.Instance.score = 70;
        // The game ends with a score of 70, then the pause menu's Leaderboard button signs in once
        // and shows that score under GPGSIds.leaderboard_high_score.
        Play("call Battle BattleCtrl.GameOver", "tap Canvas/MenuBattle/Pause", "tap Canvas/MenuPause/Leaderboard");
        Assert.Equal(1, Printed("Play Games: sign-in succeeded"));
        Assert.Equal(1, Printed("Play Games: leaderboard " + GPGSIds.leaderboard_high_score + "=70"));
    }

    [Fact]
    public void J21_EventHubAndSoundEffects()
    {
        Boot();
        var got = new List<object>();
        UnityAction<object, object> listener = (s, d) => got.Add(d);
        EventCtrl.Instance.AddListener("Test", listener);
        // Only the 5 arrives, because the listener is removed before the 6 is sent. Triggering
        // "Unknown", which has no listeners, must not throw.
        EventCtrl.Instance.TriggerEvent("Test", null, 5);
        EventCtrl.Instance.RemoveListener("Test", listener);
        EventCtrl.Instance.TriggerEvent("Test", null, 6);
        EventCtrl.Instance.TriggerEvent("Unknown");
        Assert.Equal(new object[] { 5 }, got);

        var audio = AudioCtrl.Instance;
        audio.PlayEffect(audio.coin);
        // The second argument delays the merge sound, so it is printed only after 0.6 s have
        // passed.
        audio.PlayEffect(audio.merge, 0.5f);
        Assert.Equal(1, Printed("Sound: coin"));
        Assert.Equal(0, Printed("Sound: merge"));
        Play("wait 0.6");
        Assert.Equal(1, Printed("Sound: merge"));
        // With effects disabled, a later coin sound is not printed and the count stays at 1.
        audio.SetEnableEffect(false);
        audio.PlayEffect(audio.coin);
        Assert.Equal(1, Printed("Sound: coin"));
    }
}
