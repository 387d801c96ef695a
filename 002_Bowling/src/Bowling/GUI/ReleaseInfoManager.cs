using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Information window for the release settings, opened from the release window.
	/// </summary>
	public class ReleaseInfoManager : FloatinMenuWnd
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
