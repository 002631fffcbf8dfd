/*
 * Drives the game's AdMob banners and rewarded video, with Unity Ads as a fallback for rewarded
 * video. Init sizes two banners, one centered and one at the bottom, then starts loading them and
 * the rewarded video, skipping whatever the player has bought away. The OnMob handlers only push
 * events onto a locked queue. Update drains that queue each frame and does the Unity-side work:
 * showing the bottom banner, restoring sound, or scheduling a retry with a doubling delay.
 * ShowRewardAd stores the caller's callback and runs it when a reward is granted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using GoogleMobileAds.Api;
using System.Security.Cryptography;

public class AdManager :MonoBehaviour
{
    private static AdManager m_Instance;
    /// <summary>
    /// Created lazily as a component on the GameManager's GameObject, so GameManager.Instance must
    /// already be set when this is first read.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Filled by the AdMob event handlers and emptied by Update; every access takes a lock on the
    /// queue itself.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();

    private enum MobInfo { RewardClosed,Reward, RewardLoadFailed, RewardLoaded, BannerDownLoaded, BannerDownLoadFailed,BannerMedLoaded, BannerMedLoadFailed ,};

    /// <summary>
    /// Retry delays in seconds for each ad. Each failed load doubles the value (3, 6, 12, ...), and
    /// a successful load sets it back to 3.
    /// </summary>
    private int m_BannerMedDelayTime = 3;
    private int m_BannerDownDelayTime = 3;
    private int m_RewardVideoDelayTime = 3;
    
    /// <summary>
    /// Set only when ShowRewardAd actually starts an ad; it is invoked on an AdMob reward or a
    /// finished Unity Ads view.
    /// </summary>
    private Action m_RewardVideoFinish;

    RewardBasedVideoAd m_RewardVideo;
    BannerView m_BannerMed;
    BannerView m_BannerDown;

    /// <summary>
    /// Set true when the matching banner reports a load, and false when it is reloaded or fails;
    /// ShowBannerMed and ShowBannerDown show nothing while false.
    /// </summary>
    internal bool m_LoadedMed = false;
    internal bool m_LoadedDown = false;
    /// <summary>
    /// Scaled by UIRoot's ad scale in Init, e.g. 100 becomes 150 with a scale of 1.5.
    /// </summary>
    internal float m_UpPos = 100;
    internal float m_NormalUpPos = 0;
    AdSize m_SizeMed;
    AdSize m_SizeDown;
    AdRequest m_Request;

    /// <summary>
    /// Handles queued AdMob events on the main thread in arrival order, holding the lock for the
    /// whole drain.
    /// </summary>
    void Update()
    {
        lock (m_AdmobInfos)
        { 
            while (m_AdmobInfos.Count > 0)
            {
                MobInfo mobInfo = m_AdmobInfos.Dequeue();
                switch (mobInfo)
                {
                    case MobInfo.RewardClosed:
                        // After a rewarded video closes, the game may open its pause window (see
                        // GameManager.OnApplicationPause), the sound muted by ShowRewardAd comes
                        // back, and the next video starts loading.
                        GameManager.Instance.OnApplicationPause(true);
                        SoundManager.Instance.SetSoundVolume(1);
                        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        break;
                    case MobInfo.Reward:
                        if (m_RewardVideoFinish != null)
                            m_RewardVideoFinish();
                        break;
                    case MobInfo.RewardLoaded:
                        m_RewardVideoDelayTime = 3;
                        break;
                    case MobInfo.RewardLoadFailed:
                        // Schedules a reload after the current delay, then doubles the delay for
                        // the next failure: 3 s, then 6 s, then 12 s.
                        CoroutineManager.Instance.DelayStart(m_RewardVideoDelayTime, () => 
                        {
                            m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        });
                        m_RewardVideoDelayTime *= 2;
                        break;
                    case MobInfo.BannerDownLoaded:
                        m_LoadedDown = true;
                        m_BannerDownDelayTime = 3;
                        {
                            // Lets the bag window move its bar for the banner, whether or not the
                            // banner ends up shown.
                            Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                            if (windowBag != null)
                                windowBag.UpBar();
                        }
                        {
                            // If the pause or result window is open, the banner stays hidden;
                            // returning here leaves Update, so any later queued events wait for
                            // the next frame.
                            Window_Pause windowPause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
                            if (windowPause != null && windowPause.gameObject.activeInHierarchy)
                                return;
                        }
                        {
                            Window_Result windowResult = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
                            if (windowResult != null && windowResult.gameObject.activeInHierarchy)
                                return;
                        }
                        ShowBannerDown();
                        break;
                    case MobInfo.BannerDownLoadFailed:
                        m_LoadedDown = false;
                        CoroutineManager.Instance.DelayStart(m_BannerDownDelayTime, () => 
                        {
                            LoadBannerDown();
                        });
                        m_BannerDownDelayTime *= 2;
                        break;
                    case MobInfo.BannerMedLoaded:
                        m_LoadedMed = true;
                        m_BannerMedDelayTime = 3;
                        break;
                    case MobInfo.BannerMedLoadFailed:
                        m_LoadedMed = false;
                        CoroutineManager.Instance.DelayStart(m_BannerMedDelayTime, () =>
                        {
                            LoadBannerMed();
                        });
                        m_BannerMedDelayTime *= 2;
                        break;
                }
            }
        }
    }

    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, false);
        MobileAds.Initialize(AppConst.AdMobID);
        m_Request = new AdRequest.Builder().Build();

        m_UpPos *= UIRoot.Instance.m_AdScale;

        // Converts pixels to density-independent units. At 320 dpi with ad scale 1, density is 2
        // and the sizes become 300x250 and 320x50.
        float density = Screen.dpi / 160;
        m_SizeMed = new AdSize((int)(600 * UIRoot.Instance.m_AdScale / density), (int)(500 * UIRoot.Instance.m_AdScale / density));
        m_SizeDown = new AdSize((int)(640 * UIRoot.Instance.m_AdScale / density), (int)(100 * UIRoot.Instance.m_AdScale / density));

        // Banners are skipped once RemoveAd is bought, and the rewarded video once GetAllAnswer is
        // bought.
        if (!GameDataManager.RemoveAd)
        {
            LoadBannerMed();
            LoadBannerDown();
        }
        if (!GameDataManager.GetAllAnswer)
        {
            LoadRewardVideo();
        }
    }

    public void LoadRewardVideo()
    {
        // Subscribes the queueing handlers to the shared AdMob rewarded-video object before
        // requesting the first ad.
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;

        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
    }

    public void LoadBannerMed()
    {
        m_LoadedMed = false;
        // Each reload replaces the view: the old one is destroyed and a new one is built with
        // fresh handlers.
        if (m_BannerMed != null)
            m_BannerMed.Destroy();
        m_BannerMed = new BannerView(AppConst.BannerMedID, m_SizeMed, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;
        m_BannerMed.LoadAd(m_Request);
        // Kept hidden after the request, so it appears only through ShowBannerMed once loaded.
        m_BannerMed.Hide();
    }

    public void LoadBannerDown()
    {
        m_LoadedDown = false;
        if (m_BannerDown != null)
            m_BannerDown.Destroy();
        m_BannerDown = new BannerView(AppConst.BannerDownID, m_SizeDown, AdPosition.Bottom);
        m_BannerDown.OnAdLoaded += OnMobBannerDownLoaded;
        m_BannerDown.OnAdFailedToLoad += OnMobBannerDownLoadFailed;
        m_BannerDown.LoadAd(m_Request);
        m_BannerDown.Hide();
    }

    public void ShowBannerDown()
    {
        // Nothing is shown until BannerDownLoaded has set m_LoadedDown, and nothing after the
        // ad-removal purchase.
        if (!GameDataManager.RemoveAd && m_LoadedDown) m_BannerDown.Show();
    }

    public void ShowBannerMed()
    {
        if (!GameDataManager.RemoveAd && m_LoadedMed) m_BannerMed.Show();
    }

    public void HideBannerDown()
    {
        if (m_BannerDown != null)
            m_BannerDown.Hide();
    }

    public void HideBannerMed()
    {
        if (m_BannerMed != null)
            m_BannerMed.Hide();
    }

    /// <summary>
    /// Tries a loaded AdMob video first, then a ready Unity Ads placement; if neither is available,
    /// nothing happens and FinishCallBack is never called.
    /// </summary>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        bool start = false;
        if (m_RewardVideo.IsLoaded())
        {
            m_RewardVideo.Show();
            start = true;
        }
        else if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            ShowOptions so = new ShowOptions();
            so.resultCallback = HandleShowResult;
            Advertisement.Show(AppConst.UnityRewardPlaceId, so);
            start = true;
        }

        // Sound stays muted during the ad and is restored when the ad closes or reports its
        // result.
        if (start)
        {
            m_RewardVideoFinish = FinishCallBack;
            SoundManager.Instance.SetSoundVolume(0);
        }
    }
    /// <summary>
    /// For a Unity Ads result, only a finished view grants the reward, but every outcome restores
    /// sound.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (m_RewardVideoFinish != null)
                    m_RewardVideoFinish();
                SoundManager.Instance.SetSoundVolume(1);
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.SetSoundVolume(1);
                break;
            case ShowResult.Failed:
                SoundManager.Instance.SetSoundVolume(1);
                break;
        }
    }
    /// <summary>
    /// The AdMob callbacks only enqueue an event; the Unity work happens later in Update.
    /// </summary>
    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }
    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }
    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
        }
    }
    public void OnMobRewardLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }
    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }
    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }
    public void OnMobBannerMedLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
        }
    }

    public void OnMobBannerMedLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
        }
    }

    /// <summary>
    /// Reads the Android device's android_id through JNI from the current activity's content
    /// resolver and returns its MD5 as uppercase hex; this works only in an Android player.
    /// </summary>
    public static string GetAdMobID()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject objResolver = jo.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject objSecure = new AndroidJavaObject("android.provider.Settings$Secure");
        string uniqueId = objSecure.CallStatic<string>("getString", objResolver, "android_id");
        return Md5Sum(uniqueId).ToUpper();
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the string with MD5 and returns lowercase hex, two characters per
    /// byte of the 16-byte hash.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes  
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)  
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Base 16 drops leading zeros, so padding keeps two digits per byte, e.g. 10 gives "a"
            // and then "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
