/*
 * Declares a floating-menu window whose lifecycle overrides do nothing.
 */
using UnityEngine;
using Models;
namespace Bowling.GUI
{
	public  class BallInformation : FloatinMenuWnd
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
}
