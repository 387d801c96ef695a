/*
 * Starts the client against a test server and follows the core loop state machine from InitState
 * to MainMenuState, then on to the game server connection. Other tests check that unreadable saved
 * settings do not stop the start, and watch the loading screen's percentage label until the game
 * scene is active. Private fields and statics are read and reset by reflection through GetField
 * and SetStatic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Core;
using Client.CoreLoop;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 1 and 2: the player's start through the loading screen to the main menu.</summary>
public class StartTests : ClientGameTest
{
    [Fact]
    public void StartReachesMainMenuAndWakesTheSceneManagers()
    {
        StartServer();
        StartGame(0);
        var loop = UnityEngine.Object.FindObjectOfType<MonoCoreLoop>();
        // The state machine is a private field of MonoCoreLoop, so it is read by reflection.
        var machine = (CoreLoopStateMachine)GetField(loop, "_coreLoopSM");
        var changes = new List<(CoreLoopState, CoreLoopState)>();
        bool initEnded = false;
        // Handlers are attached before any frames run, so the Init to MainMenu change is captured.
        machine.StateWillChange += (from, to) => changes.Add((from, to));
        machine.OnInitializationEnded += () => initEnded = true;
        Assert.IsType<InitState>(GetField(machine, "_currentState"));

        // RunUntil reports whether the condition came true while frames ran.
        Assert.True(RunUntil(() => GetField(machine, "_currentState") is MainMenuState));
        // Exactly one transition is expected, with no intermediate state.
        Assert.Equal(new[] { (CoreLoopState.Init, CoreLoopState.MainMenu) }, changes);
        Assert.True(initEnded);
        Assert.Equal(Constance.GAME_SCANE_NAME, SceneManager.GetActiveScene().name);
        // InitState.OnExit dropped its scene handler (only the empty starting handler is left).
        Assert.Single(((Delegate)GetField(machine, "OnScenelWasLoaded")).GetInvocationList());
        // MainMenuState.OnEnter woke the managers the scene's finder points at.
        Assert.Same(machine.SceneObjectsFinder.ClientSideManager, ClientSideManager._instance);
        Assert.Same(machine.SceneObjectsFinder.Connector, Connector._instance);
        // The engine's Start of ClientSideManager starts the connect sequence; Connector.Update follows it to the game server.
        Assert.True(RunUntil(() => Server.Connections.Any(c => c.AppName == "MySeltenorServer"), ConnectFrames));
        Assert.NotNull(ClientSideManager.dailyCash);
    }

    [Fact]
    public void UnreadableSavedSettingsFallBackToTheBundledOnes()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        // The XML is cut off mid-attribute, so it cannot be parsed.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.xml"), "<ConfigurationData ServerAdress=");
        // Clearing the singleton forces the configuration to be read again from disk; the finally
        // clears it again so later tests do not keep whatever this start loaded.
        SetStatic(typeof(ProjectConfiguration), "_instance", null);
        try
        {
            // The test passes if starting and connecting completes without throwing.
            StartConnected();
        }
        finally { SetStatic(typeof(ProjectConfiguration), "_instance", null); }
    }

    [Fact]
    public void LoadingScreenShowsProgressThenLoadsTheGameScene()
    {
        // firstLoad is set to true before the scene starts so the loading screen does not see a
        // value left behind by an earlier test.
        SetStatic(typeof(Loading), "firstLoad", true);
        StartGame(1);
        var loading = UnityEngine.Object.FindObjectOfType<Loading>();
        var label = loading.loadingLabel;
        var shown = new List<string>();
        Assert.True(RunUntil(() =>
        {
            // A label text is added only when it is non-empty and differs from the last one
            // recorded, so each distinct reading appears once in order.
            if (!string.IsNullOrEmpty(label.text) && (shown.Count == 0 || shown[^1] != label.text)) shown.Add(label.text);
            return SceneManager.GetActiveScene().name == Constance.GAME_SCANE_NAME;
        }));

        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(Client.ResourceSystem.ResourceSystem.Instance.Inited);
        Assert.NotEmpty(shown);
        // Every reading must look like "45%": digits followed by a percent sign.
        Assert.All(shown, s => Assert.Matches(new Regex(@"^\d+%$"), s));
        var values = shown.Select(s => int.Parse(s.TrimEnd('%'))).ToList();
        // Pairs of neighbouring readings must never decrease, for example 10, 40, 40, 90.
        Assert.True(values.Zip(values.Skip(1), (a, b) => a <= b).All(x => x));
        Assert.InRange(values[^1], 0, 90);
        // Unity's overloaded comparison reports a destroyed object as null, so this shows the
        // loading screen was destroyed with its scene.
        Assert.True(loading == null);
    }
}
