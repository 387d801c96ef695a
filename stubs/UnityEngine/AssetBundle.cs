// Stand-in for the Unity engine (UnityEngine): asset bundles. A bundle is named after the file it came from and holds no assets.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal static AssetBundle Named(string path) { return new AssetBundle { name = Path.GetFileName(path) }; }

        /// <summary>Null when no file is at the path.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            // Any existing file becomes a bundle here without being read, whereas Unity gives null
            // for a file that is not a valid bundle.
            return Named(path);
        }

        /// <summary>
        /// This completes at once, unlike Unity, where the load finishes over later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }

        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }

        public void Unload(bool unloadAllLoadedObjects) { }

        public string[] GetAllAssetNames() { return new string[0]; }

        public T LoadAsset<T>(string name) where T : Object { return null; }

        public Object[] LoadAssetWithSubAssets(string name) { return new Object[0]; }

        public Object mainAsset => null;

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(null); }

        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name) { return new AssetBundleRequest(null); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; Complete(); }
        public AssetBundle assetBundle { get; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset) { this.asset = asset; Complete(); }
        public Object asset { get; }
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    /// <summary>The bundle list of a build; nothing here gives one with bundles.</summary>
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }
}
