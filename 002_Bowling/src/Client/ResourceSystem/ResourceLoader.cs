/*
 * Brings the persistent bundles directory up to date with a remote root, driven by one coroutine
 * that StartBundleLoad starts. It fetches the remote metadata and compares its bundle list and
 * hashes with the locally saved metadata. It then deletes stale local files, downloads new or
 * changed bundles into memory, writes them to disk and saves the remote metadata as the new local
 * copy. State steps through the LoadState values along the way. A new load may start only from
 * None or Done, and OnLoadEnded fires at the end whether or not the metadata loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Client.ResourceSystem
{
    public class ResourceLoader: IResourceLoadPing
    {
        private string _rootPath;
        /// <summary>
        /// The single running load coroutine, kept so that it can be stopped.
        /// </summary>
        private Coroutine _runningCoroutines;
        /// <summary>
        /// The request in flight, if any; ClearAllOperations aborts it and disposes it.
        /// </summary>
        private UnityWebRequest _request;
        private Logger _loadLogger;

        /// <summary>
        /// Downloaded bundle bytes keyed by bundle name, held in memory until SaveLoadedBundles
        /// writes them.
        /// </summary>
        private Dictionary<string,byte[]> _loadedBundles = new Dictionary<string, byte[]>();

        private Action _onLoadPing = delegate { };

        public Action OnLoadEnded;

        public enum LoadState
        {
            None,
            Init,
            LoadMainBundle,
            CheckLoadNeed,
            DeleteLocalBundles,
            LoadBundles,
            SaveBundlesLocal,
            SaveMetaData,
            Done
        }

        public LoadState State { get; private set; }

        public ResourceLoader()
        {
            FlushInternalState();

            _loadLogger = Logger.CreateLocalLogger(this);
        }

        public event Action OnLoadPing {
            add => _onLoadPing += value;
            remove => _onLoadPing -= value;
        }

        public void StartBundleLoad(string rootPath)
        {
            // Refuses to start while a load is in progress. After a failed metadata fetch State
            // stays at CheckLoadNeed, so Reset is needed before another start.
            if (State != LoadState.None && State != LoadState.Done)
            {
                _loadLogger.LogWarning("Cannot start bundle loading operation! Previous state inconsistent: {0}",
                    State);

                return;
            }

            _loadLogger.LogInfo("Start loading process for: {0}", rootPath);

            State = LoadState.Init;

            _rootPath = rootPath;

            _runningCoroutines = Core.Director.Instance.StartCoroutine(LoadBundles());
        }

        public void StopBundleLoad()
        {
            ClearAllOperations();
        }

        public void Reset()
        {
            // Unlike StopBundleLoad alone, this also returns State to None, which lets
            // StartBundleLoad run again.
            StopBundleLoad();

            FlushInternalState();
        }

        private void ClearAllOperations()
        {
            if (_request != null)
            {
                // Only an unfinished request is aborted; a finished one is just disposed.
                if (!_request.isDone)
                {
                    _request.Abort();
                }

                _request.Dispose();
            }

            if (_runningCoroutines != null)
            {
                Core.Director.Instance.StopCoroutine(_runningCoroutines);
            }

            _request = null;

            _runningCoroutines = null;

            // Drops downloaded bytes that have not been saved.
            _loadedBundles.Clear();
        }

        private void FlushInternalState()
        {
            State = LoadState.None;

            _rootPath = string.Empty;
        }

        private IEnumerator LoadBundles()
        {
            State = LoadState.LoadMainBundle;

            _request = UnityWebRequest.Get(ResourcePathUtils.GetResourceMetaDataPath(_rootPath));
            _request.SendWebRequest();

            yield return LoadProcess(_request);

            State = LoadState.CheckLoadNeed;

            // The response status is not checked here; only the Inited test below decides whether
            // to go on.
            ResourceMetaData remoteMetaData = ResourceMetaData.LoadData(_request.downloadHandler.data);

            _request.Dispose();
            _request = null;

            if (remoteMetaData != null && remoteMetaData.Inited)
            {
                List<string> bundlesToLoad = new List<string>();

                List<string> bundlesToDelete = new List<string>();

                // Fills both lists as it compares; when it returns true, both lists are empty.
                if (IsBundlesEqualToLocal(remoteMetaData, bundlesToLoad, bundlesToDelete))
                {
                    _loadLogger.LogInfo("Remote bundles equals to local. No need to load");
                }
                else
                {
                    DeleteLocalBundles(bundlesToDelete);

                    yield return LoadRemoteBundles(bundlesToLoad);

                    SaveLoadedBundles();
                }

                // Saved even if some bundles failed to download or save; the next comparison
                // queues again any bundle whose file is missing.
                SaveMetaData(remoteMetaData);

                State = LoadState.Done;
            }
            else
            {
                _loadLogger.LogWarning("Cannot load main bundle!");
            }

            // Runs on both outcomes, releasing the request and the in-memory bytes.
            ClearAllOperations();

            OnLoadEnded?.Invoke();
        }

        private IEnumerator LoadProcess(UnityWebRequest request)
        {
            while (!request.isDone)
            {
                // Logs the URL and progress on every frame while the request is pending.
                _loadLogger.LogInfo(" # LoadingProcess: {0}:{1}",request.url, request.downloadProgress);
                yield return null;
            }

            _onLoadPing();
        }

        private void DeleteLocalBundles(List<string> bundlesToDelete)
        {
            State = LoadState.DeleteLocalBundles;

            if(bundlesToDelete.Count > 0)
            {
                for (int i = 0, count = bundlesToDelete.Count; i < count; i++)
                {
                    string deletePath = Path.Combine(ResourcePathUtils.PersistentAssetBundlesDirectory, bundlesToDelete[i]);
                    // Resolves the combined path and skips any name, for example one with ..
                    // segments, that would land outside the bundles directory.
                    if (!IsInsideBundlesDirectory(deletePath))
                    {
                        _loadLogger.LogWarning("Skip bundle outside of bundles directory: {0}", bundlesToDelete[i]);
                        continue;
                    }

                    File.Delete(deletePath);
                }
            }
        }

        private IEnumerator LoadRemoteBundles(List<string> bundlesToLoad)
        {
            State = LoadState.LoadBundles;

            for (int i = 0, count = bundlesToLoad.Count; i < count; i++)
            {
                // A name listed twice is downloaded only once.
                if (_loadedBundles.ContainsKey(bundlesToLoad[i]))
                    continue;
                _request = UnityWebRequest.Get(Path.Combine(_rootPath, bundlesToLoad[i]));
                _request.SendWebRequest();

                yield return LoadProcess(_request);

                // A failed download is logged and left out, so it is neither saved nor retried in
                // this run.
                if (!_request.isHttpError && !_request.isNetworkError)
                {
                    _loadedBundles.Add(bundlesToLoad[i], _request.downloadHandler.data);
                }
                else
                {
                    _loadLogger.LogWarning("Cannot load bundle: {0}", bundlesToLoad[i]);
                }

                _request.Dispose();
                _request = null;
            }
        }

        private void SaveLoadedBundles()
        {
            State = LoadState.SaveBundlesLocal;

            if (!Directory.Exists(ResourcePathUtils.PersistentAssetBundlesDirectory))
            {
                Directory.CreateDirectory(ResourcePathUtils.PersistentAssetBundlesDirectory);
            }

            foreach (var item in _loadedBundles)
            {
                string fullPath = Path.Combine(ResourcePathUtils.PersistentAssetBundlesDirectory, item.Key);
                if (!IsInsideBundlesDirectory(fullPath))
                {
                    _loadLogger.LogWarning("Skip bundle outside of bundles directory: {0}", item.Key);
                    continue;
                }

                // With '/' as the separator, a key such as levels/level1 splits into levels and
                // level1, and only levels is created as a directory before the file is written.
                var subDirs = item.Key.Split(Path.PathSeparator, Path.AltDirectorySeparatorChar);

                //Пропускаем последний, так как это файл, а не директория.
                string path = ResourcePathUtils.PersistentAssetBundlesDirectory;
                for (int i = 0, count = subDirs.Length - 1; i < count; i++)
                {
                    path = Path.Combine(path, subDirs[i]);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }

                // A failed write is logged inside SaveFile and the loop goes on with the next
                // bundle.
                SaveFile(item.Value, fullPath);
            }
        }

        /// <summary>
        /// Makes both paths absolute and compares them as an ordinal prefix; any exception from
        /// GetFullPath counts as outside.
        /// </summary>
        private static bool IsInsideBundlesDirectory(string path)
        {
            try
            {
                string root = Path.GetFullPath(ResourcePathUtils.PersistentAssetBundlesDirectory);
                // The trailing separator is added so that a sibling such as Bundles2 does not
                // match the root Bundles.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
                    !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }

                return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void SaveMetaData(ResourceMetaData remoteMetaData)
        {
            State = LoadState.SaveMetaData;

            // The local metadata file lives in the persistent bundles directory, at the same
            // relative path that is used for the remote one.
            remoteMetaData.SaveData(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.PersistentAssetBundlesDirectory));
            _loadLogger.LogInfo("Save remote meta data");
        }

        private bool SaveFile(byte[] data, string path)
        {
            try
            {
                File.WriteAllBytes(path, data);
                _loadLogger.LogInfo("Save bundle: {0}", path);
                return true;
            }
            catch (Exception e)
            {
                _loadLogger.LogWarning("Failed To Save Data to: " + path);
                _loadLogger.LogWarning("Error: " + e.Message);
                return false;
            }
        }

        private bool IsRequestSuccess(UnityWebRequest request)
        {
            return request.responseCode == 200;
        }

        /// <summary>
        /// Returns true only when local metadata exists and every bundle matches the remote one by
        /// name and hash, with its file on disk. Example: local {a, b} and remote {b, c} with
        /// different hashes for b puts a and b in bundlesToDelete, and b, c and the main bundle in
        /// bundlesToLoad.
        /// </summary>
        private bool IsBundlesEqualToLocal(ResourceMetaData remoteMetaData, List<string> bundlesToLoad, List<string> bundlesToDelete)
        {
            bool equal = true;

            if (remoteMetaData != null && remoteMetaData.Inited)
            {
                ResourceMetaData localMetaData = null;
                if (File.Exists(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.PersistentAssetBundlesDirectory)))
                {
                    localMetaData = ResourceMetaData.LoadData(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.PersistentAssetBundlesDirectory));
                }

                if (localMetaData != null && localMetaData.Inited)
                {
                    // Copied into a list so that matched names can be removed; what remains is new
                    // on the remote side.
                    List<string> remoteAssetBundleNames = new List<string>(remoteMetaData.GetAllAssetBundles());

                    string[] localAssetBundleNames = localMetaData.GetAllAssetBundles();
                    for (int i = 0, count = localAssetBundleNames.Length; i < count; i++)
                    {
                        string localBundleName = localAssetBundleNames[i];

                        if (remoteAssetBundleNames.Contains(localBundleName))
                        {
                            Hash128 hash = remoteMetaData.GetAssetBundleHash(localBundleName);
                            Hash128 localHash = localMetaData.GetAssetBundleHash(localBundleName);

                            // A bundle with an unchanged hash but no file on disk is also queued
                            // for download again.
                            if (hash != localHash || !File.Exists(Path.Combine(ResourcePathUtils.PersistentAssetBundlesDirectory, localBundleName)))
                            {
                                bundlesToDelete.Add(localBundleName);
                                bundlesToLoad.Add(localBundleName);
                                equal = false;
                            }

                            remoteAssetBundleNames.Remove(localBundleName);
                        }
                        else
                        {
                            bundlesToDelete.Add(localBundleName);
                            equal = false;
                        }
                    }

                    bundlesToLoad.AddRange(remoteAssetBundleNames);

                    if (!equal && !bundlesToLoad.Contains(ResourcePathUtils.MainAssetBundleName))
                    {
                        bundlesToLoad.Add(ResourcePathUtils.MainAssetBundleName);
                    }
                }
                else
                {
                    // With no usable local metadata, every remote bundle is downloaded and nothing
                    // is deleted.
                    bundlesToLoad.AddRange(remoteMetaData.GetAllAssetBundles());
                    if (!bundlesToLoad.Contains(ResourcePathUtils.MainAssetBundleName))
                    {
                        bundlesToLoad.Add(ResourcePathUtils.MainAssetBundleName);
                    }

                    equal = false;
                }

                // Any pending change forces the main bundle into the load list.
                if (bundlesToLoad.Count > 0 || bundlesToDelete.Count > 0)
                {
                    if (!bundlesToLoad.Contains(ResourcePathUtils.MainAssetBundleName))
                    {
                        bundlesToLoad.Add(ResourcePathUtils.MainAssetBundleName);
                    }
                    equal = false;
                }
            }

            return equal;
        }
    }
}
