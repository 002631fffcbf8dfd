/*
 * Stops scaled game time while open and sets timeScale back to 1 on close, whatever it was before.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Pause : WindowBase
{
    public Text m_ContinueText;

    public override void Open()
    {
        base.Open();
        m_ContinueText.SetText(LanguageID.BtnContinue);
        Time.timeScale = 0;
    }

    public override void Close()
    {
        base.Close();
        Time.timeScale = 1;
    }
}
