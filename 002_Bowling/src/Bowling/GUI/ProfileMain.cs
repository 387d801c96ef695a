using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// The player's own profile window, opened from the top menu.
	/// </summary>
	public class ProfileMain : FloatinMenuWnd
	{
		public override void connectionStateChange()
		{
		}
		public override void Hide()
		{
		}
		public override void Init()
		{
		}
		public override void Refresh()
		{
		}
	}
}
