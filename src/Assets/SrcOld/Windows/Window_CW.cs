/*
 * A two-button dialog in three modes: each Show method fills the localized texts, hides the No
 * button only for a connection failure and plays an alert, and the stored mode decides what Yes
 * does. The Show methods do not open the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    private enum CWType { WatchAd, Appraise, ConnectionFailed }

    public Text m_Title;
    public Text m_Content;
    public Text m_YesText;
    public Text m_NoText;
    public GameObject m_NoGo;
    public System.Action m_CloseCallback;
    private CWType m_Type;

    public void ShowWatchAd()
    {
        Show(CWType.WatchAd, LanguageID.WatchAdTitle, LanguageID.WatchAdContent);
    }

    public void ShowAppraise()
    {
        Show(CWType.Appraise, LanguageID.AppraiseTitle, LanguageID.AppraiseContent);
    }

    public void ShowConnectionFailed()
    {
        Show(CWType.ConnectionFailed, LanguageID.NetErrorTitle, LanguageID.NetErrorContent);
    }

    private void Show(CWType Type, LanguageID Title, LanguageID Content)
    {
        m_Type = Type;
        m_Title.SetText(Title);
        m_Content.SetText(Content);
        m_YesText.SetText(LanguageID.BtnYes);
        m_NoText.SetText(LanguageID.BtnNo);
        m_NoGo.SetActive(Type != CWType.ConnectionFailed);
        SoundManager.Instance.PlayEffect(SoundName.ui_alert);
    }

    public override void Close()
    {
        base.Close();
        // Cleared before the call, so the callback runs once and any callback it sets anew
        // survives.
        System.Action closeCallback = m_CloseCallback;
        m_CloseCallback = null;
        if (closeCallback != null)
            closeCallback();
    }

    public void Btn_Yes()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Closing first runs the close callback before the Yes action; for a connection failure
        // Yes only closes.
        Close();
        if (m_Type == CWType.WatchAd)
        {
            AdManager.Instance.ShowRewardAd(() => { WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip); });
        }
        else if (m_Type == CWType.Appraise)
        {
            // Marks the rating as done before the store page opens.
            GameDataManager.IsAppraise = true;
            Application.OpenURL(AppConst.LikeUrl);
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
    }
}
