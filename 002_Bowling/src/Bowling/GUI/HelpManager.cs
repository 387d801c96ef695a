using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Help window opened from the main lobby.
	/// </summary>
	public class HelpManager : FloatinMenuWnd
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
