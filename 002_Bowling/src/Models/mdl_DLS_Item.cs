/*
 * Serializable description of one downloadable content item: id, type, subtype, URL, version and
 * creation-date string.
 */
using FSerialize;
using Common;


namespace Models
{
	public class mdl_DLS_Item : FSerializeModel
	{
		public int dlc_id;
		public DLC_TYPE dlc_type;
		public DLC_SUB_TYPE dlc_sub_type;
		public string dlc_url;
		public int dlc_version;
		public string dlc_create_date;

		public mdl_DLS_Item() : base(){

		}
	}
}
