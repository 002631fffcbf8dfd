/*
 * Drives the game from tests. Start resets the player and clears every static m_Instance field it
 * finds, so managers are rebuilt. It then sets the system language, save folder, ad fill and store
 * answer, adds the GameManager object and runs frames until Window_Start exists, returning the
 * screen text. Logs collects log messages, and Wait advances play time and returns the screen.
 * Tests run one at a time because all of this state is static.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, as a new process with a fresh save folder on a new device.
public static class Game
{
    public static string Start(SystemLanguage Language = SystemLanguage.English, string Save = null, bool NoAds = false)
    {
        UnityPlayer.Reset();
        foreach (System.Type type in typeof(GameManager).Assembly.GetTypes())
            type.GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        Application.systemLanguage = Language;
        // Passing an earlier save path reopens the same files, which acts as a restart; null gives
        // an empty temp folder.
        Application.persistentDataPath = Save ?? Directory.CreateTempSubdirectory().FullName;
        GoogleMobileAds.Api.MobileAds.s_NoFill = NoAds;
        UnityPurchasing.s_Answer = StoreAnswer.Unpaid;
        GameObject gameManager = new GameObject("GameManager");
        gameManager.AddComponent<LogToScreen>();
        gameManager.AddComponent<GameManager>();
        while (UnityPlayer.Find<Window_Start>() == null)
            UnityPlayer.Frame();
        UnityPlayer.Run(1);
        return UnityPlayer.Screen();
    }

    public static List<string> Logs()
    {
        List<string> logs = new List<string>();
        // Only messages logged after this call are caught, and the handler stays attached, so the
        // returned list keeps filling for the rest of the test.
        Application.logMessageReceived += (Condition, StackTrace, Type) => logs.Add(Condition);
        return logs;
    }

    public static string Wait(float Seconds = 1)
    {
        UnityPlayer.Run(Seconds);
        return UnityPlayer.Screen();
    }
}
