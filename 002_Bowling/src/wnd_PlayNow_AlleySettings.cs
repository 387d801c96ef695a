/*
 * A floating menu window that, on open, shows the portrait state matching each stored setting for
 * sound, foul, oil pattern and bumpers. Init just calls Refresh, which can run again to resync.
 */
using UnityEngine;

public class wnd_PlayNow_AlleySettings : FloatinMenuWnd
{
    public FloatinMenuWnd.toggleButton[] sound;
    public FloatinMenuWnd.toggleButton[] foul;
    public FloatinMenuWnd.toggleButton[] oil;
    public FloatinMenuWnd.toggleButton[] bumpers;

    public wnd_PlayNow_AlleySettings() {

    }

    public override void Init()
    {
        Refresh();
    }

    public override void Hide()
    {

    }
    public override void Refresh()
    {
        manageSound(sound);
        manageFoul(foul);
        manageOil(oil);
        manageBumpers(bumpers);
    }
    public override void connectionStateChange()
    {

    }
}
