/// <summary>
/// Each member's text names an audio clip in the sounds bundle.
/// </summary>
public enum SoundName
{
    bgm_main = 0,
    ui_notice = 1,
    ui_alert = 2,
    ui_failed = 3,
    ui_success = 4,
}
