/*
 * Serializable result of one throw: pins down, foul flag, standing-pin array, replay URL and ball
 * id.
 */
using UnityEngine;
using FSerialize;

namespace Models
{
	public class mdl_Client_Through : FSerializeModel
	{
		public int ct_downPins;
		public bool ct_foul;
		public int[] ct_up_pin_array;
		public string replayUrl;
		/// <summary>
		/// Stays -1 unless the full constructor supplies an id.
		/// </summary>
		public int ball_id = -1;

		/// <summary>
		/// Starts with an empty pin array instead of null; the full constructor keeps the caller's
		/// array reference.
		/// </summary>
		public mdl_Client_Through() : base(){
			Initialization();
		}
		public mdl_Client_Through(int dp, bool f, int[] ctpa, string url, int bid) : base(){
			ct_downPins = dp;
			ct_foul = f;
			ct_up_pin_array = ctpa;
			replayUrl = url;
			ball_id = bid;
		}

		protected void Initialization(){
			ct_up_pin_array = new int[0];
		}
	}
}
