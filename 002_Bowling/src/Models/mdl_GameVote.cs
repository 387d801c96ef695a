/*
 * Serializable vote record: question id, group and answer, as loaded by VotingManager.
 */
using FSerialize;

namespace Models
{
	public class mdl_GameVote : FSerializeModel
	{
		public int questionID;
		public int questionGroup;
		public string answer;

		public mdl_GameVote() : base(){

		}
	}
}
