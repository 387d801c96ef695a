using Models;
using UnityEngine.UI;

namespace Bowling.GUI
{
	/// <summary>
	/// Information window for a ball of the shop.
	/// </summary>
	public class CurrentBaLLInformationProshop : FloatinMenuWnd
	{
		/// <summary>
		/// Set by the caller before the window opens.
		/// </summary>
		public static mdl_Shop_Item_Ball infoItem;
		public Text ballname;
		public Text Information;

		public override void connectionStateChange()
		{
		}
		public override void Hide()
		{
		}
		public override void Init()
		{
			ballname.text = SpriteTextHelper.GetTextFromXMLByKey(infoItem.itm_name);
			Information.text = SpriteTextHelper.GetTextFromXMLByKey(infoItem.itm_name + "_disc");
		}
		public override void Refresh()
		{
		}
	}
}
