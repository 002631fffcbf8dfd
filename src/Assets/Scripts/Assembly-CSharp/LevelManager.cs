/*
 * Keeps one open level at a time: opening a level first destroys the current one, then
 * instantiates the named prefab under the UI root and attaches a Level that records its name.
 */
using UnityEngine;

public class LevelManager
{
    private static LevelManager m_Instance;
    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LevelManager();
            }
            return m_Instance;
        }
    }

    public Level m_LevelNow { get; private set; }

    public void Init()
    {
        m_LevelNow = null;
    }

    public void OpenLevel(LevelName Name)
    {
        CloseMissionNow();
        GameObject go = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString()));
        go.transform.SetParent(UIRoot.Instance.transform, false);
        // Placed first among UIRoot's children so windows, as later siblings, draw over the level.
        go.transform.SetAsFirstSibling();
        m_LevelNow = go.AddComponent<Level>();
        m_LevelNow.m_LevelName = Name;
    }

    public void CloseMissionNow()
    {
        if (m_LevelNow != null)
            Object.Destroy(m_LevelNow.gameObject);
        m_LevelNow = null;
    }
}
