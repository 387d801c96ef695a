using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Popup that offers to unlock an item; while it is the current window a shortage of
	/// money opens PopupBuyMoney instead of the plain no-money popup.
	/// </summary>
	public class PopupUnLock : FloatinMenuWnd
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
