/*
 * Plays through levels. Play starts a fresh game, sets saved progress to the level index, starts
 * that mission and waits a second. The tests press window buttons directly and read the results
 * from several places: screen text, Time.timeScale, AudioListener.volume, the Setting save file
 * and captured logs. Level indices start at zero, so index 0 shows Level1 and index 4 is the last
 * level.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LevelTests
{
    private static string Play(int LevelIndex = 0)
    {
        Game.Start();
        // Progress matches the index, so success advances it from here: Btn_Success on index 0
        // leaves LevelNow at 1.
        GameDataManager.LevelNow = LevelIndex;
        GameManager.Instance.StartMission(LevelIndex);
        return Game.Wait();
    }

    [Fact]
    public void StartGameOpensTheLevelWithBagAndBar()
    {
        Game.Start();
        UnityPlayer.Find<Window_Start>().Btn_StartGame();
        string screen = Game.Wait();
        Assert.Equal(LevelName.Level1, LevelManager.Instance.m_LevelNow.m_LevelName);
        // UIRoot's children are listed two spaces deep in creation order; \r is stripped so the
        // match works with either line ending.
        Assert.Contains("UIRoot\n  Level1\n  Window_Bag\n  Window_Common\n", screen.Replace("\r", ""));
        Assert.DoesNotContain("Window_Start", screen);
    }

    [Fact]
    public void SettingsStopTimeSwitchSoundAndShakeRestartAndGoBack()
    {
        Play();
        List<string> logs = Game.Logs();
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        Window_Setting setting = UnityPlayer.Find<Window_Setting>();
        Assert.Equal(0, Time.timeScale);
        setting.Btn_Sound();
        Assert.Contains("m_Sound <m_SoundSprites1>", Game.Wait());
        Assert.Equal(0, AudioListener.volume);
        // Toggling sound writes the Setting file at once, so the "Sound" key is on disk without a
        // restart.
        Assert.Contains("\"Sound\"", File.ReadAllText(Application.persistentDataPath + "/Setting"));
        setting.Btn_Sound();
        Assert.Equal(1, AudioListener.volume);
        // Vibration shows up only as a log line: while shake is off none is logged, and turning it
        // back on logs one immediately.
        setting.Btn_Shake();
        Assert.False(GameDataManager.IsShakeOn);
        Assert.DoesNotContain("Handheld.Vibrate", logs);
        setting.Btn_Shake();
        Assert.Contains("Handheld.Vibrate", logs);
        Level level = LevelManager.Instance.m_LevelNow;
        setting.Btn_Restart();
        // The old Level is compared with == so that Unity's destroyed-object equality reports it
        // as null after the restart.
        Assert.True(level == null);
        Assert.Equal(LevelName.Level1, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.Equal(1, Time.timeScale);
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        // Closing settings without a restart must also return timeScale to 1.
        setting.Btn_CloseWindow();
        Assert.Equal(1, Time.timeScale);
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        setting.Btn_Back();
        // Back leaves the level: the start window is first under UIRoot again and no level is
        // current.
        Assert.StartsWith("UIRoot\n  Window_Start\n", Game.Wait().Replace("\r", ""));
        Assert.Null(LevelManager.Instance.m_LevelNow);
    }

    [Fact]
    public void SuccessAnimatesTheTitleUnlocksTheNextAndMovesOn()
    {
        Play();
        UnityPlayer.Find<Level>().Btn_Success();
        string screen = Game.Wait(0.1f);
        // At 0.1 s the centre banner and success effect already show, but the title has not yet
        // slid to y 0; two seconds later it has.
        Assert.Contains("[banner Center]", screen);
        Assert.Contains("effects ui_success", screen);
        Assert.DoesNotContain("\"Passed!\" y 0", screen);
        screen = Game.Wait(2);
        // m_ResultGos0 is the success layout; failure uses m_ResultGos1.
        Assert.Contains("m_ResultGos0", screen);
        Assert.Contains("\"Passed!\" y 0", screen);
        Assert.Contains("m_NextGo", screen);
        Assert.Equal(1, GameDataManager.LevelNow);
        UnityPlayer.Find<Window_Result>().Btn_Next();
        screen = Game.Wait();
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.DoesNotContain("Window_Result", screen);
        // Moving to the next level swaps the result's centre banner back to the bottom one.
        Assert.Contains("[banner Bottom]", screen);
        Assert.DoesNotContain("[banner Center]", screen);
    }

    [Fact]
    public void SuccessOnTheLastLevelHidesNext()
    {
        Play(4);
        UnityPlayer.Find<Level>().Btn_Success();
        // On the last level, success still raises LevelNow from 4 to 5 but offers no Next.
        Assert.DoesNotContain("m_NextGo", Game.Wait());
        Assert.Equal(5, GameDataManager.LevelNow);
    }

    [Fact]
    public void FailedShowsTheFailureTitleThenRestartsOrGoesBack()
    {
        Play(1);
        UnityPlayer.Find<Level>().Btn_Failed();
        string screen = Game.Wait(2);
        Assert.Contains("m_ResultGos1", screen);
        Assert.Contains("\"Failed...\" y 0", screen);
        Assert.Contains("effects ui_failed", screen);
        // Failing leaves progress at the played index 1.
        Assert.Equal(1, GameDataManager.LevelNow);
        Level level = LevelManager.Instance.m_LevelNow;
        UnityPlayer.Find<Window_Result>().Btn_Restart();
        Assert.True(level == null);
        // Restart rebuilds the same level (index 1 is Level2), not the first.
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        UnityPlayer.Find<Level>().Btn_Failed();
        Game.Wait();
        UnityPlayer.Find<Window_Result>().Btn_Back();
        Assert.StartsWith("UIRoot\n  Window_Start\n", Game.Wait().Replace("\r", ""));
    }

    [Fact]
    public void PauseStopsTimeButNotOverResultOrPurchase()
    {
        Play();
        // Calling OnApplicationPause(true) directly acts as the app losing focus.
        GameManager.Instance.OnApplicationPause(true);
        Window_Pause pause = UnityPlayer.Find<Window_Pause>();
        Assert.Equal(0, Time.timeScale);
        pause.Btn_CloseWindow();
        Assert.Equal(1, Time.timeScale);
        UnityPlayer.Find<Level>().Btn_Failed();
        Game.Wait();
        // While the result window is open, a pause event opens no pause window.
        GameManager.Instance.OnApplicationPause(true);
        Assert.Null(UnityPlayer.Find<Window_Pause>());
        UnityPlayer.Find<Window_Result>().Btn_Restart();
        // With StoreAnswer.None the purchase never gets a reply, so it stays in progress and
        // pausing stays suppressed.
        UnityPurchasing.s_Answer = StoreAnswer.None;
        IAPManager.Instance.BuyProduct(ProductName.remove_ad.ToString());
        GameManager.Instance.OnApplicationPause(true);
        Assert.Null(UnityPlayer.Find<Window_Pause>());
    }
}
