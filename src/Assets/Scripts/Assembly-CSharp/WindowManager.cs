/*
 * Keeps one window per WindowName: the first OpenWindow instantiates its prefab under UIRoot and
 * calls Init, and every OpenWindow then calls Open on the cached window; GetWindow and CloseWindow
 * act only on windows already created.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new WindowManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

    public void Init()
    {
        // Forgets the cached windows without destroying their objects.
        m_Windows.Clear();
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_Windows.TryGetValue(Name, out window))
        {
            GameObject go = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString()));
            go.transform.SetParent(UIRoot.Instance.transform, false);
            window = go.GetComponent<WindowBase>();
            window.Init(Name);
            m_Windows.Add(Name, window);
        }
        window.Open();
        // Throws InvalidCastException when T is not the prefab's window type.
        return (T)window;
    }

    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (m_Windows.TryGetValue(Name, out window))
            return (T)window;
        return null;
    }

    /// <summary>
    /// Closing keeps the window cached, so the next OpenWindow reuses it.
    /// </summary>
    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (m_Windows.TryGetValue(Name, out window))
            window.Close();
    }
}
