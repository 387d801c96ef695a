using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Information window for gloves, opened from the info button of the glove lists.
	/// </summary>
	public class GlovesInformation : FloatinMenuWnd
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
