/*
 * Keeps player settings in a string-to-string map saved as JSON in the "Setting" file, and item
 * definitions loaded from the BagItems asset. Typed properties read the map with defaults and
 * write through SaveSetting, which rewrites the whole file on every change. Init must run before
 * any property or GetBagInfo is used, since both maps start null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// JsonUtility shape of the BagItems asset: a list of rows, each row an array of strings.
/// </summary>
[Serializable]
public class GameDatas
{
    public GameData[] Datas;
}

[Serializable]
public class GameData
{
    public string[] Data;
}

public static class GameDataManager
{
    #region 玩家数据

    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
    public static Dictionary<string, string> m_SettingDic { get; private set; }

    public static bool IsAppraise
    {
        // Booleans are stored with bool.ToString as "True" or "False". Any other or missing value
        // reads as false, except Sound and Shake, which default to true.
        get { return GetSetttingData("Appraise") == "True" ? true : false; }
        set { SaveSetting("Appraise", value.ToString()); }
    }
    public static bool IsSoundOn
    {
        get { return GetSetttingData("Sound", "True") == "True" ? true : false; }
        set { SaveSetting("Sound", value.ToString()); }
    }
    public static bool IsShakeOn
    {
        get { return GetSetttingData("Shake", "True") == "True" ? true : false; }
        set { SaveSetting("Shake", value.ToString()); }
    }
    public static int Language
    {
        get { return Convert.ToInt32(GetSetttingData("Language", "-1")); }
        set { SaveSetting("Language", value.ToString()); }
    }
    public static int LevelNow
    {
        get { return Convert.ToInt32(GetSetttingData("LevelNow", "0")); }
        // Only raises the saved level: with 5 stored, setting 3 is ignored and setting 6 saves 6.
        set
        {
            if (value <= Convert.ToInt32(GetSetttingData("LevelNow", "0")))
                return;
            SaveSetting("LevelNow", value.ToString());
        }
    }
    public static bool GetAllAnswer
    {
        get { return GetSetttingData("GetAllAnswer") == "True" ? true : false; }
        set { SaveSetting("GetAllAnswer", value.ToString()); }
    }
    public static bool RemoveAd
    {
        get { return GetSetttingData("RemoveAd") == "True" ? true : false; }
        set
        {
            SaveSetting("RemoveAd", value.ToString());
        }
    }

    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
    }

    /// <summary>
    /// Row layout is Data[0] item name (the key), Data[1] sprite name, Data[2] ItemType number,
    /// Data[3] optional large sprite name; a repeated name makes Add throw.
    /// </summary>
    public static void InitBagItemDic()
    {
        TextAsset txt = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas itemDatas = JsonUtility.FromJson<GameDatas>(txt.text);

        m_BagItemDic = new Dictionary<string, string[]>();
        for (int i = 0; i < itemDatas.Datas.Length; i++)
        {
            m_BagItemDic.Add(itemDatas.Datas[i].Data[0], itemDatas.Datas[i].Data);
        }
    }

    /// <summary>
    /// Builds a new ItemInfo and loads its sprites on every call; unknown names are logged and
    /// return null.
    /// </summary>
    public static ItemInfo GetBagInfo(string ItemName)
    {
        string[] Data;
        if (m_BagItemDic.TryGetValue(ItemName, out Data))
        {
            ItemInfo itemInfo = new ItemInfo(ItemName, (ItemType)Convert.ToInt32(Data[2]));
            itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Data[1]);
            if (!string.IsNullOrEmpty(Data[3]))
                itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Data[3]);
            return itemInfo;
        }
        else
            Debug.LogError("没有道具:" + ItemName + "的信息");
        return null;
    }

    public static void InitSettingData()
    {
        // A missing or unreadable file, or JSON that fails to parse, leaves an empty map, so every
        // setting falls back to its default.
        SerializationDictionary<string, string> SettingData = null;
        try
        {
            SettingData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (Exception ex)
        {
            Debug.LogError("设置存档损坏！" + ex.ToString());
        }

        if (SettingData == null)
            m_SettingDic = new Dictionary<string, string>();
        else
            m_SettingDic = SettingData.ToDictionary();
    }

    public static string GetSetttingData(string Key, string DefaultValue = "")
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
            return value;
        return DefaultValue;
    }

    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic.ContainsKey(Key))
            m_SettingDic[Key] = Value;
        else
            m_SettingDic.Add(Key, Value);

        // Saved through SerializationDictionary because JsonUtility cannot serialize a Dictionary
        // directly.
        string Str = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));

        FileManager.WriteFile("Setting", Str);
    }
    #endregion
}
