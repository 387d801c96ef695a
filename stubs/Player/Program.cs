// Stand-in for the Unity player: the host's part of starting the game.
// It does what the engine does when it starts the game and no more: calls the [RuntimeInitializeOnLoadMethod]
// methods, loads the first scenes (creating only the objects the game's start code looks up there, with their
// serialized fields set as scene loading sets them), runs frames, then sends OnApplicationQuit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 600;
        double seconds = 0;
        string data = Path.Combine(AppContext.BaseDirectory, "PlayerData");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            else if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            else if (args[i] == "--data") data = args[i + 1];
        }
        // The game's parsers read numbers with the current culture, as the engine's runtime gives it: invariant.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Directory.CreateDirectory(data);
        PlayerHost.DataFolder = data;
        if (Array.IndexOf(args, "--no-server") < 0)
            new GameServer.GameServerStandIn(ProjectConfiguration.Instance.ConfigurationData.ServerAdress,
                (byte)OperationCodes.MASTER_JOIN, (byte)ParameterCode.SERVER_ADRESS, (byte)ParameterCode.SERVER_TOKEN);
        Start();
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int n = 0; seconds > 0 ? clock.Elapsed.TotalSeconds < seconds : n < frames; n++)
        {
            PlayerHost.Frame();
            if (seconds > 0) System.Threading.Thread.Sleep((int)(PlayerHost.FrameTime * 1000));
        }
        PlayerHost.Quit();
        return 0;
    }

    /// <summary>Loads the game the way the engine does: the BeforeSceneLoad methods, the first scene, then the AfterSceneLoad ones.</summary>
    public static void Start()
    {
        PlayerHost.Scenes.Clear();
        PlayerHost.Scenes.Add(Client.Core.Constance.INITIAL_SCANE_NAME);
        PlayerHost.Scenes.Add(Client.Core.Constance.GAME_SCANE_NAME);
        PlayerHost.BuildScene = GameScenes.Build;
        var methods = typeof(DataObject).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() })
            .Where(x => x.a != null).ToList();
        foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) x.m.Invoke(null, null);
        SceneManager.LoadScene(PlayerHost.Scenes[0]);
        foreach (var x in methods.Where(x => x.a.loadType != RuntimeInitializeLoadType.BeforeSceneLoad)) x.m.Invoke(null, null);
    }
}
