using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Information window for pins, opened from the info button of the pin lists.
	/// </summary>
	public class PinsInformation : FloatinMenuWnd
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
