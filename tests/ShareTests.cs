/*
 * Checks sharing and the ad ID through logs. Each Android Java call is recorded as a log line, so
 * the tests read the intent type, extras and chooser call from them. Text sharing is reachable
 * from both the start and settings windows. The result window shares a screenshot saved as
 * ScreenShot.jpg in the save folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class ShareTests
{
    [Fact]
    public void ShareTextSendsTheShareContent()
    {
        Game.Start();
        List<string> logs = Game.Logs();
        UnityPlayer.Find<Window_Start>().Btn_Share();
        Assert.Contains("android.content.Intent.setType(text/plain)", logs);
        Assert.Contains("android.content.Intent.putExtra(android.intent.extra.TEXT, " + LanguageManager.Instance.GetString(LanguageID.ShareContent) + ")", logs);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser)", logs);
        GameManager.Instance.StartMission(0);
        UnityPlayer.Find<Window_Common>().Btn_Setting();
        // Cleared so the next check sees only the settings share, not the earlier start-window
        // one.
        logs.Clear();
        UnityPlayer.Find<Window_Setting>().Btn_Share();
        Assert.Contains("android.content.Intent.setType(text/plain)", logs);
    }

    [Fact]
    public void SharePicSendsTheScreenShotOfTheResult()
    {
        Game.Start();
        GameManager.Instance.StartMission(0);
        UnityPlayer.Find<Level>().Btn_Success();
        Game.Wait();
        // The screenshot is written when the result window opens, before any share button is
        // pressed.
        string path = Application.persistentDataPath + "/ScreenShot.jpg";
        Assert.True(File.Exists(path));
        List<string> logs = Game.Logs();
        UnityPlayer.Find<Window_Result>().Btn_Share();
        Assert.Contains("new java.io.File(" + path + ")", logs);
        Assert.Contains("android.content.Intent.putExtra(android.intent.extra.STREAM, android.net.Uri.fromFile)", logs);
        Assert.Contains("android.content.Intent.putExtra(android.intent.extra.TEXT, " + LanguageManager.Instance.GetString(LanguageID.ShareContent) + ")", logs);
    }

    [Fact]
    public void AdMobIdIsTheUpperMd5OfTheAndroidId()
    {
        // The known MD5 of "abc" pins Md5Sum's lowercase hex output.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", AdManager.Md5Sum("abc"));
        Game.Start();
        List<string> logs = Game.Logs();
        string id = AdManager.GetAdMobID();
        Assert.Contains(logs, l => l.StartsWith("android.provider.Settings$Secure.getString(") && l.EndsWith(", android_id)"));
        // The player reports android_id as a1b2c3d4e5f60718; the ID is that string's MD5 in
        // uppercase hex, which Convert.ToHexString yields.
        Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a1b2c3d4e5f60718"))), id);
    }
}
