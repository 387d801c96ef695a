/*
 * Keeps loaded DLC textures and asset bundles in memory by id, with the server version each was
 * loaded at, and re-raises load results to its own listeners. The static constructor subscribes to
 * DLCClientManager's events, so results are cached only after this class is first used.
 * getDLCForItemId answers from memory when the held version is current and otherwise asks
 * DLCClientManager to load. That result comes back through the same handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Managers;
using Models;
using Common;

public static class DLCMemoryCash
{
    private static Dictionary<int, Texture2D> loadedTextures = new Dictionary<int, Texture2D>();
    private static Dictionary<int, AssetBundle> loadedAssetBundles = new Dictionary<int, AssetBundle>();
    private static Dictionary<int, int> loadedVersions = new Dictionary<int, int>();

    public static event System.Action<int, AssetBundle> loadedAssetBundle;
    public static event System.Action<int, Texture2D> loadedTexForId;
    public static event System.Action<int> failedToLoadAsset;

    static DLCMemoryCash()
    {
        DLCClientManager.failedToLoadAsset += failedToLoadAssetD;
        DLCClientManager.loadedTexForId += loadedTexForIdD;
        DLCClientManager.loadedAssetBundle += loadedAssetBundleD;
    }

    static void failedToLoadAssetD(int id)
    {
        if (failedToLoadAsset != null) failedToLoadAsset.Invoke(id);
    }

    /// <summary>
    /// Drops all three entries for id. A held bundle is unloaded with Unload(true), which also
    /// unloads objects loaded from it, and is then destroyed.
    /// </summary>
    public static void freeDLCItem(int id)
    {
        if (loadedVersions.ContainsKey(id))
        {
            loadedVersions.Remove(id);
        }

        if (loadedTextures.ContainsKey(id))
        {
            loadedTextures.Remove(id);
        }


        if (loadedAssetBundles.ContainsKey(id))
        {
            AssetBundle assetBundle = loadedAssetBundles[id];
            loadedAssetBundles.Remove(id);
            assetBundle.Unload(true);
            GameObject.Destroy(assetBundle);

            assetBundle = null;
        }
    }

    /// <summary>
    /// Replaces any earlier texture for id and records the current server version, so
    /// getDLCForItemId treats it as up to date. The id must be in all_server_dlc, or the lookup
    /// throws.
    /// </summary>
    static void loadedTexForIdD(int id, Texture2D tex)
    {
        mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];

        if (loadedTextures.ContainsKey(id)) loadedTextures.Remove(id);
        loadedTextures.Add(id, tex);

        if (loadedVersions.ContainsKey(id)) loadedVersions.Remove(id);
        loadedVersions.Add(id, dlcItem.dlc_version);

        if (loadedTexForId != null) loadedTexForId.Invoke(id, loadedTextures[id]);
    }

    /// <summary>
    /// Unloads and destroys an earlier bundle for the same id before storing the new one.
    /// </summary>
    static void loadedAssetBundleD(int id, AssetBundle tex)
    {
        mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];

        if (loadedAssetBundles.ContainsKey(id))
        {
            AssetBundle aBundle = loadedAssetBundles[id];
            loadedAssetBundles.Remove(id);

            aBundle.Unload(true);
            GameObject.Destroy(aBundle);

            aBundle = null;
        }

        loadedAssetBundles.Add(id, tex);

        if (loadedVersions.ContainsKey(id)) loadedVersions.Remove(id);
        loadedVersions.Add(id, dlcItem.dlc_version);

        if (loadedAssetBundle != null) loadedAssetBundle.Invoke(id, loadedAssetBundles[id]);
    }

    /// <summary>
    /// Example: a held version of 2 with a server version of 3 reloads, while a held 3 re-raises
    /// the cached object at once. Ids not yet loaded are absent from loadedVersions and go to
    /// DLCClientManager, whose _instance must exist.
    /// </summary>
    public static void getDLCForItemId(int id)
    {
        mdl_DLS_Item dlcItem = DLCManager.all_server_dlc[id];

        if (loadedVersions.ContainsKey(id))
        {
            if (dlcItem.dlc_version > loadedVersions[id])
            {
                DLCClientManager._instance.loadItemCashed(dlcItem.dlc_id);
            }
            else
            {
                switch (dlcItem.dlc_type)
                {
                    case DLC_TYPE.DLC_Ad:
                    case DLC_TYPE.DLC_ICON:
                    case DLC_TYPE.DLC_TEXTURE:
                        if (loadedTexForId != null) loadedTexForId.Invoke(id, loadedTextures[id]);
                        break;

                    case DLC_TYPE.DLC_ASSET:
                        if (loadedAssetBundle != null) loadedAssetBundle.Invoke(id, loadedAssetBundles[id]);
                        break;
                }
            }
        }
        else
        {

            DLCClientManager._instance.loadItemCashed(dlcItem.dlc_id);
        }
    }

}
