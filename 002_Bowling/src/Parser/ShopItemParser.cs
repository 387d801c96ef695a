/*
 * Turns an XML shop config into a list of shop item models. ParseShopItem resets the shared static
 * document and list, loads the XML, and lets ParseItems walk every s_item element. ParseItems
 * dispatches on the numeric "t" attribute to a per-type parser. Each per-type parser fills the
 * common fields through ParseBase, reads its own attributes and appends the item to _tempItem.
 * That list is what ParseShopItem returns. If an item fails to parse, the walk stops, and the
 * items parsed before it are still returned.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System;
using System.Linq;
using UnityEngine;
using Common;

namespace Parser
{
	public class ShopItemParser
	{
		/// <summary>
		/// Shared by ParseShopItem and every per-type parser; both are replaced at the start of
		/// each ParseShopItem call.
		/// </summary>
		private static XmlDocument _itemXml;
		private static List<Models.mdl_Shop_Item> _tempItem;

		/// <summary>
		/// Fixed en-US number format, so "1.5" parses with a decimal point whatever the device
		/// culture is.
		/// </summary>
		public static NumberFormatInfo nfi_e = new CultureInfo("en-US", false).NumberFormat; // "e" can be "ru-RU", "en-US" e.t.c. or specific index number
		
		static GAME_TYPE _curentGt = Connector.curent_game_type;
		
		private const int Indexe = 0;

		public ShopItemParser()
		{
		}

		internal static List<Models.mdl_Shop_Item> ParseShopItem(string configTxt)
		{
			_tempItem = new List<Models.mdl_Shop_Item>();
			_itemXml = new XmlDocument();

			// Loaded outside the try, so malformed XML throws to the caller; only errors while
			// reading items are caught below.
			_itemXml.LoadXml(configTxt);
			try
			{
				ParseItems();
			}
			catch
			{
				// On any item error the loop ends here, and the list keeps the items added before
				// the failing one.
				Loger.Log("Parse Item ERROR");
			}

			return _tempItem;
		}

		private static void ParseItems()
		{
			// Matches s_item elements at any depth of the document, in document order.
			XmlNodeList cts = _itemXml.GetElementsByTagName("s_item");
			for (int i = 0; i < cts.Count; i++)
			{
				XmlAttributeCollection XmlParamiters = cts[i].Attributes;
				if (XmlParamiters == null)
				{
					continue;
				}

				// "t" is required on every s_item; a value with no case below adds nothing to the
				// list.
				SHOP_ITEM_TYPE itemType = (SHOP_ITEM_TYPE)int.Parse(XmlParamiters["t"].Value);
				switch (itemType)
				{
					case SHOP_ITEM_TYPE.SIT_SERVICE:
						ParseService(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_SHOES:
						ParseShoes(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_BALL:
						ParseBall(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_COINS:
						ParseCoins(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_PINS:
						ParsePins(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_GLOVES:
						ParseGloves(cts[i]);
						break;
					case SHOP_ITEM_TYPE.SIT_RACKSPOT:
						ParseRackspot(cts[i]);
						break;
				}
			}
		}

		/// <summary>
		/// Fills the fields shared by all item kinds on the instance it is given and returns that
		/// same instance, which is why callers can cast the result back to their subtype. Every
		/// attribute read outside a try is required: a missing one yields a null attribute and
		/// throws on .Value.
		/// </summary>
		private static Models.mdl_Shop_Item ParseBase(Models.mdl_Shop_Item item, XmlNode xmlNode)
		{
			int id = int.Parse(xmlNode.Attributes["id"].Value);
			item.itm_id = id;
			item.itm_name = xmlNode.Attributes["n"].Value;
			item.ios_link = xmlNode.Attributes["ios"].Value;
			item.google_link = xmlNode.Attributes["gp"].Value;
			item.cost_count_g = float.Parse(xmlNode.Attributes["pg"].Value, nfi_e);
			item.cost_count_g1 = float.Parse(xmlNode.Attributes["pg1"].Value, nfi_e);
			item.cost_count_r = float.Parse(xmlNode.Attributes["pr"].Value, nfi_e);
			item.i_type = (SHOP_ITEM_TYPE)int.Parse(xmlNode.Attributes["t"].Value);
			item.count = int.Parse(xmlNode.Attributes["c"].Value);
			item.cell_money = int.Parse(xmlNode.Attributes["cell"].Value);
			// Any positive value counts as true; zero or negative gives false.
			item.ifs = int.Parse(xmlNode.Attributes["ifs"].Value) > 0;
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			try
			{
				// dlc is an optional comma list of ints, e.g. "3,7" gives [3, 7]; when it is
				// missing, empty or malformed, dlc_link keeps its default.
				if (xmlNode.Attributes["dlc"].Value != string.Empty)
					item.dlc_link = xmlNode.Attributes["dlc"].Value.Split(',').Select(int.Parse).ToList();
			}
			catch
			{
			}
			try
			{
				// Optional; when it is missing or not an integer, allow keeps its default.
				item.allow = int.Parse(xmlNode.Attributes["allow"].Value) != 0;
			}
			catch
			{
			}
			// Builds cost_type as a bit sum: pg adds 1, pr adds 2, pg1 adds 4. For example, pg=10,
			// pg1=0 and pr=5 give 1+2=3.
			int cast = 0;
			if (item.cost_count_g > 0.0f)
			{
				cast += 1;
			}
			if (item.cost_count_g1 > 0.0f)
			{
				cast += 4;
			}
			if (item.cost_count_r > 0.0f)
			{
				cast += 2;
			}
			item.cost_type = (COST_TYPE)cast;

			return item;
		}

		private static Models.mdl_Shop_Item_Service ParseService(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Service item = new Models.mdl_Shop_Item_Service();
			item = (Models.mdl_Shop_Item_Service)ParseBase(item, xmlNode);
			item.offerType = (OfferType)int.Parse(xmlNode.Attributes["ot"].Value);
			item.serviceType = (ServiceType)int.Parse(xmlNode.Attributes["st"].Value);

			// Multiplier and flag attributes are read only for Subscription offers of the
			// CombinedSilver or CombinedGold service types; other services leave those fields at
			// their defaults.
			if (item.offerType == OfferType.Subscription)
			{
				if (item.serviceType == ServiceType.CombinedSilver || item.serviceType == ServiceType.CombinedGold)
				{
					item.experience_multiply = float.Parse(xmlNode.Attributes["em"].Value, nfi_e);
					item.style_exp_multiply = float.Parse(xmlNode.Attributes["sem"].Value, nfi_e);
					item.player_coins_multiply = float.Parse(xmlNode.Attributes["pcm"].Value, nfi_e);
					item.ball_autorecover_flag = int.Parse(xmlNode.Attributes["baf"].Value) != 0;
					item.player_traction_flag = int.Parse(xmlNode.Attributes["ptf"].Value) != 0;
					item.ball_setup_flag = int.Parse(xmlNode.Attributes["bsf"].Value) != 0;
				}
			}
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Shoes ParseShoes(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Shoes item = new Models.mdl_Shop_Item_Shoes();
			item = (Models.mdl_Shop_Item_Shoes)ParseBase(item, xmlNode);
			item.foulAllowence = float.Parse(xmlNode.Attributes["fa"].Value, nfi_e);
			item.strength = float.Parse(xmlNode.Attributes["str"].Value, nfi_e);
			item.speed = float.Parse(xmlNode.Attributes["spd"].Value, nfi_e);
			item.smartness = float.Parse(xmlNode.Attributes["smrt"].Value, nfi_e);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Coins ParseCoins(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Coins item = new Models.mdl_Shop_Item_Coins();
			item = (Models.mdl_Shop_Item_Coins)ParseBase(item, xmlNode);
			// Both cc and bn are required integers.
			item.coins_count = int.Parse(xmlNode.Attributes["cc"].Value);
			item.bonus = int.Parse(xmlNode.Attributes["bn"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Coins1 ParseCoins1(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Coins1 item = new Models.mdl_Shop_Item_Coins1();
			item = (Models.mdl_Shop_Item_Coins1)ParseBase(item, xmlNode);
			item.coins_count = int.Parse(xmlNode.Attributes["cc"].Value);
			item.bonus = int.Parse(xmlNode.Attributes["bn"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Style ParseStyles(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Style item = new Models.mdl_Shop_Item_Style();
			item = (Models.mdl_Shop_Item_Style)ParseBase(item, xmlNode);
			item.axisTiltMin = float.Parse(xmlNode.Attributes["axtmin"].Value, nfi_e);
			item.axisTiltMax = float.Parse(xmlNode.Attributes["axtmax"].Value, nfi_e);
			item.axisRotationMin = float.Parse(xmlNode.Attributes["axrmin"].Value, nfi_e);
			item.axisRotationMax = float.Parse(xmlNode.Attributes["axrmax"].Value, nfi_e);
			item.RPMMin = float.Parse(xmlNode.Attributes["rpmmin"].Value, nfi_e);
			item.RPMMax = float.Parse(xmlNode.Attributes["rpmmax"].Value, nfi_e);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);

			item.axisTilt = float.Parse(xmlNode.Attributes["axt"].Value, nfi_e);
			item.axisRotation = float.Parse(xmlNode.Attributes["axr"].Value, nfi_e);
			item.RPM = float.Parse(xmlNode.Attributes["rpm"].Value, nfi_e);
			item.spinType = (SpinType)int.Parse(xmlNode.Attributes["st"].Value);

			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Pins ParsePins(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Pins item = new Models.mdl_Shop_Item_Pins();
			item = (Models.mdl_Shop_Item_Pins)ParseBase(item, xmlNode);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Gloves ParseGloves(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Gloves item = new Models.mdl_Shop_Item_Gloves();
			item = (Models.mdl_Shop_Item_Gloves)ParseBase(item, xmlNode);
			item.strength = float.Parse(xmlNode.Attributes["str"].Value, nfi_e);
			item.speed = float.Parse(xmlNode.Attributes["spd"].Value, nfi_e);
			item.smartness = float.Parse(xmlNode.Attributes["smrt"].Value, nfi_e);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_RackSpot ParseRackspot(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_RackSpot item = new Models.mdl_Shop_Item_RackSpot();
			item = (Models.mdl_Shop_Item_RackSpot)ParseBase(item, xmlNode);
			// uint.Parse rejects negative counts.
			item.rackSpotsCount = uint.Parse(xmlNode.Attributes["rsc"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Split_Money_Attempt ParseSplitMoneyAttemp(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Split_Money_Attempt item = new Models.mdl_Shop_Item_Split_Money_Attempt();
			item = (Models.mdl_Shop_Item_Split_Money_Attempt)ParseBase(item, xmlNode);
			item.add_count = int.Parse(xmlNode.Attributes["addcount"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Real ParseReal(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Real item = new Models.mdl_Shop_Item_Real();
			item = (Models.mdl_Shop_Item_Real)ParseBase(item, xmlNode);
			item.real_item_type = (REAL_ITEM_TYPE)int.Parse(xmlNode.Attributes["rit"].Value);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			_tempItem.Add(item);
			return item;
		}

		private static Models.mdl_Shop_Item_Ball ParseBall(XmlNode xmlNode)
		{
			Models.mdl_Shop_Item_Ball item = new Models.mdl_Shop_Item_Ball();
			item = (Models.mdl_Shop_Item_Ball)ParseBase(item, xmlNode);
			item.RGmin = float.Parse(xmlNode.Attributes["rgmin"].Value, nfi_e);
			item.RGmax = float.Parse(xmlNode.Attributes["rgmax"].Value, nfi_e);
			item.minLevel = int.Parse(xmlNode.Attributes["mlvl"].Value);
			item.power = float.Parse(xmlNode.Attributes["pwr"].Value, nfi_e);
			item.hook = float.Parse(xmlNode.Attributes["hk"].Value, nfi_e);
			item.lenght = float.Parse(xmlNode.Attributes["lng"].Value, nfi_e);
			item.conditionMax = float.Parse(xmlNode.Attributes["condmax"].Value, nfi_e);
			// rgmax1 is optional; when it is missing or malformed, RGmax1 is set to 0.
			try
			{
				item.RGmax1 = float.Parse(xmlNode.Attributes["rgmax1"].Value, nfi_e);
			}
			catch
			{
				item.RGmax1 = 0;
			}
			XmlNodeList xmlList = xmlNode.ChildNodes;
			item.centerMassDisp = float.Parse(xmlNode.Attributes["cmd"].Value, nfi_e);
			item.number = float.Parse(xmlNode.Attributes["number"].Value, nfi_e);
			item.oilIdForThisBall = int.Parse(xmlNode.Attributes["oftb"].Value);
			item.oilIdAdditional = int.Parse(xmlNode.Attributes["oia"].Value);
			item.ballType = (BallTypes)int.Parse(xmlNode.Attributes["bt"].Value);
			item.polishing = (Polishing)int.Parse(xmlNode.Attributes["pl"].Value);

			//new for reaction on disbalance
			item.maxVelocity = float.Parse(xmlNode.Attributes["maxv"].Value, nfi_e);
			item.angularVecocityDiffPercent = float.Parse(xmlNode.Attributes["avdp"].Value, nfi_e);
			item.velocityPercent = float.Parse(xmlNode.Attributes["vp"].Value, nfi_e);

			try
			{
				// Both colors are "r,g,b" byte triples such as "255,128,0", with alpha fixed at
				// 255. They share one try, so a bad tcs leaves tcb applied and thumbsColorSmall at
				// its default.
				byte[] tcb = xmlNode.Attributes["tcb"].Value.Split(',').Select(s => byte.Parse(s, nfi_e)).ToArray();
				item.thumbsColorBig = new Color32(tcb[0], tcb[1], tcb[2], 255);
				byte[] tcs = xmlNode.Attributes["tcs"].Value.Split(',').Select(s => byte.Parse(s, nfi_e)).ToArray();
				item.thumbsColorSmall = new Color32(tcs[0], tcs[1], tcs[2], 255);
			}
			catch
			{
			}

			//OFRW
			try
			{
				// ofrw and avreg share one try: if ofrw is missing or bad, avreg is not read
				// either.
				item.ofrw = int.Parse(xmlNode.Attributes["ofrw"].Value) != 0;
				item.avreg = int.Parse(xmlNode.Attributes["avreg"].Value);
			}
			catch
			{
			}

			try
			{
				item.texc = int.Parse(xmlNode.Attributes["texc"].Value) != 0;
			}
			catch
			{
			}

			// Child elements are matched by name: cmr, dr, avr, argz and argy become Vector3
			// arrays, and trjct becomes trajectory entries. Other names are ignored, and a
			// repeated name overwrites the earlier result.
			if (xmlList.Count > 0)
			{
				for (int i = 0; i < xmlList.Count; i++)
				{
					if (xmlList[i].Name == "cmr")
					{
						item.centerMassRotation = ParseVector(xmlList[i]);
					}
					else if (xmlList[i].Name == "dr")
					{
						item.drillingRotation = ParseVector(xmlList[i]);
					}
					else if (xmlList[i].Name == "avr")
					{
						item.angularVelocityRotation = ParseVector(xmlList[i]);
					}
					else if (xmlList[i].Name == "argz")
					{
						item.angularRotationGloveZ = ParseVector(xmlList[i]);
					}
					else if (xmlList[i].Name == "argy")
					{
						item.angularRotationGloveY = ParseVector(xmlList[i]);
					}
					else if (xmlList[i].Name == "trjct")
					{
						item.ball_trajectory = ParseVector2(xmlList[i]);
					}
				}
			}
			_tempItem.Add(item);
			return item;
		}

		/// <summary>
		/// Each child must carry a "v" attribute of comma-separated floats, of which the first
		/// three are used; "0,1.5,-2" becomes Vector3(0, 1.5, -2). Fewer than three values throws.
		/// </summary>
		private static Vector3[] ParseVector(XmlNode xmlNode)
		{
			XmlNodeList xmlList = xmlNode.ChildNodes;
			Vector3[] retValue = new Vector3[xmlList.Count];
			for (int i = 0; i < xmlList.Count; i++)
			{
				var tagValue = xmlList[i].Attributes["v"].Value.Split(',').Select(s => float.Parse(s, nfi_e)).ToArray();
				retValue[i] = new Vector3(tagValue[0], tagValue[1], tagValue[2]);
			}
			return retValue;
		}

		/// <summary>
		/// Makes one trajectory entry per child node, so the array length equals the child count
		/// even when a child has no attributes. str, brk and ep are "x,y" float pairs, and storm is
		/// a comma list of ints. Each is optional and parsed in its own try, so a bad value only
		/// logs an error and leaves that one field at its default.
		/// </summary>
		private static Models.mdl_Ball_Trajectory[] ParseVector2(XmlNode xmlNode)
		{
			XmlNodeList xmlList = xmlNode.ChildNodes;
			Models.mdl_Ball_Trajectory[] retValue = new Models.mdl_Ball_Trajectory[xmlList.Count];
			for (int i = 0; i < xmlList.Count; i++)
			{
				retValue[i] = new Models.mdl_Ball_Trajectory();
				try
				{
					if (xmlList[i].Attributes != null && xmlList[i].Attributes["str"] != null)
					{
						var tagValue = xmlList[i].Attributes["str"].Value.Split(',').Select(s => float.Parse(s, nfi_e)).ToArray();
						retValue[i].str = new Vector2(tagValue[0], tagValue[1]);
					}
				}
				catch
				{
					Debug.LogError("NO STR");
				}

				try
				{
					if (xmlList[i].Attributes != null && xmlList[i].Attributes["brk"] != null)
					{
						var tagValue = xmlList[i].Attributes["brk"].Value.Split(',').Select(s => float.Parse(s, nfi_e)).ToArray();
						retValue[i].brk = new Vector2(tagValue[0], tagValue[1]);
					}
				}
				catch
				{
					Debug.LogError("NO BRK");
				}

				try
				{
					if (xmlList[i].Attributes != null && xmlList[i].Attributes["ep"] != null)
					{
						var tagValue = xmlList[i].Attributes["ep"].Value.Split(',').Select(s => float.Parse(s, nfi_e)).ToArray();
						retValue[i].ep = new Vector2(tagValue[0], tagValue[1]);
					}
				}
				catch
				{
					Debug.LogError("NO EP");
				}

				try
				{
					if (xmlList[i].Attributes != null && xmlList[i].Attributes["storm"] != null)
					{
						retValue[i].storm = xmlList[i].Attributes["storm"].Value.Split(',').Select(int.Parse).ToList();
					}
				}
				catch
				{
					Debug.LogError("NO STORM");
				}
			}

			return retValue;
		}

	}
}
