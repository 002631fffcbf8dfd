/*
 * Shares through an Android send intent: Init caches the current activity, and both public methods
 * build an intent with the localized share text, adding a screenshot URI for pictures, then start
 * it through a chooser.
 */
using UnityEngine;

public class ShareManager
{
    private static ShareManager m_Instance;
    public static ShareManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ShareManager();
            }
            return m_Instance;
        }
    }

    private AndroidJavaObject m_Activity;

    /// <summary>
    /// Must run before any share, since Share starts the chooser from the cached activity.
    /// </summary>
    public void Init()
    {
        m_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void ShareText()
    {
        Share("text/plain", null);
    }

    public void SharePic()
    {
        // Only points at ScreenShot.jpg in persistentDataPath; the file has to be written
        // beforehand.
        AndroidJavaObject file = new AndroidJavaObject("java.io.File", Application.persistentDataPath + "/ScreenShot.jpg");
        Share("image/jpeg", new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("fromFile", file));
    }

    private void Share(string Type, AndroidJavaObject Stream)
    {
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        // These Java setters return the Intent itself, which is why they are called with an object
        // result.
        intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
        intent.Call<AndroidJavaObject>("setType", Type);
        intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", LanguageManager.Instance.GetString(LanguageID.ShareContent));
        if (Stream != null)
            intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", Stream);
        AndroidJavaObject chooser = new AndroidJavaClass("android.content.Intent").CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
        m_Activity.Call("startActivity", chooser);
    }
}
