using System;
using System.Collections.Generic;
using Models;
using System.Linq;
using UnityEngine;


namespace Managers
{
    /// <summary>
    /// Friends manager.
    /// </summary>
    public class FriendsManager
    {
        /// <summary>
        /// Gets my friends.
        /// </summary>
        /// <value>My friends.</value>
        public static Dictionary<int, mdl_Friend_Data> MyFriends { get; private set; }

        /// <summary>
        /// Gets the pending outcom requests.
        /// </summary>
        /// <value>The pending outcom requests.</value>
        public static Dictionary<int, mdl_Request_To_Friend> FromMeRequestList { get; private set; }

        /// <summary>
        /// Gets the pending income requests.
        /// </summary>
        /// <value>The pending income requests.</value>
        public static Dictionary<int, mdl_Request_To_Friend> ToMeRequestList { get; private set; }

        /// <summary>
        /// Gets the game invites.
        /// </summary>
        /// <value>The game invites.</value>
        public static mdl_Invite_Games InviteGames { get; private set; }

        /// <summary>
        /// Gets the tournament invites.
        /// </summary>
        /// <value>The tournament invites.</value>
        public static mdl_Invite_Games InviteTurnaments { get; private set; }

        /// <summary>
        /// Gets the tur player id.
        /// </summary>
        /// <value>The tur player id.</value>
        public static int TurPlayerId { get { return _curentPlyIdTur; } }

        /// <summary>
        /// Gets the tur id.
        /// </summary>
        /// <value>The tur id.</value>
        public static int TurId { get { return _curentTurId; } }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public static void Init()
        {
            // Must run before any other member is used. Lookups and handlers dereference these
            // collections without null checks.
            MyFriends = new Dictionary<int, mdl_Friend_Data>();
            FromMeRequestList = new Dictionary<int, mdl_Request_To_Friend>();
            ToMeRequestList = new Dictionary<int, mdl_Request_To_Friend>();
            InviteGames = new mdl_Invite_Games();
            InviteTurnaments = new mdl_Invite_Games();
            
        }
        /// <summary>
        /// Gets the friend.
        /// </summary>
        /// <returns>The friend.</returns>
        /// <param name="fId">F identifier.</param>
        public static mdl_Friend_Data GetFriend(int fId)
        {
            // Returns null for an unknown id instead of throwing.
            return MyFriends.ContainsKey(fId) ? MyFriends[fId] : null;
        }

        /// <summary>
        /// Adds to or approve friends.
        /// </summary>
        /// <param name="pId">P identifier.</param>
        public static void AddToOrApproveFriends(int pId)
        {
            // If the player has already sent me a request, approving it makes us friends.
            // Otherwise a new outgoing request is sent.
            if (RequestFromExists(pId))
                addApproveAddToFiends(pId, FriendsStatus.STATUS_ADD);
            else
                addToFiends(pId);
        }

        /// <summary>
        /// Gets the type of the player.
        /// </summary>
        /// <returns>The player type.</returns>
        /// <param name="fId">F identifier.</param>
        public static TypeOfFriend GetPlayerType(int fId)
        {
            // Later checks overwrite earlier ones, so the last match wins in this order: friend,
            // sent request, incoming request, then game invites. For example, a friend who has
            // also invited me reports CALLING_TO_ME.
            var f_type = TypeOfFriend.NONE;

            if (MyFriends.ContainsKey(fId))
                f_type = TypeOfFriend.FRIENDS;

            foreach (var mrtf in FromMeRequestList)
                if (mrtf.Value.user_to == fId)
                    f_type = TypeOfFriend.SENT_REQUESTS;


            foreach (var mrtf in ToMeRequestList)
                if (mrtf.Value.user_from == fId)
                    f_type = TypeOfFriend.FRIENDS_REQUESTS;

            // Within one invite, a to_id match is checked after a from_id match, so IAM_CALLING
            // wins when both ids equal fId.
            foreach (var itg in InviteGames.invite_games)
            {
                if (itg.from_id == fId)
                    f_type = TypeOfFriend.CALLING_TO_ME;
                if (itg.to_id == fId)
                    f_type = TypeOfFriend.IAM_CALLING;
            }


            return f_type;
        }

