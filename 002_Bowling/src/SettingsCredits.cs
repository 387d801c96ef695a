/*
 * Menu window whose four overrides are empty, adding no behaviour of its own.
 */
using UnityEngine;

public class SettingsCredits : FloatinMenuWnd 
{
	public override void Refresh ()
	{
		
	}

	public override void Init ()
	{
		
	}

	public override void Hide ()
	{
		
	}

	public override void connectionStateChange ()
	{
		
	}
}
