/*
 * Serializable record of one billiards turn: the player id, the ids of pocketed balls and a foul
 * code.
 */
using UnityEngine;
using System.Collections.Generic;
using FSerialize;



namespace Models
{
	public class mdl_Billiards_Turn : FSerializeModel
	{
		public int player_id;
		public List<int> ball_in_pocket;
		public Billiards_Turn_Code isFoul;

		public mdl_Billiards_Turn() : base(){

		}

		public mdl_Billiards_Turn(int p_id) : base(){
			player_id = p_id;
		}

		/// <summary>
		/// Only this constructor allocates ball_in_pocket, as a copy of bip.
		/// </summary>
		public mdl_Billiards_Turn(int p_id, List<int> bip) : base(){
			player_id = p_id;
			ball_in_pocket = new List<int>(bip);
		}

		public void AddDownAll(int bid){
			ball_in_pocket.Add(bid);
		}
	}
}
