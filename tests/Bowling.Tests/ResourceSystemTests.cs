/*
 * Runs ResourceSystem.Init against local folders that stand in for a bundle server and checks what
 * it copies, saves and can load afterwards. The constructor records every OnResourceSystemInited
 * result and every load ping in lists, so a test waits for the first init result and then reads
 * whether it succeeded. Map builds manifest entries whose single asset is the bundle's name plus
 * .prefab, with nested dependencies. The later tests write a manifest and one file per bundle into
 * a cdn folder and pass that folder as the URL.
 */
using System.Collections.Generic;
using System.IO;
using Client.ResourceSystem;
using UnityEngine;
using Xunit;

public class ResourceSystemTests : GameTest
{
    /// <summary>
    /// Init results arrive through the event, and a second Init adds a second entry, which is why
    /// tests clear this before initing again.
    /// </summary>
    readonly List<bool> inited = new List<bool>();
    readonly List<int> pings = new List<int>();

    public ResourceSystemTests()
    {
        ResourceSystem.Instance.OnResourceSystemInited += inited.Add;
        ResourceSystem.Instance.OnLoadOperationPing += pings.Add;
    }

    /// <summary>A bundle of the manifest holding one asset, name.prefab.</summary>
    static ResourceBundleMap Map(string name, bool onPurpose, params ResourceBundleMap[] deps) => new ResourceBundleMap
    {
        Name = name, Hash = "0123456789abcdef0123456789abcdef", Size = 1, LoadOnPurpose = onPurpose,
        Assets = new[] { new ResourceData { BundleName = "assets/" + name + ".prefab", FileName = name + ".prefab", Size = 1 } },
        Dependencies = deps
    };

