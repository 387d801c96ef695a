// Stand-in for the game's scene files (Loading, Game3).
// Only the objects the start code looks up there, with their serialized fields set as scene loading sets them.
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameScenes
{
    public static void Build(Scene scene)
    {
        if (scene.name == Client.Core.Constance.INITIAL_SCANE_NAME)
        {
            var loading = new GameObject("Loading").AddComponent<Loading>();
            loading.canvas = loading.gameObject.AddComponent<Canvas>();
            loading.loadingLabel = new GameObject("LoadingLabel").AddComponent<UnityEngine.UI.Text>();
            loading.loadingLabel.transform.SetParent(loading.transform);
        }
        else if (scene.name == Client.Core.Constance.GAME_SCANE_NAME)
        {
            var data = new GameObject("DataObject").AddComponent<DataObject>();
            FillData(data);
            var debugUI = new GameObject("DebugUI");
            debugUI.AddComponent<Canvas>();
            Set(debugUI.AddComponent<DebugUI>(), "_fpsCaunter", debugUI.AddComponent<UnityEngine.UI.Text>());
            var finder = new GameObject("SceneObjectsFinder").AddComponent<SceneObjectsFinder>();
            var menu = new GameObject("FloatingMenu").AddComponent<FloatingMenu>();
            menu.TopMenuHolder = Wired<Bowling.GUI.TopMenuHolder>("TopMenuHolder");
            Wired<Processing>("Processing");
            Set(finder, "_floatingMenu", menu);
            Set(finder, "_runPsycsTest", new GameObject("RunPsycsTest").AddComponent<RunPsycsTest>());
            Set(finder, "_connector", new GameObject("Connector").AddComponent<Connector>());
            Set(finder, "_clientSideManager", new GameObject("ClientSideManager").AddComponent<ClientSideManager>());
            Set(finder, "_itemBuyHelper", new GameObject("ItemBuyHelper").AddComponent<ItemBuyHelper>());
        }
    }

    /// <summary>The data files the scene's DataObject holds, from 002_Bowling/Resources/Data.</summary>
    public static void FillData(DataObject data)
    {
        string dir = Path.Combine(PlayerHost.ResourcesFolder, "Data");
        foreach (FieldInfo f in typeof(DataObject).GetFields())
            if (f.FieldType == typeof(TextAsset)) f.SetValue(data, Text(Path.Combine(dir, f.Name + ".txt")));
        foreach (string file in Directory.GetFiles(Path.Combine(dir, "OilDatas")))
            data.OilDatas.Add(new OilData { OilName = Path.GetFileNameWithoutExtension(file), TextAsset = Text(file) });
    }

    static TextAsset Text(string path)
    {
        var asset = new TextAsset(File.ReadAllText(path));
        asset.name = Path.GetFileNameWithoutExtension(path);
        return asset;
    }

    /// <summary>A scene object whose references (objects and components) are set to plain objects of their own before it wakes.</summary>
    static T Wired<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, new GameObject(f.Name).AddComponent(f.FieldType));
        }
        go.SetActive(true);
        return c;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
