/// <summary>
/// Each member's text names a window prefab, and its value keys WindowManager's cache.
/// </summary>
public enum WindowName
{
    Window_Start = 0,
    Window_Bag = 1,
    Window_Common = 2,
    Window_Setting = 3,
    Window_Result = 4,
    Window_Pause = 5,
    Window_Tip = 6,
    Window_CW = 7,
    Window_Store = 8,
}
