using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, in a fresh save folder, with the stand-ins as a new device has them.
public static class Game
{
    public static string Start(SystemLanguage Language = SystemLanguage.English, string Save = null)
    {
        UnityPlayer.Reset();
        Application.systemLanguage = Language;
        Application.persistentDataPath = Save ?? Directory.CreateTempSubdirectory().FullName;
        GoogleMobileAds.Api.MobileAds.s_NoFill = false;
        UnityPurchasing.s_Answer = StoreAnswer.Unpaid;
        GameObject gameManager = new GameObject("GameManager");
        gameManager.AddComponent<LogToScreen>();
        gameManager.AddComponent<GameManager>();
        while (UnityPlayer.Find<Window_Start>() == null)
            UnityPlayer.Frame();
        UnityPlayer.Run(1);
        return UnityPlayer.Screen();
    }

    public static string Wait(float Seconds = 1)
    {
        UnityPlayer.Run(Seconds);
        return UnityPlayer.Screen();
    }
}
