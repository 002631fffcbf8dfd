/*
 * Base behaviour for UI windows. Init stores the window name and applies UIRoot's full-screen size
 * and scale to the listed RectTransforms. Open activates the object and Close deactivates it.
 * Subclasses override these methods and call back into them.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowBase : MonoBehaviour {
    public Depth m_Depth;
    public RectTransform[] m_FullScreenSizeTrans;//与屏幕大小相等的控件
    public RectTransform[] m_FullScreenScaleTrans;//与屏幕等比缩放的控件

    public WindowName m_WindowName { get; private set; }

    public virtual void Init(WindowName Name) {
        m_WindowName = Name;
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++) {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++) {
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
        }
    }

    public virtual void Open() {
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }
        // Moving to the last sibling makes this window draw above its siblings under the same
        // parent.
        transform.SetAsLastSibling();
    }

    public virtual void Close() {
        if (gameObject.activeInHierarchy) {
            gameObject.SetActive(false);
        }
    }

    public void Btn_CloseWindow() {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Close();
    }
}
