using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugPanelTests : GameTest
{
    [Fact]
    public void DebugUiShowsTheFramesPerSecondItCounts()
    {
        // The player's start: MainMenuState.OnEnter calls DebugUI.Init with config's DebugUIEnable (true).
        Program.Start();
        Assert.True(RunUntil(() => Object.FindObjectOfType<DebugUI>() != null));
        var debugUI = Object.FindObjectOfType<DebugUI>();
        Assert.True(debugUI.GetComponent<Canvas>().enabled);

        // The coroutine waits its interval, then writes the count.
        var label = (Text)GetField(debugUI, "_fpsCaunter");
        Assert.True(RunUntil(() => !string.IsNullOrEmpty(label.text), 600));
        Assert.True(debugUI.FramesPerSec > 0);
        Assert.StartsWith(debugUI.FramesPerSec + " fps ", label.text);
    }
}
