/*
 * Loads an XML stats config into stats_dic, one entry per stat element, keyed by its id attribute.
 * Init must run before Parse, because stats_dic is null until then. Run it again before each
 * reparse, because Dictionary.Add throws on an id that is already present.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Xml;

namespace Parser {
	public class StatsParser {
		private static XmlDocument statsConfig;

		public static Dictionary<int, Models.mdl_Stats_Data> stats_dic;

		public StatsParser() {
		}

		public static void Init() {
			stats_dic = new Dictionary<int, Models.mdl_Stats_Data>();
		}

		public static void Parse(string config_txt) {
			Debug.Log("STAT config " + config_txt);
			statsConfig = new XmlDocument();

			statsConfig.LoadXml(config_txt);

			ParseStats();
		}

		private static void ParseStats() {
			XmlNodeList xml_node_list = statsConfig.GetElementsByTagName("stat");
			for(int i = 0; i < xml_node_list.Count; i++) {
				AddStat(xml_node_list[i]);
			}
		}

		private static void AddStat(XmlNode xmlNode) {
			Models.mdl_Stats_Data _asd = new Models.mdl_Stats_Data();
			_asd.id = int.Parse(xmlNode.Attributes["id"].Value);
			// Parsed with the invariant culture, like the shop parser, so a decimal point is
			// read the same on comma-decimal devices.
			_asd.strength = float.Parse(xmlNode.Attributes["strength"].Value, CultureInfo.InvariantCulture);
			_asd.speed = float.Parse(xmlNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
			// A duplicate id throws ArgumentException, which ends the loop and leaves the later
			// stats unread.
			stats_dic.Add(_asd.id, _asd);
		}
	}
}