        /// <summary>
        /// Gets my friends list.
        /// </summary>
        public static void GetMyFriendsList()
        {
            // Unauthorized calls are dropped silently, with no event and no error. Opcode 9
            // carries all friend and invite commands, with the command under key 1.
            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.GET_MY_FRIENDS}
               });
        }

        /// <summary>
        /// Gets the request list.
        /// </summary>
        public static void GetRequestFromList()
        {

            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.GET_TO_REQ_FRIENDS}
                });
        }

        /// <summary>
        /// Gets my request to list.
        /// </summary>
        public static void GetMyRequestToList()
        {

            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.GET_FROM_REQ_FRIENDS}
                });
        }

        /// <summary>
        /// Adds to fiends.
        /// </summary>
        /// <param name="pId">P identifier.</param>
        public static void addToFiends(int pId)
        {
        
			if (PlayerManager.isPlayerAuthorized) {

				// These checks use only local lists, so a request or friendship the server knows
				// about but that has not loaded yet is not detected. The last else-if repeats the
				// first two conditions negated, so it acts as a plain else.
				if (RequesrIsAdd (pId))
					FriendMsgSenderer (FriendMsg.F_IS_REQUEST_IN);
				else if (MyFriends.ContainsKey (pId))
					FriendMsgSenderer (FriendMsg.F_IS_EXIST);
				else if (!RequesrIsAdd (pId) && !MyFriends.ContainsKey (pId)) {
					Connector.Sender (9, new Dictionary<byte, object> {
						{ 1, FriendsWorkType.ADD_TO_FRIENDS_FROM },
						{ 2, pId }
					});
					Loger.Log ("Try Add");
				
				}
			}
				
            
        }

        /// <summary>
        /// Removes from add friends query.
        /// </summary>
        /// <param name="pId">P identifier.</param>
        public static void removeFromAddFriendsQuery(int pId)
        {
            // Unlike the other senders, this one does not check authorization.
            Connector.Sender(9, new Dictionary<byte, object>
                {
                        {1, FriendsWorkType.REM_FROM_FRIEND_ADD_QUERY},
                        {2, pId}
                });
        }

        /// <summary>
        /// Adds the approve add to fiends.
        /// </summary>
        /// <param name="pId">P identifier.</param>
        /// <param name="status">Status.</param>
        public static void addApproveAddToFiends(int pId, FriendsStatus status)
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                // Status goes under key 3. AddToOrApproveFriends always passes STATUS_ADD.
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.ADD_TO_FRIENDS_APPROVE},
                        {2, pId},
                        {3, status}
                });
                // The local incoming request list is left unchanged here, because DeleteToRequest
                // has an empty body.
                DeleteToRequest(pId);
            }
        }

        /// <summary>
        /// Removes from fiends.
        /// </summary>
        /// <param name="remId">Rem identifier.</param>
        public static void removeFromFiends(int remId)
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.REM_FROM_FRIENDS},
                        {2, remId}
                });
            }
        }

        /// <summary>
        /// Requesrs the is add.
        /// </summary>
        /// <returns><c>true</c>, if is add was requesred, <c>false</c> otherwise.</returns>
        /// <param name="pId">P identifier.</param>
        public static bool RequesrIsAdd(int pId)
        {

            // Searches by target id through the values, not by dictionary key.
            return FromMeRequestList.Any(mrtf => mrtf.Value.user_to == pId);
        }

        /// <summary>
        /// Requests the from exists.
        /// </summary>
        /// <returns><c>true</c>, if from exists was requesred, <c>false</c> otherwise.</returns>
        /// <param name="pId">P identifier.</param>
        public static bool RequestFromExists(int pId)
        {
            return ToMeRequestList.Any(mrtf => mrtf.Value.user_from == pId);
        }

        /// <summary>
        /// Deletes to request.
        /// </summary>
        /// <param name="pId">P identifier.</param>
        private static void DeleteToRequest(int pId)
        {
        }

        /// <summary>
        /// Friends the message sender.
        /// </summary>
        /// <param name="msg">Message.</param>
        private static void FriendMsgSenderer(FriendMsg msg)
        {
            // The null check avoids an exception when nobody is subscribed.
            if (friendMSG != null)
                friendMSG(msg);
        }

        /// <summary>
        /// Determines whether this instance is friends the specified lbPlayerId.
        /// </summary>
        /// <returns><c>true</c> if this instance is friends the specified lbPlayerId; otherwise, <c>false</c>.</returns>
        /// <param name="lbPlayerId">Lb player identifier.</param>
        public static bool IsFriends(int lbPlayerId)
        {
            return MyFriends.ContainsKey(lbPlayerId);
        }

        /// <summary>
        /// Loads the friends list from server.
        /// </summary>
        /// <param name="friendsData">Friends data.</param>
        public static void _Returned_LoadFriendList(byte[] friendsData)
        {
            var model = new mdl_Dic_Friends().BeckDeSerialize<mdl_Dic_Friends>(friendsData) as mdl_Dic_Friends;

            if (model != null)
            {
                // The lists are replaced by the server's objects. If a reply can't be read, the
                // old lists stay, yet the events below still fire.
                MyFriends = model.mdl_fr_list;
                FromMeRequestList = model.from_me_request_list;
                ToMeRequestList = model.to_me_request_list;
            }

            Logger.Global.LogInfo("Friends info: My Friends: {0}, Outcom Request:{1}, Incom Request:{2}", MyFriends.Count, FromMeRequestList.Count, ToMeRequestList.Count);

            // Any outgoing request with a nonzero status counts as answered and raises the
            // new-answer message.
            if (FromMeRequestList.Any(mrtf => mrtf.Value.status != 0))
                FriendMsgSenderer(FriendMsg.F_IS_NEW_RECIV);

            // Fires on every load while any incoming request exists, not only for new ones.
            if (ToMeRequestList.Count > 0)
                FriendMsgSenderer(FriendMsg.F_IS_NEW_REQUEST);

            if (friendsListLoadSuccessfully != null)
                friendsListLoadSuccessfully(MyFriends);
        }

        /// <summary>
        /// Returns the recive request from me.
        /// </summary>
        /// <param name="requredData">Requred data.</param>
		public static void _Returned_ReciveRequestFromMe(byte[] requredData)
        {
            var request = new mdl_Request_To_Friend().BeckDeSerialize<mdl_Request_To_Friend>(requredData) as mdl_Request_To_Friend;
            // Keyed by target id. A second request to the same target replaces the earlier one,
            // and a payload that can't be read makes the cast yield null, which throws on dereference.
            FromMeRequestList[request.user_to] = request;
            if (friendsRequestFrom != null)
                friendsRequestFrom(request);
        }

        /// <summary>
        /// Returns the recive request to me.
        /// </summary>
        /// <param name="requredData">Requred data.</param>
        public static void _Returned_ReciveRequestToMe(byte[] requredData)
        {
            var request = new mdl_Request_To_Friend().BeckDeSerialize<mdl_Request_To_Friend>(requredData) as mdl_Request_To_Friend;
            // Keyed by sender id. A second request from the same sender replaces the earlier
            // one.
            ToMeRequestList[request.user_from] = request;
            if (friendsRequestTo != null)
                friendsRequestTo(request);
        }

        #region FriendGames
        /// <summary>
        /// Invites the friends to game.
        /// </summary>
        /// <param name="toId">To identifier.</param>
        /// <param name="roomId">Room identifier.</param>
        /// <param name="bet">Bet.</param>
        public static void InviteFriendsToGame(int toId, int roomId, int bet)
        {
            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.INV_TO_GAME},
                        {2, toId},
                        {3, roomId},
                        {4, bet}
                });
        }

        /// <summary>
        /// Cancels the invite friends to game.
        /// </summary>
        /// <param name="toId">To identifier.</param>
        public static void CancelInviteFriendsToGame(int toId)
        {
            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.CANCEL_INV_TO_GAME},
                        {2, toId}
                });
        }

        /// <summary>
        /// Gets my invite.
        /// </summary>
        /// <param name="toId">To identifier.</param>
        public static void GetMyInvite(int toId)
        {
            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.GET_INV_TO_GAME},
                        {2, toId}
                });
        }

        /// <summary>
        /// Sets the answ to invite.
        /// </summary>
        /// <param name="fId">F identifier.</param>
        /// <param name="answ">Answ.</param>
        /// <param name="roomId">Room identifier.</param>
        /// <param name="bet">Bet.</param>
        public static void SetAnswToInvite(int fId, int answ, int roomId, int bet)
        {
            if (PlayerManager.isPlayerAuthorized)
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.SET_INV_TO_GAME},
                        {2, fId},
                        {3, answ},
                        {4, roomId},
                        {5, bet}
                });
        }
        #region refactoury
        /// <summary>
        /// Raises the new game request event.
        /// </summary>
        /// <param name="fId">F identifier.</param>
        /// <param name="fName">F name.</param>
        /// <param name="gId">G identifier.</param>
        /// <param name="toId">To identifier.</param>
        /// <param name="toName">To name.</param>
        /// <param name="bet">Bet.</param>
        internal static void _Returned_AddNewGamesInvite(int fId, string fName, int gId, int toId, string toName, int bet)
        {
            Debug.LogError("Bet is " + bet);

            var invite = new mdl_Invite_To_Game(fId, toId, gId, fName, toName, bet);
            // Removes at most one invite for the same sender and target pair before appending, so
            // each pair keeps only the newest invite. The break is needed, because removing during
            // foreach and then continuing would throw.
            foreach (var mitg in InviteGames.invite_games)
            {
                if (mitg.to_id == toId && mitg.from_id == fId)
                {
                    InviteGames.invite_games.Remove(mitg);
                    break;
                }

            }
            InviteGames.invite_games.Add(invite);

            if (newFriendGameRequest != null)
                newFriendGameRequest(fId, fName);
        }

        /// <summary>
        /// Raises the cancel game invite event.
        /// </summary>
        /// <param name="fId">F identifier.</param>
        /// <param name="fName">F name.</param>
        /// <param name="toId">To identifier.</param>
        /// <param name="toName">To name.</param>
        internal static void _Returned_CancelGameInvite(int fId, string fName, int toId, string toName)
        {
            // Removes only the first matching pair. The cancel event fires even when nothing
            // matched.
            foreach (var mitg in InviteGames.invite_games)
            {
                if (mitg.to_id == toId && mitg.from_id == fId)
                {
                    InviteGames.invite_games.Remove(mitg);
                    break;
                }

            }

            if (CancelFriendGameRequest != null)
                CancelFriendGameRequest(fId, fName);
        }

        /// <summary>
        /// Loads the invite games list.
        /// </summary>
        /// <param name="data">Data.</param>
        internal static void _Returned_LoadInviteGamesList(byte[] data)
        {
            Debug.Log("Get inv to game");
            var model = new mdl_Invite_Games().BeckDeSerialize<mdl_Invite_Games>(data) as mdl_Invite_Games;
            // Replaced even when the cast yields null. Later code that reads invite_games, such as
            // GetPlayerType, then throws, though this handler skips its event.
            InviteGames = model;
            if (friendsGameLoad != null && InviteGames != null)
                friendsGameLoad(InviteGames.invite_games.Count);
        }

        /// <summary>
        /// Gets the new answer invite.
        /// </summary>
        /// <param name="toId">To identifier.</param>
        /// <param name="answ">Answ.</param>
        /// <param name="toName">To name.</param>
        /// <param name="fic">Fic.</param>
        /// <param name="fId">F identifier.</param>
        internal static void _Returned_AddNewAnswerInvite(int toId, int answ, string toName, FriendsInviteCodes fic, int fId)
        {
            Debug.Log("Ans inv to game " + fic);
            // The invite is removed whatever the answer, before listeners are told.
            foreach (var mitg in InviteGames.invite_games)
            {
                if (mitg.to_id == toId && mitg.from_id == fId)
                {
                    InviteGames.invite_games.Remove(mitg);
                    break;
                }

            }
            if (friendRequestAnswer != null)
                friendRequestAnswer(toId, answ, toName, fic, fId);
        }
        #endregion
        #endregion

        #region Tournament
        /// <summary>
        /// The curent ply identifier tur.
        /// </summary>
        private static int _curentPlyIdTur = -1;

        /// <summary>
        /// The curent tur identifier.
        /// </summary>
        private static int _curentTurId = -1;

        /// <summary>
        /// Invites the friend to tur.
        /// </summary>
        /// <param name="to_id">To_id.</param>
        /// <param name="tur_id">Tur_id.</param>
        public static void InviteFriendToTur(int to_id, int tur_id)
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                // Records myself as the queue owner. LeaveQueue compares against this id to choose
                // its command.
                _curentPlyIdTur = PlayerManager.PlayerIdentifier();
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.INV_TO_TUR},
                        {2, to_id},
                        {3, tur_id}
                });
            }
        }

        /// <summary>
        /// Starts the tur.
        /// </summary>
        public static void StartTur()
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.START_TUR}
                });
            }
        }

        /// <summary>
        /// Sets the answ to invite tur.
        /// </summary>
        /// <param name="f_id">F identifier.</param>
        /// <param name="answ">Answ.</param>
        /// <param name="tur_id">Tur identifier.</param>
        public static void SetAnswToInviteTur(int f_id, int answ, int tur_id)
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                // Only an accepted invite, where answ equals 1, records the host and tournament. A
                // refusal leaves the previous values.
                if (answ == 1)
                {
                    _curentPlyIdTur = f_id;
                    _curentTurId = tur_id;
                }
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.SET_INV_TUR},
                        {2, f_id},
                        {3, answ},
                        {4, tur_id}
                });
            }
        }

        /// <summary>
        /// Leaves the queue.
        /// </summary>
        public static void LeaveQueue()
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, (FriendsWorkType)(_curentPlyIdTur != PlayerManager.PlayerIdentifier() ? 15 : 16)},
                        {2, _curentPlyIdTur}
                });
            }
        }

        /// <summary>
        /// Gets my tur invite.
        /// </summary>
        public static void GetMyTurInvite()
        {
            if (PlayerManager.isPlayerAuthorized)
            {
                Connector.Sender(9, new Dictionary<byte, object>{
                        {1, FriendsWorkType.GET_INV_TUR}
                });
            }
        }

        /// <summary>
        /// Invoke when [return start search tur].
        /// </summary>
        /// <param name="mainTurId">Main tur identifier.</param>
        public static void _Returned_TurSearchStart(int mainTurId)
        {

            if (roomComplit != null)
                roomComplit();
        }

        /// <summary>
        /// Invoke when [return start tur play].
        /// </summary>
        /// <param name="i">The index.</param>
        public static void _Returned_TurSTARTPlay(int i)
        {
            Debug.Log("начало турнира");
        }

        /// <summary>
        /// Destroys the tur played room.
        /// </summary>
        public static void _Returned_DestroyTur()
        {


            // Resetting to -1 marks that no queue is current. The next LeaveQueue sends command 15
            // with id -1.
            _curentPlyIdTur = -1;
            _curentTurId = -1;

            if (destroyRoom != null)
                destroyRoom();
        }

        /// <summary>
        /// invoke when [return leave tur].
        /// </summary>
        public static void _Returned_LeaveTur()
        {
            _curentPlyIdTur = -1;
            _curentTurId = -1;
            if (leaveRoom != null)
                leaveRoom();
        }

        /// <summary>
        /// invoke when return queue info.
        /// </summary>
        /// <param name="counter">Counter.</param>
		public static void _Returned_TurCountPly(int counter)
        {
            if (roomCount != null)
                roomCount(counter);

        }

        /// <summary>
        /// Invoke when [return new invite to tur redy].
        /// </summary>
        /// <param name="fId">F identifier.</param>
        /// <param name="fName">F name.</param>
        public static void _Returned_NewInviteToTurRedy(int fId, string fName)
        {
            if (newFriendTurRequest != null)
                newFriendTurRequest(fId, fName);

        }

        /// <summary>
        /// Loads the invite tur list.
        /// </summary>
        /// <param name="data">Data.</param>
        internal static void _Returned_LoadInviteTurList(byte[] data)
        {

            var model = new mdl_Invite_Games().BeckDeSerialize<mdl_Invite_Games>(data) as mdl_Invite_Games;
            InviteTurnaments = model;
            if (friendsTurLoad != null && InviteTurnaments != null)
                friendsTurLoad(InviteTurnaments.invite_games.Count);
        }

        /// <summary>
        /// Add the new answer tur invite.
        /// </summary>
        /// <param name="toId">To identifier.</param>
        /// <param name="answ">Answ.</param>
        /// <param name="toName">To name.</param>
        internal static void _Returned_AddNewAnswerTurInvite(int toId, int answ, string toName)
        {
            if (friendTurRequestAnswer != null)
                friendTurRequestAnswer(toId, answ, toName);
        }

        #endregion

        #region details
        /// <summary>
        /// Updates the status of a friend.
        /// </summary>
        /// <param name="fId">F identifier.</param>
        /// <param name="status">Status.</param>
        internal static void _Returned_FriendStatusChangResiver(int fId, PlayerStatus status)
        {
            // Status changes for ids outside the friends list are ignored.
            if (MyFriends.ContainsKey(fId))
                MyFriends[fId].status = status;
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when friends list load successfully.
        /// </summary>
        public static event FriendListWorkEventHandler friendsListLoadSuccessfully;

        /// <summary>
        /// Occurs when friends request to.
        /// </summary>
        public static event FriendRequestOne friendsRequestTo;

        /// <summary>
        /// Occurs when friends request from.
        /// </summary>
        public static event FriendRequestOne friendsRequestFrom;

        /// <summary>
        /// Occurs when friends msg.
        /// </summary>
        public static event FriendMsgEventHandler friendMSG;

        /// <summary>
        /// Occurs when new friend game request.
        /// </summary>
        public static event FriendGamesRequest newFriendGameRequest;

        /// <summary>
        /// Occurs when cancel friend game request.
        /// </summary>
        public static event FriendGamesRequest CancelFriendGameRequest;

        /// <summary>
        /// Occurs when friends game load.
        /// </summary>
        public static event FriendGamesListLoad friendsGameLoad;

        /// <summary>
        /// Occurs when friend request answer.
        /// </summary>
        public static event FriendsGameAnsver friendRequestAnswer;

        /// <summary>
        /// Occurs when new friend tur request.
        /// </summary>
        public static event FriendTurRequest newFriendTurRequest;

        /// <summary>
        /// Occurs when friends tur load.
        /// </summary>
        public static event FriendTurListLoad friendsTurLoad;

        /// <summary>
        /// Occurs when friend tur request answer.
        /// </summary>
        public static event FriendTurAnsver friendTurRequestAnswer;

        /// <summary>
        /// Occurs when destroy room.
        /// </summary>
        public static event Action destroyRoom;

        /// <summary>
        /// Occurs when leave room.
        /// </summary>
        public static event Action leaveRoom;

        /// <summary>
        /// Occurs when room complit.
        /// </summary>
        public static event Action roomComplit;

        /// <summary>
        /// Occurs when room count.
        /// </summary>
        public static event Action<object> roomCount;
        #endregion
    }
}
