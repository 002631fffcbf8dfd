/*
 * Exercises the start window's exam browser and its other buttons. Btn_Next steps the shown exam
 * by the given offset, and the arrows and passed marks are checked through their enabled flags.
 * The debug buttons change saved progress and the Setting file, and language choice follows the
 * system only on a fresh save.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartWindowTests
{
    [Fact]
    public void BrowseShowsPassedMarksAndStopsPastTheLastExam()
    {
        Game.Start();
        // With LevelNow 1 only exam 1 counts as passed, so exam 2 shows no mark and no Next arrow.
        GameDataManager.LevelNow = 1;
        Window_Start start = UnityPlayer.Find<Window_Start>();
        start.Btn_Next(1);
        Assert.Contains("m_ExamText1 \"Exam 2\"", Game.Wait());
        Assert.False(start.m_Next.enabled || start.m_Sign[1].enabled);
        Assert.True(start.m_Pre.enabled);
        start.Btn_Next(-1);
        Assert.Contains("m_ExamText0 \"Exam 1\"", Game.Wait());
        Assert.True(start.m_Next.enabled && start.m_Sign[0].enabled);
        Assert.False(start.m_Pre.enabled);
        // Five steps from exam 1 go past the last exam to the coming-soon page, where starting
        // opens no level.
        for (int i = 0; i < 5; i++)
            start.Btn_Next(1);
        Assert.Contains("\"More exams are coming soon\"", Game.Wait());
        start.Btn_StartGame();
        Assert.NotNull(UnityPlayer.Find<Window_Start>());
        Assert.Null(LevelManager.Instance.m_LevelNow);
    }

    [Fact]
    public void LikeOpensTheStorePage()
    {
        Game.Start();
        List<string> logs = Game.Logs();
        UnityPlayer.Find<Window_Start>().Btn_Like();
        Assert.Contains("OpenURL " + AppConst.LikeUrl, logs);
    }

    [Fact]
    public void DebugButtonsUnlockClearAndShowTheConsole()
    {
        Game.Start();
        Window_Start start = UnityPlayer.Find<Window_Start>();
        // The console stays hidden until Btn_OpenConsolo, and then it also shows lines logged
        // earlier, such as the ad SDK start.
        Assert.DoesNotContain("| Log:", Game.Wait());
        start.Btn_OpenConsolo();
        Assert.Contains("| Log: MobileAds.Initialize", Game.Wait());
        start.Btn_UnLockAll();
        // Unlock sets progress past every level and saves it; Clear then deletes the Setting file.
        Assert.Equal(5, GameDataManager.LevelNow);
        Assert.True(File.Exists(Application.persistentDataPath + "/Setting"));
        start.Btn_Clear();
        Assert.False(File.Exists(Application.persistentDataPath + "/Setting"));
    }

    [Fact]
    public void ChineseSystemGetsChineseAndTheSavedLanguageStays()
    {
        string screen = Game.Start(SystemLanguage.Chinese);
        Assert.Equal(1, GameDataManager.Language);
        Assert.Contains("m_Title <title1>", screen);
        Assert.Contains("\"试卷 1\"", screen);
        // Restarting on the same save under English keeps the saved Chinese choice.
        screen = Game.Start(SystemLanguage.English, Application.persistentDataPath);
        Assert.Contains("m_Title <title1>", screen);
    }
}
