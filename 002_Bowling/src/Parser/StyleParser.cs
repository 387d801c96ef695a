/*
 * Reads style elements into four dictionaries, one per spin type, each keyed by level.
 * CombineStyles then registers those dictionaries in style_dic under their SpinType. Init must run
 * before every Parse: the dictionaries are null until then, and a second Parse without Init throws
 * in CombineStyles, because style_dic.Add rejects a key it already holds. style_dic holds the same
 * inner dictionary objects, so it sees whatever they contain.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Xml;

namespace Parser {
	public class StyleParser {
		private static XmlDocument styleConfig;

		/// <summary>
		/// Outer key is the spin type and inner key is the style level; filled only by
		/// CombineStyles.
		/// </summary>
		public static Dictionary<SpinType, Dictionary<int, Models.mdl_Style_Skill>> style_dic;

		public static Dictionary<int, Models.mdl_Style_Skill> style_stroker_dic;
		public static Dictionary<int, Models.mdl_Style_Skill> style_tweener_dic;
		public static Dictionary<int, Models.mdl_Style_Skill> style_cranker_dic;
		public static Dictionary<int, Models.mdl_Style_Skill> style_2handed_dic;

		public StyleParser() {
		}

		public static void Init() {
			style_dic = new Dictionary<SpinType, Dictionary<int, Models.mdl_Style_Skill>>();

			style_stroker_dic = new Dictionary<int, Models.mdl_Style_Skill>();
			style_tweener_dic = new Dictionary<int, Models.mdl_Style_Skill>();
			style_cranker_dic = new Dictionary<int, Models.mdl_Style_Skill>();
			style_2handed_dic = new Dictionary<int, Models.mdl_Style_Skill>();
		}

		public static void Parse(string config_txt) {
			styleConfig = new XmlDocument();

			styleConfig.LoadXml(config_txt);

			ParseStyles();
			CombineStyles();
		}

		private static void ParseStyles() {
			XmlNodeList xml_node_list = styleConfig.GetElementsByTagName("style");
			for(int i = 0; i < xml_node_list.Count; i++) {
				AddStyle(xml_node_list[i]);
			}
		}

		private static void AddStyle(XmlNode xmlNode) {
			Models.mdl_Style_Skill item = new Models.mdl_Style_Skill();

			// lvl becomes the key in the per-type dictionary, so each level may appear only once
			// per spin type.
			item.level = int.Parse(xmlNode.Attributes["lvl"].Value);
			item.st = (SpinType)int.Parse(xmlNode.Attributes["t"].Value);
			// These floats use the invariant culture, like the shop parser's fixed en-US format.
			item.cur_throw_lvl = float.Parse(xmlNode.Attributes["shots"].Value, CultureInfo.InvariantCulture);
			item.axisTilt = float.Parse(xmlNode.Attributes["axis_tilt"].Value, CultureInfo.InvariantCulture);
			item.axisRotation = float.Parse(xmlNode.Attributes["axis_rotation"].Value, CultureInfo.InvariantCulture);
			item.RPM = float.Parse(xmlNode.Attributes["rpm"].Value, CultureInfo.InvariantCulture);

			// Reparses "t", giving the same value as item.st. Spin types other than the four below
			// are parsed but stored nowhere. A repeated level within one type makes Add throw and
			// stops the remaining styles.
			switch ((SpinType)int.Parse(xmlNode.Attributes["t"].Value)) {
			case SpinType.STROKER:
				style_stroker_dic.Add(item.level, item);
				break;
			case SpinType.TWEENER:
				style_tweener_dic.Add(item.level, item);
				break;
			case SpinType.CRANKER:
				style_cranker_dic.Add(item.level, item);
				break;
			case SpinType.BELMO:
				style_2handed_dic.Add(item.level, item);
				break;
			}
		}

		/// <summary>
		/// All four types are registered even when their dictionaries are empty, so a lookup for
		/// any of them finds a key.
		/// </summary>
		private static void CombineStyles() {
			style_dic.Add(SpinType.STROKER, style_stroker_dic);
			style_dic.Add(SpinType.TWEENER, style_tweener_dic);
			style_dic.Add(SpinType.CRANKER, style_cranker_dic);
			style_dic.Add(SpinType.BELMO, style_2handed_dic);
		}
	}
}
