/*
 * Loads downloadable content by id and reports each result through static events. loadItemCashed
 * compares the server's version with the version saved in PlayerPrefs. It either downloads from
 * the item's URL, writing the bytes and the new version to persistent storage, or loads the stored
 * copy, falling back to streaming assets. loadItemWWW sends a request through the resource system
 * when that system holds the URL, and through a WWW coroutine otherwise. Requests made before the
 * resource system is initialised are queued. Results arrive as a texture event, an asset bundle
 * event or failedToLoadAsset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Managers;
using Models;
using System.IO;
using Common;

public class DLCClientManager : MonoBehaviour
{

    public static event System.Action<int, AssetBundle> loadedAssetBundle;
    public static event System.Action<int, Texture2D> loadedTexForId;
    public static event System.Action<int> failedToLoadAsset;

    /// <summary>
    /// Raised in Awake by the surviving instance, before the cached DLC is loaded.
    /// </summary>
    public static event System.Action instanceCreated;

    public static DLCClientManager _instance = null;
    List<DataToLoad> _delayedLoads = new List<DataToLoad>();

    /// <summary>
    /// The first instance survives scene loads, announces itself and loads the cached DLC list; any
    /// duplicate destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;

            if (instanceCreated != null) instanceCreated();
            DLCManager.LoadCashedDLC();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns 0 when nothing has been saved for the id, so any server version above 0 counts as
    /// newer.
    /// </summary>
    private int loadVersion(int cashed_asset)
    {
        int res = PlayerPrefs.GetInt("cashed_content_version_" + cashed_asset, 0);
        return res;
    }
    private void saveVersion(int cashed_asset, int version)
    {
        PlayerPrefs.SetInt("cashed_content_version_" + cashed_asset, version);
    }

    /// <summary>
    /// Example: a server version of 3 with a saved version of 2 downloads while connected; a saved
    /// 3, or being offline, uses the stored file. An id missing from all_server_dlc is only logged,
    /// and no event fires.
    /// </summary>
    public void loadItemCashed(int id)
    {
        if (DLCManager.all_server_dlc.ContainsKey(id))
        {
            mdl_DLS_Item ua = DLCManager.all_server_dlc[id];

            if (ua.dlc_version > loadVersion(id) && Connector.IsConnected)
            {
                DownloadAndCashe(id);
            }
            else
            {
                LoadCashedItem(id);
            }
        }
        else
        {
            Debug.Log("NO CONTENT FOUND");
        }
    }

    private void DownloadAndCashe(int id)
    {
        mdl_DLS_Item ua = DLCManager.all_server_dlc[id];
        loadItemWWW(ua.dlc_url, id, true);
    }

    /// <summary>
    /// On success the bytes are cached first when cashe is set, then decoded by the item's type.
    /// Ad, icon and texture types become a clamped Texture2D, and asset types become an
    /// AssetBundle; other types fire no event. An error raises failedToLoadAsset. The WWW is
    /// disposed in both cases.
    /// </summary>
    IEnumerator loadWWW(string url, int id, bool cashe)
    {
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (cashe) casheFile(id, www.bytes);

            mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];
            switch (dlcItem.dlc_type)
            {
                case DLC_TYPE.DLC_Ad:
                case DLC_TYPE.DLC_ICON:
                case DLC_TYPE.DLC_TEXTURE:
                    
                    Texture2D tex = new Texture2D(4, 4, TextureFormat.PVRTC_RGBA4, false);
                    tex.wrapMode =  TextureWrapMode.Clamp;
                    tex.Apply();
                    // LoadImageIntoTexture replaces the 4x4 texture's contents and size with the
                    // downloaded image.
                    www.LoadImageIntoTexture(tex);

                    if (loadedTexForId != null) loadedTexForId.Invoke(id, tex);

                    break;

                case DLC_TYPE.DLC_ASSET:
                    AssetBundle assetB = www.assetBundle;

                    if (loadedAssetBundle != null) loadedAssetBundle.Invoke(id, assetB);
                    break;
            }

        }
        else
        {
            Debug.Log(www.error);
            Debug.Log("Unable to dowload asset " + id);
            if (failedToLoadAsset != null) failedToLoadAsset.Invoke(id);
        }

        www.Dispose();
    }

    /// <summary>
    /// The file name is the last '/'-separated part of dlc_url, stored under persistentDataPath;
    /// LoadCashedItem rebuilds the same path. The version is saved before the bytes are written.
    /// </summary>
    void casheFile(int id, byte[] data)
    {
        mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];

        string[] ls = dlcItem.dlc_url.Split('/');
        string fileName = ls[ls.Length - 1];

        string path = Application.persistentDataPath + "/" + fileName;

        saveVersion(id, dlcItem.dlc_version);

        File.WriteAllBytes(path, data);


    }

    void LoadCashedItem(int id)
    {

        mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];

        string[] ls = dlcItem.dlc_url.Split('/');
        string fileName = ls[ls.Length - 1];

        string path = Application.persistentDataPath + "/" + fileName;


        string loadPath;
        string prefix = "file://";
        if (Application.isEditor)
            prefix = "file:///";

        if (File.Exists(path))
        {
            loadPath = prefix + path;
        }
        else
        {
            loadPath = Path.Combine(Application.streamingAssetsPath, fileName);
            if (!loadPath.Contains("://"))
            {
                loadPath = prefix + loadPath;
            }

        }

        // Loads with cash false, so the saved version stays unchanged.
        loadItemWWW(loadPath, id, false);

    }

    void loadItemWWW(string url, int id, bool cash)
    {
        if (Client.ResourceSystem.ResourceSystem.Instance.Inited)
        {
            if (Client.ResourceSystem.ResourceSystem.Instance.IsAssetExist(url))
            {
                Client.ResourceSystem.ResourceSystem.Instance.LoadAssetAsync<Texture2D>(
                    url,
                    delegate (Client.ResourceSystem.Resource resource)
                    {
                        if (!resource.IsEmpty())
                        {
                            if(loadedTexForId != null) loadedTexForId(id, ResourceCaster.Texture2DCast(resource));
                        }
                        else
                        {
                            StartCoroutine(loadWWW(url, id, cash));
                        }
                    }
                );
            }
            else
            {
                StartCoroutine(loadWWW(url, id, cash));
            }
        }
        else
        {
            // Delayed requests are queued and retried together once init completes.
            DataToLoad delayedLoadData = new DataToLoad();
            delayedLoadData.URL = url;
            delayedLoadData.Id = id;
            delayedLoadData.Cash = cash;
            _delayedLoads.Add(delayedLoadData);

            // Removing before adding keeps a single subscription however many requests are queued.
            Client.ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited -= HandleResourceSystemInited;
            Client.ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited += HandleResourceSystemInited;
        }
    }

    void HandleResourceSystemInited(bool isSuccess)
    {
        // One-shot: unsubscribes before retrying, and a failed init drops the pending requests.
        Client.ResourceSystem.ResourceSystem.Instance.OnResourceSystemInited -= HandleResourceSystemInited;

        // Copies and clears the queue before retrying, because loadItemWWW may add to
        // _delayedLoads again during the loop.
        List<DataToLoad> pending = new List<DataToLoad>(_delayedLoads);
        _delayedLoads.Clear();

        if (isSuccess)
        {
            foreach (DataToLoad data in pending)
                loadItemWWW(data.URL, data.Id, data.Cash);
        }
    }

    /// <summary>
    /// One queued request that waits for the resource system.
    /// </summary>
    private class DataToLoad
    {
        public string URL; public int Id; public bool Cash;
    }
}
