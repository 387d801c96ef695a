/*
 * Shows the details of one owned ball, such as condition, stat bars and icons, for the item placed
 * in the static `infoItem`. `infoItem` must be set before the window is opened. From this window,
 * `Setup` opens the `ReleaseManager` window for the same ball.
 */
using System.Collections.Generic;
using Models;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Common;
namespace Bowling.GUI
{
    public class CurrentBaLLInformationArsenal : FloatinMenuWnd
    {
		/// <summary>
		/// Must hold a `mdl_Item_Ball` before `Init` or `Setup` runs, because both cast it.
		/// </summary>
		public static object infoItem;
		public Button btn;
		public DrillingDots power;
		public DrillingDots hook;
		public DrillingDots length;
		public Text Capibility;
		public Text Information;
		public Text ballname;
		public LoadDLCIconuGUI[] icons;
		public OilLabel[] oils;

		public GameObject forNotSpare;
		public override void connectionStateChange()
		{
		}
		public override void Hide()
		{
		}
		public override void Init()
		{
			InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, string.Empty);
			var item = (mdl_Item_Ball)infoItem;
			var shopItem = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(item.item_id, GameModes.COMPETE, GameSubMode.MODE1);
			ballname.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name);
			Information.text = SpriteTextHelper.GetTextFromXMLByKey(shopItem.itm_name+"_disc");
			// Builds a line such as "Condition  12 / 20", with both values rounded to whole
			// numbers.
			Capibility.text = "Condition  "
				+item.conditionCurrent.ToString("0")
					+" / "+item.conditionMax.ToString("0");
		
			power.ApplyState(
				item.power+shopItem.power,false);

			var can_use_hook = item.hook + shopItem.hook;
			// Hook is scaled by the ball's remaining condition, `conditionCurrent / conditionMax`.
			// The red bar shows this value against the full `can_use_hook`.
			var effective_hook = GameParams.getBallValueDurability(can_use_hook,item.conditionCurrent/item.conditionMax);

			var can_use_length = item.lenght + shopItem.lenght;
			var delta_l =GameParams.MAX_LENGHT -  can_use_length;
			// Length is scaled on its gap below `MAX_LENGHT` rather than on the value itself. The
			// scaled gap is then subtracted from `MAX_LENGHT` again.
			var effective_length = GameParams.MAX_LENGHT - GameParams.getBallValueDurability(delta_l,item.conditionCurrent/item.conditionMax);
			hook.ApplyStateRed(effective_hook,can_use_hook);
			length.ApplyStateRed(effective_length,can_use_length);

			
			// `forNotSpare` is shown for every ball type except `REGULAR`.
			if (shopItem.ballType == BallTypes.REGULAR) {
				forNotSpare.SetActive (false);
			} else {
				forNotSpare.SetActive (true);
			}
			int index = 0;
			// Fills icon slots in order with the links whose type is `DLC_ICON`. The loop after it
			// hides the slots that are left.
			foreach(var link in shopItem.dlc_link)
			{
				
				mdl_DLS_Item dlc = DLCManager.all_server_dlc[link];
				if (dlc.dlc_type == DLC_TYPE.DLC_ICON)
				{
					icons[index].prepareImage(link);
					icons[index].gameObject.SetActive(true);
					index++;
				}
			}
			for (int i = index; i < icons.Length; i++) {
				icons [i].gameObject.SetActive (false);
			}
		}
		public void Setup()
		{

			var  data = new Dictionary<TypeData,object>();
			data.Add(TypeData.CC_PROSHOP_BALLS_ARSENAL_BALLINFO_SETUP, null);
			InfoManager.SendEvent ( LOG_EVENTS.CC_PROSHOP,data);

			// Passes the ball's `base_ide` through a static field on `ReleaseManager`, then opens
			// that window with `needBack` set.
			ReleaseManager.invBallID=((mdl_Item_Ball)infoItem).base_ide;
			FloatinMenuWnd window = floatingMenu.getWindow(typeof(ReleaseManager));
			window.needBack = true;
			floatingMenu.showWindow(typeof(ReleaseManager));
		}
        public override void Refresh()
        {
        }
    }
}
