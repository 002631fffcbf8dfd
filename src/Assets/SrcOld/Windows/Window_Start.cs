/*
 * Start screen that pages through levels on two alternating exam cards. Open clamps the saved
 * reached level to the last index and shows it, and it reloads the localized title sprite when the
 * language has changed. m_SideIndex names the card in front. Btn_Next plays one of the paused yoyo
 * tweens built in Init, flips the side and calls RefreshLevel, which fills the new front card's
 * text and sets the sign and the arrows. Btn_StartGame launches the level that is shown.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_Title;
    public Image m_Next;
    public Image m_Pre;
    public Image[] m_Sign;
    public Text[] m_ExamText;
    public RectTransform[] m_ExamTrans;
    private Tweener[] m_NextTweeners;
    private Tweener[] m_PreTweeners;
    private int m_SideIndex;
    /// <summary>
    /// Level shown on the front card; -1 until the first Open.
    /// </summary>
    private int m_LevelIndex = -1;
    private int m_LevelMax;
    private int m_LanguageNow = -1;
    /// <summary>
    /// Reached level seen at the last refresh; Open re-seats the cards only when
    /// GameDataManager.LevelNow has changed.
    /// </summary>
    private int m_UnlockLevelMax = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_LevelMax = Enum.GetValues(typeof(LevelName)).Length;
        m_NextTweeners = new Tweener[2];
        m_PreTweeners = new Tweener[2];
        // Each tween moves a card to a fixed position and back in two 0.1 s yoyo loops, and the
        // card is re-ordered after each loop. Next tweens send the card behind its siblings, and
        // Pre tweens bring it to the front. All four are kept paused and reusable.
        m_NextTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(-111, 193), 0.1f).OnStepComplete(() => { m_ExamTrans[0].SetAsFirstSibling(); }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_NextTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(-111, 193), 0.1f).OnStepComplete(() => { m_ExamTrans[1].SetAsFirstSibling(); }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_PreTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(108, 73), 0.1f).OnStepComplete(() => { m_ExamTrans[0].SetAsLastSibling(); }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_PreTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(108, 73), 0.1f).OnStepComplete(() => { m_ExamTrans[1].SetAsLastSibling(); }).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        if (m_UnlockLevelMax != GameDataManager.LevelNow)
        {
            m_LevelIndex = GameDataManager.LevelNow;
            // LevelNow can equal the level count once every level is done, so it is clamped; with
            // 10 levels, LevelNow 10 shows index 9.
            if (m_LevelIndex >= m_LevelMax)
            {
                m_LevelIndex = m_LevelMax - 1;
            }
            RefreshLevel(m_LevelIndex, m_SideIndex);
            m_UnlockLevelMax = GameDataManager.LevelNow;
        }

        if ( m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }

    private void RefreshLanguage()
    {
        m_LanguageNow = GameDataManager.Language;
        // Title sprites are named by language number; language 2 loads title2 from the textures
        // bundle.
        m_Title.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures,"title" + m_LanguageNow);
    }

    private void RefreshLevel(int LevelIndex, int SideIndex)
    {
        // An index past the last level shows the Development text and hides the sign and the next
        // arrow.
        if (LevelIndex >= m_LevelMax)
        {
            m_ExamText[SideIndex].SetText(LanguageID.Development);
            m_Sign[SideIndex].enabled = m_Next.enabled = false;
        }
        else
        {
            // The localized exam text has [index] replaced by the 1-based level number, and
            // literal backslash-n sequences become line breaks; index 0 shows 1.
            m_ExamText[SideIndex].text = LanguageManager.Instance.GetString(LanguageID.Exam).Replace("[index]", (LevelIndex + 1).ToString()).Replace("\\n","\n");
            // The sign and the next arrow appear only for passed levels, because LevelNow holds
            // the first unpassed index.
            if (GameDataManager.LevelNow > LevelIndex)
            {
                m_Sign[SideIndex].enabled = m_Next.enabled = true;
            }
            else
                m_Sign[SideIndex].enabled = m_Next.enabled = false;
        }

        // The first level has no previous arrow.
        if (LevelIndex <= 0)
        {
            m_Pre.enabled = false;
        }
        else
            m_Pre.enabled = true;
    }

    public void Btn_StartGame()
    {
        // Blocks starting from the unlocked-all state, where the index sits past the last level.
        if (m_LevelIndex >= m_LevelMax)
            return;
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.StartMission(m_LevelIndex);
    }

    public void Btn_Next(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Completing all four tweens first snaps any running flip to its end, so the new flip
        // starts from settled cards.
        m_NextTweeners[0].Complete();
        m_NextTweeners[1].Complete();
        m_PreTweeners[0].Complete();
        m_PreTweeners[1].Complete();
        m_LevelIndex += value;
        // A positive value plays the Next tween on the current front card; otherwise the other
        // card plays its Pre tween. Either way the other side becomes the front, so side 0 becomes
        // 1 and side 1 becomes 0.
        int sideIndex = (m_SideIndex+1)% 2;
        if (value > 0)
        {
            m_NextTweeners[m_SideIndex].Restart();
        }
        else
        {
            m_PreTweeners[sideIndex].Restart();
        }

        m_SideIndex = sideIndex;
        RefreshLevel(m_LevelIndex, m_SideIndex);
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_Purchase()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        ShareManager.Instance.ShareText();
    }

    public void Btn_UnLockAll()
    {
        // Sets both the reached level and the shown level to the level count, one past the last
        // index, which RefreshLevel shows as Development.
        m_LevelIndex = GameDataManager.LevelNow = m_LevelMax;
        RefreshLevel(m_LevelMax, m_SideIndex);
    }

    public void Btn_Clear()
    {
        // Deletes the file that FileManager stores under the name Setting.
        FileManager.DeleteFile("Setting");
    }

    public void Btn_OpenConsolo()
    {
        LogToScreen consolo = GameManager.Instance.gameObject.GetComponent<LogToScreen>();
        if (consolo != null)
        {
            consolo.m_DrawWindow = true;
        }
    }
}
