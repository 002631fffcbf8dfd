/*
 * Shows the answer picture for the current level. Opened over a visible result window, it only
 * hides the middle banner; otherwise it closes the settings window and freezes time. Close mirrors
 * this by bringing the banner back or resuming time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Tip : WindowBase
{
    public Image m_TipPic;
    public RectTransform m_ContentTrans;

    public override void Open()
    {
        base.Open();
        Window_Result windowResult = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
        if (windowResult != null && windowResult.gameObject.activeInHierarchy)
        {
            AdManager.Instance.HideBannerMed();
        }
        else
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Setting);
            Time.timeScale = 0;
        }
        // Tip sprites are named by level number, so level index 3 loads Tip3; the content is then
        // scrolled back to its origin.
        Sprite tipSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Tip" + (int)LevelManager.Instance.m_LevelNow.m_LevelName);
        m_TipPic.sprite = tipSprite;
        m_TipPic.SetNativeSize();
        m_ContentTrans.anchoredPosition = Vector2.zero;
    }

    public override void Close()
    {
        base.Close();
        Window_Result windowResult = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
        if (windowResult != null && windowResult.gameObject.activeInHierarchy)
        {
            AdManager.Instance.ShowBannerMed();
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
