/*
 * Drives the store window under each value of UnityPurchasing.s_Answer: Unpaid fails, Paid
 * succeeds and None never replies. OpenStore sets the answer after Game.Start, which resets it to
 * Unpaid, and then opens the store from the start window. Results are read from floating text, the
 * saved flags and whether banners still show.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    private static Window_Store OpenStore(StoreAnswer Answer, bool NoAds = false)
    {
        Game.Start(NoAds: NoAds);
        UnityPurchasing.s_Answer = Answer;
        UnityPlayer.Find<Window_Start>().Btn_Purchase();
        return UnityPlayer.Find<Window_Store>();
    }

    [Fact]
    public void StoreOpensFromStartAndSettingsWithPrices()
    {
        OpenStore(StoreAnswer.Unpaid);
        string screen = Game.Wait();
        Assert.Contains("m_ShopTitle \"Store\"", screen);
        Assert.Contains("m_GetAllAnswerPrice \"$0.99\"", screen);
        Assert.Contains("m_RemoveAdPrice \"$0.99\"", screen);
        UnityPlayer.Find<Window_Store>().Btn_CloseWindow();
        GameManager.Instance.StartMission(0);
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        UnityPlayer.Find<Window_Setting>().Btn_Store();
        Assert.Contains("m_RemoveAd \"Remove Ads\"", Game.Wait());
    }

    [Fact]
    public void UnpaidPurchaseFailsAndSavesNothing()
    {
        OpenStore(StoreAnswer.Unpaid).Btn_GetAllAnswers();
        string screen = Game.Wait();
        Assert.Contains("m_FloatingText \"Purchase failed\"", screen);
        Assert.DoesNotContain("m_LoadingBg", screen);
        Assert.False(GameDataManager.GetAllAnswer);
        UnityPlayer.Find<Window_Store>().Btn_RemoveAds();
        Assert.False(GameDataManager.RemoveAd);
        // A failed remove-ads purchase leaves the bottom banner in place.
        Assert.Contains("[banner Bottom]", Game.Wait());
    }

    [Fact]
    public void PaidPurchasesSaveAndRemoveTheBanners()
    {
        Window_Store store = OpenStore(StoreAnswer.Paid);
        store.Btn_GetAllAnswers();
        Assert.True(GameDataManager.GetAllAnswer);
        Assert.Contains("m_FloatingText \"Purchase successful\"", Game.Wait());
        store.Btn_RemoveAds();
        Assert.True(GameDataManager.RemoveAd);
        // A paid ad removal hides every banner at once.
        Assert.DoesNotContain("[banner", Game.Wait());
    }

    [Fact]
    public void BannerLoadedAfterPaidRemovalStaysHidden()
    {
        // NoAds keeps any banner from loading at start; fill is turned back on after the purchase
        // to check that a banner loading later stays hidden.
        OpenStore(StoreAnswer.Paid, NoAds: true).Btn_RemoveAds();
        GoogleMobileAds.Api.MobileAds.s_NoFill = false;
        Assert.DoesNotContain("[banner", Game.Wait(3));
    }

    [Fact]
    public void NoAnswerInTenSecondsShowsConnectionFailed()
    {
        OpenStore(StoreAnswer.None).Btn_GetAllAnswers();
        // The loading cover is still up at 9.5 s; by 10.5 s the ten-second timeout has replaced it
        // with a connection-failed notice without the No button.
        Assert.Contains("m_LoadingBg", Game.Wait(9.5f));
        string screen = Game.Wait(1);
        Assert.Contains("m_Title \"Connection Failed\"", screen);
        Assert.DoesNotContain("m_NoGo", screen);
        Assert.DoesNotContain("m_LoadingBg", screen);
    }

    [Fact]
    public void RestoreFromTheUnpaidStoreFails()
    {
        OpenStore(StoreAnswer.Unpaid).Btn_Restore();
        Assert.Contains("m_FloatingText \"Restore failed\"", Game.Wait());
    }

    [Fact]
    public void NoPauseWhilePurchasingAndThreeSecondsAfter()
    {
        OpenStore(StoreAnswer.Unpaid).Btn_RemoveAds();
        // At 2.5 s after the failed purchase, pauses are still ignored; by 3.5 s they open the
        // pause window again.
        Game.Wait(2.5f);
        GameManager.Instance.OnApplicationPause(true);
        Assert.Null(UnityPlayer.Find<Window_Pause>());
        Game.Wait(1);
        GameManager.Instance.OnApplicationPause(true);
        Assert.NotNull(UnityPlayer.Find<Window_Pause>());
    }
}
