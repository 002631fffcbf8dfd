/*
 * Returns strings by LanguageID for the current language, and TextExtension writes one into a UI
 * Text. Each table row is keyed by the number in its first cell, and the cells after it hold one
 * language each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<int, string[]> m_Strings = new Dictionary<int, string[]>();

    public void Init()
    {
        // A negative setting means none chosen yet: Chinese systems get 1, all others 0.
        if (GameDataManager.Language < 0)
            GameDataManager.Language = Application.systemLanguage == SystemLanguage.Chinese ? 1 : 0;

        // Needs the gamedatas bundle already loaded; otherwise LoadAsset returns null and reading
        // txt.text throws.
        TextAsset txt = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Language");
        GameDatas languageDatas = JsonUtility.FromJson<GameDatas>(txt.text);
        m_Strings.Clear();
        for (int i = 0; i < languageDatas.Datas.Length; i++)
        {
            m_Strings[Convert.ToInt32(languageDatas.Datas[i].Data[0])] = languageDatas.Datas[i].Data;
        }
    }

    public string GetString(LanguageID ID)
    {
        string[] Data;
        if (m_Strings.TryGetValue((int)ID, out Data))
            return Data[GameDataManager.Language + 1];
        Debug.LogError("No string " + ID);
        return string.Empty;
    }
}

public static class TextExtension
{
    public static void SetText(this Text Txt, LanguageID ID)
    {
        Txt.text = LanguageManager.Instance.GetString(ID);
    }
}
