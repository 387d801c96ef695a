using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugPanelTests : GameTest
{
    [Fact]
    public void DebugUiCountsFramesPerSecondAfterWaitingItsInterval()
    {
        // The player's start: MainMenuState.OnEnter calls DebugUI.Init with config's DebugUIEnable (true).
        Program.Start();
        Assert.True(RunUntil(() => Object.FindObjectOfType<DebugUI>() != null));
        var debugUI = Object.FindObjectOfType<DebugUI>();
        var label = (Text)GetField(debugUI, "_fpsCaunter");
        Assert.True(RunUntil(() => !string.IsNullOrEmpty(label.text), 600));

        // The coroutine yields WaitForSeconds(frequency) before each write; a new frequency counts from the next wait on.
        debugUI.frequency = 1f;
        label.text = "";
        Assert.True(RunUntil(() => !string.IsNullOrEmpty(label.text), 600));
        label.text = "";
        float start = Time.time;
        Assert.True(RunUntil(() => !string.IsNullOrEmpty(label.text), 600));

        Assert.InRange(Time.time - start, 0.99f, 1.05f);
        Assert.StartsWith("60 fps ", label.text);
        Assert.Equal(60, debugUI.FramesPerSec);
        Assert.True(debugUI.GetComponent<Canvas>().enabled);
    }
}
