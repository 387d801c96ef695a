/*
 * A floating menu window whose overrides are all empty; opening and closing run only the base
 * class steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class wnd_PlayNow_ChangeMode : FloatinMenuWnd {

    

	public wnd_PlayNow_ChangeMode() {
		
	}

	public override void Init()
	{
	}

	public override void Hide()
	{
			
	}
	public override void Refresh()
	{

	}
    public override void connectionStateChange()
    {

    }
}
