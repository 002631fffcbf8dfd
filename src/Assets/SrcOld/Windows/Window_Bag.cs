/*
 * On every open, sets the bar's y to AdManager's m_UpPos while m_LoadedDown is true and RemoveAd
 * is false, and to m_NormalUpPos otherwise.
 */
using UnityEngine;

public class Window_Bag : WindowBase
{
    public RectTransform m_Bar;

    public override void Open()
    {
        base.Open();
        UpBar();
    }

    public void UpBar()
    {
        float y = AdManager.Instance.m_LoadedDown && !GameDataManager.RemoveAd ? AdManager.Instance.m_UpPos : AdManager.Instance.m_NormalUpPos;
        m_Bar.anchoredPosition = new Vector2(m_Bar.anchoredPosition.x, y);
    }
}
