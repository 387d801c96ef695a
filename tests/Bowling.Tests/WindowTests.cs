using System;
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WindowTests : GameTest
{
    // The window types the menu itself opens by type (FloatingMenu.cs) that open with their scene UI given; the other
    // nine need game state on opening (a found match, the active quest, the shop config, a live connection, a played
    // session, the ball in hand, the started purchase helper).
    static readonly Type[] MenuWindows =
    {
        typeof(HTHPreGame), typeof(PopupBuyMoney), typeof(PopupOffline), typeof(HTHFriends), typeof(BuyCoinsManager),
        typeof(BuyChipsManager), typeof(ProfileMain), typeof(ProshopManager), typeof(SettingsManager),
        typeof(ArsenalPinManager), typeof(ArsenalGlovesManager), typeof(ArsenalBootsManager),
    };

    public WindowTests() => LoadGameData();

    [Fact]
    public void FloatingMenuOpensEachWindowItNamesByType()
    {
        var menuGo = new GameObject("FloatingMenu");
        menuGo.SetActive(false);
        var menu = menuGo.AddComponent<FloatingMenu>();
        SceneUI.Wire(menu);
        menu.windows = new List<FloatinMenuWnd>();
        foreach (var type in MenuWindows) SceneUI.AddWindow(menu, type);
        var lanes = new GameObject("InventaryData"); // the lane scene's inventory display, which the arsenal windows use
        lanes.SetActive(false);
        SceneUI.Wire(lanes.AddComponent<InventaryData>());
        lanes.SetActive(true);
        menu.history = new Stack<FloatinMenuWnd>();
        FloatingMenu.isShow = true;
        menu.SetDontShowDisconnect();

        var opened = new List<string>();
        foreach (var type in MenuWindows)
        {
            var previous = menu.cWindow;
            int depth = menu.history.Count;
            menu.showWindow(type);
            Assert.IsType(type, menu.cWindow);
            Assert.True(menu.cWindow.transform.parent.GetComponent<Canvas>().enabled);
            if (previous != null && previous.needSave) Assert.Same(previous, menu.history.Peek());
            else Assert.Equal(depth, menu.history.Count);
            opened.Add(menu.cWindow.label);
        }
        Assert.Equal(MenuWindows.Select(t => t.Name), opened);
        Assert.Equal(MenuWindows.Length - 1, menu.history.Count(w => w != null));
    }
}
