/*
 * Boots the game. Awake starts loading every asset bundle, and a coroutine waits until loading
 * ends. Init then sets up the UI root, saved data and each manager before opening the start
 * window. The remaining methods switch between the start screen and a level, and open the pause
 * window when the app is paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();
        // Requests every AssetBundleNames value; the cast to int[] relies on that enum being
        // int-based.
        int[] Values = (int[])Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < Values.Length; i++)
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)Values[i]);

        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    public void Init()
    {
        // UIRoot comes first because AdManager.Init reads UIRoot.Instance. GameDataManager comes
        // before AdManager, which reads RemoveAd and GetAllAnswer.
        Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();

        GameDataManager.Init();
        LanguageManager.Instance.Init();
        SoundManager.Instance.Init();
        WindowManager.Instance.Init();
        LevelManager.Instance.Init();
        IAPManager.Instance.Init();
        AdManager.Instance.Init();
        ShareManager.Instance.Init();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
    }

    public void StartMission(int LevelIndex)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        LevelManager.Instance.OpenLevel((LevelName)LevelIndex);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }

    public void GoTo(int LevelIndex)
    {
        LevelManager.Instance.OpenLevel((LevelName)LevelIndex);
    }

    public void BackToStart()
    {
        LevelManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    /// <summary>
    /// Also called by AdManager after a rewarded video closes. Opens the pause window only on
    /// pause, never during a purchase, and not if the result or pause window is already active.
    /// </summary>
    public void OnApplicationPause(bool value)
    {
		if (value && !IAPManager.Instance.m_IsPurchasing)
		{
            Window_Result windowResult = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
            if (windowResult != null && windowResult.gameObject.activeInHierarchy)
                return;
            Window_Pause windowPause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
            if (windowPause != null && windowPause.gameObject.activeInHierarchy)
                return;
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
		}
    }

    private IEnumerator WaitForLoadAllAssetBundles()
    {
        // Polls once per frame until the asset bundle manager reports loading is done.
        while(AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return null;
        }

        Init();
    }
}
