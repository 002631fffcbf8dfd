/*
 * Root of the UI: Init records the instance, works out scale factors against a 720×1280 layout and
 * hides the loading cover and floating text; the other methods show a see-through input blocker or
 * a message that hides itself after two real-time seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public Image m_LoadingBg;
    public Text m_FloatingText;
    internal float m_AdScale;
    internal Vector2 m_FullScreenSize;
    internal Vector3 m_FullScreenScale;

    public void Init()
    {
        Instance = this;
        // For 1080×2400: scaleX 1.5, scaleY 1.875, m_AdScale 1.5, full size 720×1600, fullScale
        // 1.25.
        float scaleX = Screen.width / 720f;
        float scaleY = Screen.height / 1280f;
        m_AdScale = System.Math.Min(scaleX, scaleY);
        m_FullScreenSize = new Vector2(Screen.width / m_AdScale, Screen.height / m_AdScale);
        float fullScale = System.Math.Max(scaleX, scaleY) / m_AdScale;
        m_FullScreenScale = new Vector3(fullScale, fullScale, 1);
        m_LoadingBg.gameObject.SetActive(false);
        m_FloatingText.gameObject.SetActive(false);
    }

    public void ShowTransLoading()
    {
        m_LoadingBg.color = new Color(0, 0, 0, 0);
        m_LoadingBg.raycastTarget = true;
        m_LoadingBg.gameObject.SetActive(true);
        m_LoadingBg.transform.SetAsLastSibling();
    }

    public void CloseLoading(bool IsTrans)
    {
        m_LoadingBg.gameObject.SetActive(false);
    }

    public void ShowFloatingText(LanguageID ID)
    {
        m_FloatingText.SetText(ID);
        m_FloatingText.gameObject.SetActive(true);
        m_FloatingText.transform.SetAsLastSibling();
        CoroutineManager.Instance.AddCoroutine("FloatingText", HideFloatingText());
    }

    private IEnumerator HideFloatingText()
    {
        // A real-time wait, so the text still hides while the game is paused with timeScale 0.
        yield return new WaitForSecondsRealtime(2);
        m_FloatingText.gameObject.SetActive(false);
    }
}
