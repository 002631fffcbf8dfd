/*
 * Loads asset bundles from the streaming assets folder asynchronously and serves assets from
 * bundles that have finished. A load starts as a pending request, polling IsLoadAseetBundle moves
 * finished requests into the loaded table, and only then can LoadAsset read from that bundle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AssetBundleManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<AssetBundleNames, AssetBundle> m_AssetBundles = new Dictionary<AssetBundleNames, AssetBundle>();
    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_Requests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    /// <summary>
    /// Polled until it returns false; the dictionary is copied first because removing entries while
    /// enumerating it would throw.
    /// </summary>
    public bool IsLoadAseetBundle
    {
        get
        {
            foreach (KeyValuePair<AssetBundleNames, AssetBundleCreateRequest> request in new List<KeyValuePair<AssetBundleNames, AssetBundleCreateRequest>>(m_Requests))
            {
                if (request.Value.isDone)
                {
                    m_AssetBundles[request.Key] = request.Value.assetBundle;
                    m_Requests.Remove(request.Key);
                }
            }
            return m_Requests.Count > 0;
        }
    }

    public void Init()
    {
        m_AssetBundles.Clear();
        m_Requests.Clear();
    }

    public void LoadAssetBundleAsync(AssetBundleNames Name)
    {
        // A name already loaded or pending is ignored, so each bundle is requested once until Init
        // clears both tables; gamedatas, for example, is read from streamingAssetsPath +
        // "/gamedatas".
        if (m_AssetBundles.ContainsKey(Name) || m_Requests.ContainsKey(Name))
            return;
        m_Requests.Add(Name, AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + Name));
    }

    public T LoadAsset<T>(AssetBundleNames Name, string AssetName) where T : Object
    {
        AssetBundle assetBundle;
        if (m_AssetBundles.TryGetValue(Name, out assetBundle))
            return assetBundle.LoadAsset<T>(AssetName);
        Debug.LogError("AssetBundle " + Name + " is not loaded");
        return null;
    }
}
