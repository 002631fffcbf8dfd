/*
 * Shows the end-of-level panel for a win or a loss and pauses the game while it is up. Open swaps
 * the ad banners and freezes time, and it rebuilds the localized titles if the language changed.
 * It then saves a screenshot and activates the window through nested DelayStart callbacks.
 * RefreshLanguage splits each title into one text object per character and builds two paused,
 * reusable DOTween sequences that drop the letters in. Success and Failed choose which panel and
 * sequence to show, the buttons move on from there, and Close undoes the pause and the banner
 * swap.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Result : WindowBase
{
    public Image m_Bg;
    /// <summary>
    /// Index 0 is the success background and index 1 the failure background; Success and Failed
    /// read them by these indexes.
    /// </summary>
    public Color[] m_BgColors = new Color[]{
        new Color(0.96f,0.58f,0.44f,1),
        new Color(0.55f,0.78f,0.96f),
    };
    /// <summary>
    /// Two character images; Success and Failed enable exactly one of them, chosen by FlipAnim.
    /// </summary>
    public Image[] m_Chs;
    public Text m_NextText;
    public Text m_RestartText;
    public Text m_TipText;
    public Text m_OtherText;

    public Text m_SampleText;
    public GameObject[] m_ResultGos;
    public GameObject m_NextGo;
    public GameObject m_TextPrefab;
    /// <summary>
    /// One RectTransform per character of each title, rebuilt by RefreshLanguage and destroyed on
    /// the next rebuild.
    /// </summary>
    private RectTransform[] m_SuccessResultTrans;
    private RectTransform[] m_FailedResultTrans;
    public RectTransform[] m_ResultContents;
    /// <summary>
    /// Element 0 animates the success title and element 1 the failure title; the array stays null
    /// until the first RefreshLanguage.
    /// </summary>
    private Sequence[] m_ResultTween;
    private int m_LevelMax;
    /// <summary>
    /// Language the titles were last built for; -1 forces a build on the first Open.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Number of LevelName values, used by Success to decide whether a next level exists.
        m_LevelMax = Enum.GetValues(typeof(LevelName)).Length;
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        AdManager.Instance.HideBannerDown();
        AdManager.Instance.ShowBannerMed();
        // A timeScale of 0 stops scaled-time updates; the title sequences use SetUpdate(true), so
        // they still run.
        Time.timeScale = 0;
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
        // Stops the loading background image from catching clicks.
        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        // The capture is requested before base.Open is reached, inside nested DelayStart
        // callbacks, so the window is activated only after the screenshot call.
        CoroutineManager.Instance.DelayStart(() => {
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            CoroutineManager.Instance.DelayStart(()=> {
                base.Open();
            });
        });
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBannerMed();
        AdManager.Instance.ShowBannerDown();
        // Restores the normal time scale that Open set to 0.
        Time.timeScale = 1;
    }

    public void RefreshLanguage()
    {
        m_NextText.SetText(LanguageID.BtnNextLevel);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        // On a rebuild, the old sequences are killed and the per-character objects destroyed
        // before new ones are made; the first call only allocates the array.
        if( m_ResultTween != null && m_ResultTween[0] != null)
        {
            m_ResultTween[0].Kill();
            m_ResultTween[1].Kill();
            for (int i = 0; i < m_SuccessResultTrans.Length; i++)
            {
                Destroy(m_SuccessResultTrans[i].gameObject);
            }
            for (int i = 0; i < m_FailedResultTrans.Length; i++)
            {
                Destroy(m_FailedResultTrans[i].gameObject);
            }
        }
        else
        {
            m_ResultTween = new Sequence[2];
        }

        // The sequences are kept alive, start paused and update independently of timeScale, so
        // Restart and Rewind can replay them while the game is frozen.
        m_ResultTween[0] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);
        m_ResultTween[1] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);

        string str = LanguageManager.Instance.GetString(LanguageID.ResultSuccess);
        m_SampleText.text = str;
        // Each character becomes its own text object so the letters can animate one by one.
        m_SuccessResultTrans = new RectTransform[str.Length];
        // m_SampleText measures the whole string's preferred width to size the container, and it
        // is emptied again at the end.
        m_ResultContents[0].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        float offsetX = 0;
        // Each letter's drop lasts the title time divided by the letter count, and the letters
        // start half that apart. For example, time 1 with 4 letters gives drops of 0.25 s starting
        // at 0, 0.125, 0.25 and 0.375, so the last ends at 0.625.
        float time = AppConst.ResultTitleTime / str.Length;
        float gap = time / 2;
        for (int i = 0; i < str.Length; i++)
        {
            RectTransform rect = Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rect.SetParent(m_ResultContents[0], false);
            Text txt = rect.GetComponent<Text>();
            txt.text = str[i].ToString();
            // Letters start 300 units up and sit side by side, because each letter's preferred
            // width is added to the x offset; the tween later drops them to y 0.
            rect.anchoredPosition = new Vector2(offsetX, 300);
            offsetX += txt.preferredWidth;
            m_SuccessResultTrans[i] = rect;
        }
        for (int i = 0; i < m_SuccessResultTrans.Length; i++)
        {
            // Insert places each drop at its own start time, so neighbouring drops overlap;
            // OutBack overshoots slightly before settling.
            m_ResultTween[0].Insert(i * gap, m_SuccessResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }

        // Uses the same layout and timing for the failure title, with container 1 and sequence 1.
        str = LanguageManager.Instance.GetString(LanguageID.ResultFailed);
        m_SampleText.text = str;
        m_FailedResultTrans = new RectTransform[str.Length];
        m_ResultContents[1].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        offsetX = 0;
        time = AppConst.ResultTitleTime / str.Length;
        gap = time / 2;
        for (int i = 0; i < str.Length; i++)
        {
            RectTransform rect = Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rect.SetParent(m_ResultContents[1], false);
            Text txt = rect.GetComponent<Text>();
            txt.text = str[i].ToString();
            rect.anchoredPosition = new Vector2(offsetX, 300);
            offsetX += txt.preferredWidth;
            m_FailedResultTrans[i] = rect;
        }
        for (int i = 0; i < m_FailedResultTrans.Length; i++)
        {
            m_ResultTween[1].Insert(i * gap, m_FailedResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }
        m_SampleText.text = string.Empty;
        // Recording the language lets Open skip this rebuild until the language changes.
        m_LanguageNow = GameDataManager.Language;
    }

    public void Failed(bool ShowText, bool FlipAnim)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_failed);
        // Index 1 of m_ResultGos is the failure content and index 0 the success content.
        m_ResultGos[0].SetActive(false);
        m_ResultGos[1].SetActive(true);
        // FlipAnim chooses the character image here; Success uses the opposite mapping, so the
        // same flag picks the other image there.
        if (FlipAnim)
        {
            m_Chs[0].enabled = false;
            m_Chs[1].enabled = true;
        }
        else
        {
            m_Chs[0].enabled = true;
            m_Chs[1].enabled = false;
        }
        m_Bg.color = m_BgColors[1];
        // The success title is rewound to its start; with ShowText false the failure title is also
        // held at its start position.
        m_ResultTween[0].Rewind();
        if( ShowText)
        {
            m_ResultTween[1].Restart();
        }
        else
        {
            m_ResultTween[1].Rewind();
        }
    }

    public void Success(bool ShowText, bool FlipAnim)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_success);
        // Marks the next level as reached by storing the finished level's index plus one;
        // finishing index 4 stores 5.
        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;
        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        if (FlipAnim)
        {
            m_Chs[0].enabled = true;
            m_Chs[1].enabled = false;
        }
        else
        {
            m_Chs[0].enabled = false;
            m_Chs[1].enabled = true;
        }
        m_Bg.color = m_BgColors[0];
        m_ResultTween[1].Rewind();
        if (ShowText)
        {
            m_ResultTween[0].Restart();
        }
        else
        {
            m_ResultTween[0].Rewind();
        }

        // Hides Next when no level follows; with 10 levels, finishing index 9 gives 10 >= 10.
        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
            m_NextGo.SetActive(true);
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Opens the level after the current one; Success hides this button on the last level.
        LevelManager.Instance.OpenLevel((LevelName)((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1));
        Close();
    }

    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // The middle banner is hidden while the tip or CW window is up; on the CW path, that
        // window's close callback brings the banner back.
        AdManager.Instance.HideBannerMed();
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else
        {
            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            cw.m_CloseCallback = () => { AdManager.Instance.ShowBannerMed(); };

            // After level index 2, when IsAppraise is false and the local clock is past a fixed
            // seconds threshold, the appraise view is shown instead of the watch-ad view.
            if (!GameDataManager.IsAppraise && (int)LevelManager.Instance.m_LevelNow.m_LevelName > 2)
            {
                // Seconds are counted from the Unix epoch, taken in local time, up to
                // DateTime.Now.
                System.DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long curTimeStamp = (long)((System.DateTime.Now - time).TotalSeconds);
                if (curTimeStamp > 1526350810)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise();
                    return;
                }
            }
            cw.ShowWatchAd();
        }
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Reopens the current level from the start.
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }

    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Returns to the start screen through GameManager; the Close that follows also resets
        // timeScale to 1.
        GameManager.Instance.BackToStart();
        Close();
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        ShareManager.Instance.SharePic();
    }
}