    [Fact]
    public void InitCopiesTheShippedManifestToPersistentStorageAndReportsInited()
    {
        // As Loading and InitState build it from config.xml: no remote URL, copy local bundles.
        var config = ProjectConfiguration.Instance.ConfigurationData;
        // LocalBundles is true only when config.xml gives no remote URL.
        ResourceSystem.Instance.Init(new ResourceInitData
        {
            URL = config.RemoteBundlesURL,
            LocalBundles = string.IsNullOrEmpty(config.RemoteBundlesURL),
            CopyLocalBundles = config.CopyLocalBundles
        });

        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { true }, inited);
        Assert.True(ResourceSystem.Instance.Inited);
        Assert.NotEmpty(pings);
        // The manifest is saved under persistentDataPath/AssetBundles as ResourceMeta.mdt, marked
        // as inited. Its bundle list is empty, so no asset can be found.
        var saved = ResourceMetaData.LoadData(Path.Combine(Application.persistentDataPath, "AssetBundles", "ResourceMeta.mdt"));
        Assert.True(saved.Inited);
        Assert.Empty(saved.Bundles);
        Assert.False(ResourceSystem.Instance.IsAssetExist("cell.prefab"));
    }

    [Fact]
    public void RemoteBundlesAreDownloadedSavedAndLoadedAtInit()
    {
        string server = Path.Combine(DataFolder, "cdn");
        Directory.CreateDirectory(server);
        new ResourceMetaData
        {
            Bundles = new[]
            {
                new ResourceBundleMap
                {
                    // Size 3 matches the three bytes written for this bundle below.
                    Name = "ui", Hash = "0123456789abcdef0123456789abcdef", Size = 3,
                    Assets = new[] { new ResourceData { BundleName = "assets/ui/cell.prefab", FileName = "cell.prefab", Size = 3 } },
                    Dependencies = new ResourceBundleMap[0]
                }
            }
        }.SaveData(Path.Combine(server, "ResourceMeta.mdt"));
        File.WriteAllBytes(Path.Combine(server, "ui"), new byte[] { 1, 2, 3 });
        // Besides one file per bundle, the server folder also serves a file named AssetBundles.
        File.WriteAllBytes(Path.Combine(server, "AssetBundles"), new byte[] { 4 });

        ResourceSystem.Instance.Init(new ResourceInitData { URL = server });

        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { true }, inited);
        string local = Path.Combine(Application.persistentDataPath, "AssetBundles");
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(local, "ui")));
        Assert.True(File.Exists(Path.Combine(local, "ResourceMeta.mdt")));
        // The asset is listed as cell.prefab, so finding Cell.prefab shows the name lookup ignores
        // case, while an unlisted name is not found.
        Assert.True(ResourceSystem.Instance.IsAssetExist("Cell.prefab"));
        Assert.False(ResourceSystem.Instance.IsAssetExist("other.prefab"));

        // A bundle lost on the device (its save failed) is fetched again at the next init.
        File.Delete(Path.Combine(local, "ui"));
        inited.Clear();
        ResourceSystem.Instance.Init(new ResourceInitData { URL = server });
        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.True(File.Exists(Path.Combine(local, "ui")));
    }

    [Fact]
    public void LocalAndSimulatedManifestsDecideWhetherInitSucceeds()
    {
        // Local bundles read the manifest straight from the streaming assets folder.
        ResourceSystem.Instance.Init(new ResourceInitData { LocalBundles = true });
        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { true }, inited);

        // Simulated bundles read the build output folder's manifest; there is none, so init fails.
        inited.Clear();
        // With no manifest in the build output folder, init reports false, Inited stays false and
        // a load returns null instead of throwing.
        ResourceSystem.Instance.Init(new ResourceInitData { SimulateBundles = true });
        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { false }, inited);
        Assert.False(ResourceSystem.Instance.Inited);
        Assert.Null(ResourceSystem.Instance.LoadAsset<GameObject>("cell.prefab"));
    }

    [Fact]
    public void TwoBundlesSharingADependencyLoadItOnce()
    {
        string server = Path.Combine(DataFolder, "cdn");
        Directory.CreateDirectory(server);
        // a and b each list their own copy of the shared map, so shared is reached twice during
        // init.
        new ResourceMetaData { Bundles = new[] { Map("a", false, Map("shared", false)), Map("b", false, Map("shared", false)) } }.SaveData(Path.Combine(server, "ResourceMeta.mdt"));
        foreach (var name in new[] { "a", "b", "shared", "AssetBundles" }) File.WriteAllBytes(Path.Combine(server, name), new byte[] { 1 });

        ResourceSystem.Instance.Init(new ResourceInitData { URL = server });

        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { true }, inited);
        Resource? shared = null;
        // shared.prefab is the asset of the dependency bundle itself, so a non-empty result shows
        // that bundle loaded despite being reached twice.
        ResourceSystem.Instance.LoadResourceAsync("shared.prefab", ResourceType.GameObject, r => shared = r);
        Assert.True(RunUntil(() => shared != null));
        Assert.False(shared.Value.IsEmpty());
    }

    [Fact]
    public void BundleLeftForLaterAndABundleReachedTwiceLoadAndAnAssetCanBeAskedForAgainFromItsCallback()
    {
        string server = Path.Combine(DataFolder, "cdn");
        Directory.CreateDirectory(server);
        // The first bundle is loaded only when asked for; its dependency still loads at init. The ui bundle
        // reaches base twice, directly and through skin.
        new ResourceMetaData { Bundles = new[] { Map("later", true, Map("base", false)),
            Map("ui", false, Map("base", false), Map("skin", false, Map("base", false), Map("font", false))) } }.SaveData(Path.Combine(server, "ResourceMeta.mdt"));
        foreach (var name in new[] { "later", "base", "ui", "skin", "font", "AssetBundles" }) File.WriteAllBytes(Path.Combine(server, name), new byte[] { 1 });

        ResourceSystem.Instance.Init(new ResourceInitData { URL = server });

        Assert.True(RunUntil(() => inited.Count > 0));
        Assert.Equal(new[] { true }, inited);
        Resource? again = null;
        // The second request for later.prefab is made from inside the first one's callback, while
        // that load is still being reported.
        ResourceSystem.Instance.LoadResourceAsync("later.prefab", ResourceType.GameObject,
            r => ResourceSystem.Instance.LoadResourceAsync("later.prefab", ResourceType.GameObject, r2 => again = r2));
        Assert.True(RunUntil(() => again != null));
        Assert.False(again.Value.IsEmpty());
        Assert.False(ResourceSystem.Instance.LoadResource("ui.prefab", ResourceType.GameObject).IsEmpty());
    }
}
