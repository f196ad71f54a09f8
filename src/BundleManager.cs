using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads balloon bundles from the server by balloon id and keeps them loaded until UnloadBundles.
/// </summary>
public class BundleManager : MonoBehaviour
{
    public static BundleManager instance;

    [SerializeField]
    private string m_BundleUrl;

    private Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hands back the bundle, or null when it can't be had. A loaded one is handed back at once.
    /// </summary>
    public void LoadBundle(string id, Action<AssetBundle> callback)
    {
        AssetBundle bundle;
        if (m_Bundles.TryGetValue(id, out bundle))
        {
            callback(bundle);
            return;
        }
        StartCoroutine(_LoadBundle(id, callback));
    }

    private IEnumerator _LoadBundle(string id, Action<AssetBundle> callback)
    {
        WWW request = new WWW(m_BundleUrl + id);
        yield return request;
        if (request.error != null)
        {
            Debug.LogError(string.Format("Bundle {0} not loaded: {1}", id, request.error));
            callback(null);
            yield break;
        }
        m_Bundles[id] = request.assetBundle;
        callback(m_Bundles[id]);
    }

    public void UnloadBundles()
    {
        foreach (AssetBundle bundle in m_Bundles.Values)
        {
            bundle.Unload(false);
        }
        m_Bundles.Clear();
    }
}
