using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bowling.GUI;
using Client.Core;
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

    public WindowTests()
    {
        typeof(Director).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameScenes.FillData(new GameObject("DataObject").AddComponent<DataObject>());
    }

    [Fact]
    public void FloatingMenuOpensEachWindowItNamesByType()
    {
        var menuGo = new GameObject("FloatingMenu");
        menuGo.SetActive(false);
        var menu = menuGo.AddComponent<FloatingMenu>();
        SceneUI.Wire(menu);
        menu.windows = new List<FloatinMenuWnd>();
        foreach (var type in MenuWindows)
        {
            var canvas = new GameObject(type.Name + "Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            var go = new GameObject(type.Name);
            go.SetActive(false);
            go.transform.SetParent(canvas.transform);
            var wnd = (FloatinMenuWnd)go.AddComponent(type);
            wnd.label = type.Name;
            wnd.floatingMenu = menu;
            SceneUI.Wire(wnd);
            go.SetActive(true);
            menu.windows.Add(wnd);
        }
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

/// <summary>Sets a component's unassigned serialized engine-object references as a scene would: blank objects.</summary>
static class SceneUI
{
    public static void Wire(Component c, int depth = 0)
    {
        for (var t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    || f.FieldType.IsAbstract || (UnityEngine.Object)f.GetValue(c) != null) continue;
                object value;
                if (f.FieldType == typeof(GameObject)) value = Child(c, f.Name);
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    var go = Child(c, f.Name);
                    go.SetActive(false);
                    var part = go.AddComponent(f.FieldType);
                    if (depth < 3) Wire(part, depth + 1);
                    go.SetActive(true);
                    value = part;
                }
                else if (f.FieldType.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(f.FieldType);
                else continue;
                f.SetValue(c, value);
            }
    }

    static GameObject Child(Component c, string name)
    {
        var go = new GameObject(name.TrimStart('_'));
        go.transform.SetParent(c.transform);
        return go;
    }
}
