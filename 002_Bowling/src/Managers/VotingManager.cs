/*
 * Sends votes and vote-list requests under OperationCode.VOTING only for an authorized player, and
 * otherwise reports failure through voteIsSended(false). Server replies return through the
 * _Return_ methods, which raise voteIsSended or voteIsLoaded.
 */
using System.Collections.Generic;
using Models;
using FSerialize;

namespace Managers{
	public static class VotingManager {
		
		public static event System.Action<bool> voteIsSended;
		public static event System.Action<List<mdl_GameVote>> voteIsLoaded;

		/// <summary>
		/// Keys: 1 is the action, 2 the group id, 3 the question id, 4 the answer text.
		/// </summary>
		public static void SendVote(int groupId, int questionId, string answer){
			if (PlayerManager.isPlayerAuthorized) {
				var data = new Dictionary<byte, object> {
					{ 1, VOTING_ACTION.VOTING },
					{ 2, groupId },
					{ 3, questionId },
					{ 4, answer }
				};

				Connector.Sender((int)OperationCode.VOTING, data);
			}else{
				if(voteIsSended != null) voteIsSended(false);
			}
		}

		public static void GetVote(){
			if(PlayerManager.isPlayerAuthorized){
				var data = new Dictionary<byte, object> {
					{ 1, VOTING_ACTION.GET }
				};

				Connector.Sender((int)OperationCode.VOTING, data);
			}else{
				if(voteIsSended != null) voteIsSended(false);
			}
		}

		public static void _Return_SendVote(bool isSended){
			if(voteIsSended != null) voteIsSended(isSended);
		}

		public static void _Return_GetVote(byte[] data){
			List<mdl_GameVote> data_out = FastSerialize.DeSerializeList<mdl_GameVote>(data);
			if(voteIsLoaded != null) voteIsLoaded(data_out);
		}
		
	}
}
