/*
 * Store popup for the get_answers and remove_ad products. Init builds a paused, reusable scale
 * tween that ignores timeScale, and it hides the restore button. Each Open reapplies the localized
 * labels when the language has changed, reads the prices from IAPManager, plays a sound and
 * replays the pop-in. The buttons pass purchases and restores to IAPManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_ShopTitle;
    public Text m_RemoveAd;
    public Text m_RestoreText;
    public Text m_GetAllAnswers;
    public Text m_GetAllAnswerPrice;
    public Text m_RemoveAdPrice;
    public RectTransform m_ScaleTrans;
    public GameObject m_RestoreGo;
    private Tweener m_Tweener;
    private int m_LanguageNow = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // SetUpdate(true) lets the pop-in play while other windows hold timeScale at 0; OutBack
        // overshoots slightly before settling at scale 1.
        m_Tweener = m_ScaleTrans.DOScale(Vector3.one, 0.15f).SetUpdate(true).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
        m_RestoreGo.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        if ( m_LanguageNow != GameDataManager.Language )
        {
            RefreshLanguage();
        }
        // Prices are read on every Open, not only on a language change, so they follow what
        // IAPManager currently reports.
        RefreshPrice();
        SoundManager.Instance.PlayEffect(SoundName.ui_alert);
        m_Tweener.Restart();
    }

    public void RefreshLanguage()
    {
        m_ShopTitle.SetText(LanguageID.ShopTitle);
        m_RemoveAd.SetText(LanguageID.RemoveAd);
        m_GetAllAnswers.SetText(LanguageID.GetAllAnswers);
        m_RestoreText.SetText(LanguageID.BtnRestorePurchase);
        m_LanguageNow = GameDataManager.Language;
    }

    public void RefreshPrice()
    {
        m_GetAllAnswerPrice.text = IAPManager.Instance.GetProdectPrice(ProductName.get_answers.ToString());
        m_RemoveAdPrice.text = IAPManager.Instance.GetProdectPrice(ProductName.remove_ad.ToString());
    }

    public void Btn_GetAllAnswers()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        IAPManager.Instance.BuyProduct(ProductName.get_answers.ToString());
    }

    public void Btn_RemoveAds()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        IAPManager.Instance.BuyProduct(ProductName.remove_ad.ToString());
    }

    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        IAPManager.Instance.RestoreTransaction();
    }
}
