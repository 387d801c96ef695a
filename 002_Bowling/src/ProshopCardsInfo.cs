/*
 * Window whose four overrides are empty, so it adds no behaviour.
 */
using UnityEngine;

public class ProshopCardsInfo : FloatinMenuWnd 
{
	public override void connectionStateChange ()
	{
	}

	public override void Hide ()
	{
	}

	public override void Init ()
	{
	}

	public override void Refresh ()
	{
	}
}
