/*
 * Settings panel opened during play. Opening it freezes time and sets the sound and vibration
 * icons from the saved flags, and closing it resumes time. In each sprite pair, index 0 means on
 * and index 1 means off. The toggles both write GameDataManager flags and apply them. The other
 * buttons restart the level, return to the start screen, share text, open the store, or route a
 * tip request the same way the result window does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    public Image m_Sound;
    public Image m_Shake;
    public Sprite[] m_SoundSprites;
    public Sprite[] m_ShakeSprites;
    public Text m_TipText;
    public Text m_RestartText;
    public Text m_OtherText;
    /// <summary>
    /// Language the button texts were last set for; -1 forces setting them on the first Open.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();
        // Freezes scaled time while the panel is up; Close sets it back to 1.
        Time.timeScale = 0;
        if (GameDataManager.IsSoundOn)
        {
            m_Sound.sprite = m_SoundSprites[0];
        }
        else
        {
            m_Sound.sprite = m_SoundSprites[1];
        }
        if (GameDataManager.IsShakeOn)
        {
            m_Shake.sprite = m_ShakeSprites[0];
        }
        else
        {
            m_Shake.sprite = m_ShakeSprites[1];
        }

        if( m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }

    public void RefreshLanguage()
    {
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_LanguageNow = GameDataManager.Language;
    }

    public override void Close()
    {
        base.Close();
        Time.timeScale = 1;
    }

    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // With all answers owned, the tip opens directly. Otherwise Window_CW shows either its
        // appraise view or its watch-ad view. The appraise view is used only past level index 2,
        // when IsAppraise is false and the local clock is beyond a fixed seconds threshold.
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else
        {
            if (!GameDataManager.IsAppraise && (int)LevelManager.Instance.m_LevelNow.m_LevelName > 2)
            {
                System.DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long curTimeStamp = (long)((System.DateTime.Now - time).TotalSeconds);
                if (curTimeStamp > 1526350810)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise();
                    return;
                }
            }
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd();
        }
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        // Reopens the current level; Close then resumes time.
        Close();
    }

    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.BackToStart();
        Close();
    }

    public void Btn_Sound()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsSoundOn)
        {
            GameDataManager.IsSoundOn = false;
            m_Sound.sprite = m_SoundSprites[1];
            // A volume of 0 or 1 applies the toggle at once, alongside the saved flag.
            SoundManager.Instance.SetSoundVolume(0);
        }
        else
        {
            GameDataManager.IsSoundOn = true;
            m_Sound.sprite = m_SoundSprites[0];
            SoundManager.Instance.SetSoundVolume(1);
        }
    }

    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsShakeOn)
        {
            GameDataManager.IsShakeOn = false;
            m_Shake.sprite = m_ShakeSprites[1];
        }
        else
        {
            GameDataManager.IsShakeOn = true;
            m_Shake.sprite = m_ShakeSprites[0];

            // ShakeUnility.Shake(0) is called only when vibration is turned on, not when it is
            // turned off.
            ShakeUnility.Shake(0);
        }
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        ShareManager.Instance.ShareText();
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
}
