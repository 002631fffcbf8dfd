/*
 * Covers the ways to reveal a level's tip picture. Bought answers open it directly; otherwise a
 * confirm window offers a reward video or, on later levels, a one-time rating. Play starts a level
 * and returns logs captured after the start, and OpenSetting and OpenResult reach the two Get Tip
 * buttons. Banners and the bag bar's height are also checked, since the bar sits higher when a
 * bottom banner is expected.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class TipTests
{
    private static List<string> Play(int LevelIndex, bool NoAds = false)
    {
        Game.Start(NoAds: NoAds);
        GameManager.Instance.StartMission(LevelIndex);
        List<string> logs = Game.Logs();
        return logs;
    }

    private static Window_Setting OpenSetting()
    {
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        return UnityPlayer.Find<Window_Setting>();
    }

    private static Window_Result OpenResult()
    {
        UnityPlayer.Find<Level>().Btn_Failed();
        Game.Wait();
        return UnityPlayer.Find<Window_Result>();
    }

    [Fact]
    public void BoughtTipOpensFromSettingsAndResult()
    {
        Play(2);
        // The flag can be set after the level started; the picture matches the level index (Tip2).
        GameDataManager.GetAllAnswer = true;
        OpenSetting().Btn_GetTip();
        string screen = Game.Wait();
        Assert.Contains("m_TipPic <Tip2>", screen);
        Assert.DoesNotContain("Window_Setting", screen);
        // The tip window freezes time and closing it restores it.
        Assert.Equal(0, Time.timeScale);
        UnityPlayer.Find<Window_Tip>().Btn_CloseWindow();
        Assert.Equal(1, Time.timeScale);
        OpenResult().Btn_GetTip();
        screen = Game.Wait();
        Assert.Contains("m_TipPic <Tip2>", screen);
        // The result's centre banner is hidden while the tip shows and comes back when the tip
        // closes.
        Assert.DoesNotContain("[banner", screen);
        UnityPlayer.Find<Window_Tip>().Btn_CloseWindow();
        Assert.Contains("[banner Center]", Game.Wait());
    }

    [Fact]
    public void RewardVideoOpensTheTipThenReloadsAndPauses()
    {
        List<string> logs = Play(0);
        OpenSetting().Btn_GetTip();
        Assert.Contains("m_Content \"Watch a video to see the answer?\"", Game.Wait());
        UnityPlayer.Find<Window_CW>().Btn_Yes();
        string screen = Game.Wait();
        Assert.Contains("AdMob reward video played", logs);
        Assert.Contains("m_TipPic <Tip0>", screen);
        // After the video the pause window is open too, and another video is already loaded.
        Assert.Contains("Window_Pause", screen);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void UnityAdsPlaysWhenAdMobHasNoVideo()
    {
        // NoAds leaves AdMob with no video, so the Unity Ads placement plays instead.
        List<string> logs = Play(0, true);
        OpenSetting().Btn_GetTip();
        UnityPlayer.Find<Window_CW>().Btn_Yes();
        Assert.Contains("m_TipPic <Tip0>", Game.Wait());
        Assert.Contains("Unity Ads video played: " + AppConst.UnityRewardPlaceId, logs);
    }

    [Fact]
    public void SayingNoOnTheResultBringsTheMidBannerBack()
    {
        Play(0);
        OpenResult().Btn_GetTip();
        Assert.DoesNotContain("[banner", Game.Wait());
        UnityPlayer.Find<Window_CW>().Btn_CloseWindow();
        string screen = Game.Wait();
        Assert.DoesNotContain("Window_CW", screen);
        Assert.DoesNotContain("Window_Tip", screen);
        Assert.Contains("[banner Center]", screen);
    }

    [Fact]
    public void RatingGivesTheTipOnceAfterTheThirdLevel()
    {
        // At index 3 a rating is offered; once rated, IsAppraise is saved and the next tip asks
        // for a video again.
        List<string> logs = Play(3);
        OpenSetting().Btn_GetTip();
        Assert.Contains("m_Content \"Rate the game to see the answer?\"", Game.Wait());
        UnityPlayer.Find<Window_CW>().Btn_Yes();
        Assert.Contains("m_TipPic <Tip3>", Game.Wait());
        Assert.True(GameDataManager.IsAppraise);
        Assert.Contains("OpenURL " + AppConst.LikeUrl, logs);
        UnityPlayer.Find<Window_Tip>().Btn_CloseWindow();
        OpenResult().Btn_GetTip();
        Assert.Contains("m_Content \"Watch a video to see the answer?\"", Game.Wait());
    }

    [Fact]
    public void BannersMoveTheBarAndRetryAfterThreeThenSixSeconds()
    {
        Play(0);
        Window_Bag bag = UnityPlayer.Find<Window_Bag>();
        Assert.Equal(150f, bag.m_Bar.anchoredPosition.y);
        MobileAds.s_NoFill = true;
        // With no fill the first load fails, and retries follow 3 s and then 6 s later. So after
        // fill returns at 3.2 s, the banner is still missing at 8.8 s and appears by 9.4 s.
        AdManager.Instance.LoadBannerDown();
        Assert.DoesNotContain("[banner", Game.Wait(3.2f));
        MobileAds.s_NoFill = false;
        Assert.DoesNotContain("[banner", Game.Wait(5.6f));
        Assert.Contains("[banner Bottom]", Game.Wait(0.6f));
    }

    [Fact]
    public void RemovedAdsLoadNoBanner()
    {
        Game.Start();
        GameDataManager.RemoveAd = true;
        Game.Start(Save: Application.persistentDataPath);
        GameManager.Instance.StartMission(0);
        // With RemoveAd saved, the bag bar sits at y 0 instead of 150, and the result window shows
        // no banner.
        Assert.Equal(0f, UnityPlayer.Find<Window_Bag>().m_Bar.anchoredPosition.y);
        OpenResult();
        Assert.DoesNotContain("[banner", UnityPlayer.Screen());
    }
}
