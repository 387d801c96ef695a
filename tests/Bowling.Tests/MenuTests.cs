/*
 * Drives the FloatingMenu window stack and the PopupController queue on bare scene objects wired
 * by SceneUI. The menu test opens windows in order and checks the current window, the history
 * (newest first), the navigation bar's back flag and previous label, and which window canvases are
 * enabled. It then goes back, opens a window without stacking it, and closes with a window queued
 * to open. The popup test queues two tech popups, dismisses them by their buttons and checks that
 * only the front one is on screen.
 */
using System.Linq;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    public MenuTests() => LoadGameData();

    [Fact]
    public void FloatingMenuKeepsAWindowStackThroughOpenBackAndClose()
    {
        var menu = SceneUI.Menu(Inactive("FloatingMenu").AddComponent<FloatingMenu>(), new[] { typeof(ProfileMain), typeof(HTHFriends), typeof(HTHPreGame) });
        var nav = menu.navigationmanager;
        // isShow is static, so the test sets it explicitly; while it is false, showWindow opens
        // nothing.
        FloatingMenu.isShow = false;
        menu.showWindow(typeof(ProfileMain));
        Assert.Null(menu.cWindow); // nothing opens while the menu is hidden

        FloatingMenu.isShow = true;
        menu.SetDontShowDisconnect();
        menu.Show_Profile_Top_Menu(); // the top menu's profile button
        Assert.IsType<ProfileMain>(menu.cWindow);
        Assert.False(nav.DisplayBack);
        Assert.Equal("ProfileMain#Icon", nav.Title.text);
        Assert.True(menu.cWindow.transform.parent.GetComponent<Canvas>().enabled);

        menu.showWindow(typeof(HTHFriends));
        menu.showWindow(typeof(HTHPreGame));
        menu.showWindow(typeof(HTHPreGame)); // already current: no second entry
        Assert.IsType<HTHPreGame>(menu.cWindow);
        // History lists the earlier windows newest first: HTHFriends was pushed after ProfileMain,
        // and the repeated HTHPreGame added nothing.
        Assert.Equal(new[] { "HTHFriends", "ProfileMain" }, menu.history.Select(w => w.label));
        Assert.Equal("HTHFriends", nav.previosLabel);
        Assert.False(menu.getWindow(typeof(ProfileMain)).transform.parent.GetComponent<Canvas>().enabled);

        menu.back();
        Assert.IsType<HTHFriends>(menu.cWindow);
        Assert.Equal("ProfileMain", nav.previosLabel);
        Assert.True(nav.DisplayBack);

        menu.showWindowWithoutStack(typeof(HTHPreGame)); // not pushed: back skips it
        Assert.Single(menu.history);
        // openWndOnClose names the window that closeClick opens after emptying the history; the
        // asserts below show it is reset to null afterwards.
        menu.openWndOnClose = typeof(ProfileMain);
        menu.closeClick();
        Assert.IsType<ProfileMain>(menu.cWindow);
        Assert.Empty(menu.history);
        Assert.Null(menu.openWndOnClose);
    }

    [Fact]
    public void PopupControllerShowsQueuedPopupsOneAtATime()
    {
        var popups = Popups(pc =>
        {
            var tech = pc.techPopup = PopupPrefab<PopupTech>();
            tech.txt = tech.gameObject.AddComponent<Text>();
            tech.btn = MakeButton(tech.gameObject);
        }); // OnEnable starts an empty queue
        var canvas = popups.transform.parent;

        popups.CreateTech("first");
        popups.CreateTech("second");

        var first = (PopupTech)popups.PopupList[0];
        var second = (PopupTech)popups.PopupList[1];
        Assert.Equal("first", first.txt.text);
        Assert.Equal(Vector3.zero, first.transform.localPosition);
        Assert.Equal(new Vector3(5000, 0, 0), second.transform.localPosition); // parked off screen
        Assert.True(popups.blur.activeSelf);
        Assert.True(canvas.GetComponent<Canvas>().enabled);

        // Dismissing the front popup removes it from PopupList and moves the next one to the
        // origin; dismissing the last one hides the blur and disables the canvas.
        first.btn.onClick.Invoke();
        Assert.Same(second, Assert.Single(popups.PopupList));
        Assert.Equal(Vector3.zero, second.transform.localPosition);

        second.btn.onClick.Invoke();
        Assert.Empty(popups.PopupList);
        Assert.False(popups.blur.activeSelf);
        Assert.False(canvas.GetComponent<Canvas>().enabled);
    }
}
