using Common;
using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Offers more money of the currency that was short: chips for CT_GAME1, coins otherwise.
	/// </summary>
	public class PopupBuyMoney : FloatinMenuWnd
	{
		/// <summary>
		/// Currency that was short; the caller sets it before the window is shown.
		/// </summary>
		public static COST_TYPE isChips;
		public GameObject chips;
		public GameObject coins;

		public override void connectionStateChange()
		{
		}
		public override void Hide()
		{
		}
		public override void Init()
		{
			Refresh();
		}
		public override void Refresh()
		{
			chips.SetActive(isChips == COST_TYPE.CT_GAME1);
			coins.SetActive(isChips != COST_TYPE.CT_GAME1);
		}
	}
}
