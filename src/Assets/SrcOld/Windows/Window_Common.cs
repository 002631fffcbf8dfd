/// <summary>
/// Its setting button plays the notice sound and opens the settings window.
/// </summary>
public class Window_Common : WindowBase
{
    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
}
