/*
 * One row of a friends list: it shows a player's name, level, average score and avatar, and
 * chooses which action buttons are visible from the friend relationship. The owner sets userId,
 * blockType, friend and, once loaded, plData, then calls updateUser; that fills the text through
 * managePlInfoBlock and rebuilds the buttons through SetButton. While the row is enabled it
 * listens to ItemManager's service broadcast and tints the avatar when a reply is for its own
 * userId. Button handlers log an event through InfoManager and pass the action, keyed by userId,
 * to FriendsManager or to a popup window.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Models;
using Common;

namespace Bowling.GUI
{
    using UnityEngine;
    public class FriendPrefab : MonoBehaviour
    {
        public GameObject friendObject;
        /// <summary>
        /// Game player id, used as the key for service replies, the profile window, friend requests
        /// and invites; FriendsMain sets it only after an account check succeeds, so before that it
        /// keeps its default of 0.
        /// </summary>
        public int userId;
        /// <summary>
        /// Selects how managePlInfoBlock fills the name and score texts; values other than the
        /// three FACEBOOK_* cases leave them unchanged.
        /// </summary>
        public TypeOfBlocks blockType;
        public mdl_Player_Data plData;
        public FacebookFriend friend;
        /// <summary>
        /// Selects which action group SetButton shows.
        /// </summary>
        public TypeOfFriend friendType;
        public HTHPlayerPrefab avatar;

        public Button ChallengeButton;

        public Button DeleteFromFriend;

        /// <summary>
        /// Read only in the CALLING_TO_ME case of SetButton, and again when its buttons are
        /// clicked, so it must be set before SetButton runs for that type.
        /// </summary>
        public mdl_Invite_To_Game invite;


        public GameObject GetRequest;
        public Button GetRequestYes;
        public Button GetRequestNo;


        public GameObject addedFriend;
        public  Button cancelRequest;
        public Button PlayerOther;



        public GameObject CallingToMe;


        public GameObject ChallegeSent;
        public Button ChallegeSentBtn;


        public Button CallingYes;
        public Button CallingNo;


        public GameObject booble;

        public Text BuyIn;
        public Text Room;

        public Text avScoreObj;
        public Text nameObj;

        /// <summary>
        /// Text is filled before the buttons, and SetButton resets every button group, so calling
        /// this again after blockType, plData or friendType change redraws the whole row.
        /// </summary>
        public void updateUser()
        {
            managePlInfoBlock();
            manageRightBlock();
            SetButton();
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler per enabled
        /// row, so disabled or destroyed rows get no replies.
        /// </summary>
        public void OnEnable()
        {
            ItemManager.otherPlayerServicesResiver += ItemManager_otherPlayerServicesResiver;
        }

        public void OnDisable()
        {
            ItemManager.otherPlayerServicesResiver -= ItemManager_otherPlayerServicesResiver;
        }

        /// <summary>
        /// Gold is checked before silver, so if a subscription holds both services the later
        /// SetColor(1) wins; with only CombinedGold the color ends at 2.
        /// </summary>
        private void ItemManager_otherPlayerServicesResiver(System.Collections.Generic.Dictionary<OfferType, mdl_Services> obj, int id)
        {
            // The broadcast carries replies for any player, so replies for other ids are ignored.
            if (id == userId)
            {
                mdl_Services tmpServ = null;
                if (obj.TryGetValue(OfferType.Subscription, out tmpServ))
                {
                    mdl_Item_Service tmpItem = null;
                    if (tmpServ.service.TryGetValue(ServiceType.CombinedGold, out tmpItem))
                    {
                        avatar.SetColor(2);
                    }
                    if (tmpServ.service.TryGetValue(ServiceType.CombinedSilver, out tmpItem))
                    {
                        avatar.SetColor(1);
                    }
                }
            }
        }

        private void manageRightBlock()
        {
            switch(blockType)
            {
                case TypeOfBlocks.FACEBOOK_FRIEND_INGAME:
                    break;
                case TypeOfBlocks.FACEBOOK_FRIEND:
                    break;
                case TypeOfBlocks.FACEBOOK_FRIEND_PLAYING:
                    break;
            }
        }

        public void placeListeners()
        {
         switch(blockType)
            {
                case TypeOfBlocks.FACEBOOK_FRIEND_INGAME:
                    break;
                case TypeOfBlocks.FACEBOOK_FRIEND:
                    break;
                case TypeOfBlocks.FACEBOOK_FRIEND_PLAYING:
                    break;
            }
        }

        private void placeInviteListener(GameObject button, string fbUserId)
        {
            string id = fbUserId;
            Action action = delegate()
            {
                Dictionary<string, object> data =  new Dictionary<string, object>()
      {
        { "app_id", "YOUR_FACEBOOK_APP_ID" },
        { "message", "Invitation to Bowling Simulator" },
        { "to", id}
      };
            };
        }

        private void placeAddToFriends(GameObject button, int userId)
        {
            int id = userId;
            Action action = delegate ()
            {
                bool makeRequest = true;

                if (Managers.FriendsManager.RequesrIsAdd(id))
                    makeRequest = false;

                if (Managers.FriendsManager.RequestFromExists(id))
                {
                    Managers.FriendsManager.addApproveAddToFiends(id, FriendsStatus.STATUS_ADD);
                    makeRequest = false;
                }

                if (makeRequest)
                    Managers.FriendsManager.addToFiends(id);
            };
        }

        private void placeInfoListener(GameObject button, int userId)
        {
            int id = userId;
            Action action = delegate()
            {
            };
        }

        private void placeChallengeListener(GameObject button, int userId)
        {
            int id = userId;

            Action action = delegate()
            {
            };
        }

        /// <summary>
        /// The default texture is shown before LoadAvatar is asked for the image of this userId.
        /// </summary>
        public void loadPlayerAva()
        {
            avatar.avatar.texture = avatar.defaultAvatar;
            avatar.LoadAvatar(userId);
        }

        /// <summary>
        /// Needs plData with a statistics dictionary holding the key "averadgeScore"; a missing key
        /// throws KeyNotFoundException. The color is reset to 0 and the services request is sent,
        /// so the service handler can raise it to 1 or 2 when the reply for this userId arrives.
        /// </summary>
        public void manageUserData()
        {
            nameObj.text = plData.p_Alias;

            avatar.lvl.text = plData.cur_level.ToString();

            avatar.SetColor(0);
            ItemManager.getOtherPlayerServices(userId);
            avScoreObj.text = plData.p_Statistic.p_Statistic_Dic["averadgeScore"].ToString();
        }

        /// <summary>
        /// Clears what manageUserData filled and resets the avatar color to 0.
        /// </summary>
        public void emptyUserData()
        {
            nameObj.text = string.Empty;

            avatar.lvl.text = string.Empty;

            avatar.SetColor(0);
            avScoreObj.text = string.Empty;
        }

        /// <summary>
        /// friend must be set for every handled case. For the two in-game types the Facebook name
        /// is written first and replaced by the game alias and average score once plData exists, so
        /// a row still waiting for data shows the Facebook name and an empty score.
        /// </summary>
        private void managePlInfoBlock()
        {
            switch (blockType)
            {
                case TypeOfBlocks.FACEBOOK_FRIEND_PLAYING:
                case TypeOfBlocks.FACEBOOK_FRIEND_INGAME:
                    nameObj.text = friend.name;

                    avScoreObj.GetComponent<Text>().text = string.Empty;

                    if (plData != null)
                    {
                        nameObj.text = plData.p_Alias;

                        avScoreObj.text = plData.p_Statistic.p_Statistic_Dic["averadgeScore"].ToString();
                    }
                    break;
                case TypeOfBlocks.FACEBOOK_FRIEND:
                    nameObj.GetComponent<Text>().text = friend.name;

                    avScoreObj.GetComponent<Text>().text = string.Empty;
                    break;
            }

        }




        /// <summary>
        /// The player id is passed through the static HTHFriends.pID, so it must be set before
        /// showWindow opens the profile.
        /// </summary>
        public void showProfile()
        {

            Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.CC_MATCH_PROFILE,
              null }
        };
            InfoManager.SendEvent(LOG_EVENTS.CC_PROFILE, logData);

            HTHFriends.pID = userId;
            Singleton<PopupController>.Instance.menu.showWindow(typeof(HTHFriends));
        }

        /// <summary>
        /// Every group is hidden first so a row whose friendType changed keeps no buttons from the
        /// old type; each listener list is cleared before AddListener so repeated calls do not
        /// stack handlers and send a request several times per click. NONE leaves only the profile
        /// button active.
        /// </summary>
        public void SetButton()
        {            
            Debug.LogError(friendType);
            PlayerOther.onClick.RemoveAllListeners();
            PlayerOther.onClick.AddListener(showProfile);

            ChallengeButton.gameObject.SetActive(false);
            DeleteFromFriend.gameObject.SetActive(false);
            GetRequest.gameObject.SetActive(false);
            cancelRequest.gameObject.SetActive(false);
            addedFriend.SetActive(false);

            CallingToMe.SetActive(false);
            ChallegeSent.SetActive(false);


            switch (friendType)
            {
                case TypeOfFriend.NONE:
                    break;
                case TypeOfFriend.FRIENDS:
                    DeleteFromFriend.gameObject.SetActive(true);
                    addedFriend.SetActive(true);
                    ChallengeButton.gameObject.SetActive(true);
                    ChallengeButton.onClick.RemoveAllListeners();
                    // The lambda reads the userId field when clicked, not when attached, so a
                    // later change of userId also changes which friend is challenged.
                    ChallengeButton.onClick.AddListener(() =>
                    {
                        FriendsOil.FriendID = userId;
                        Singleton<PopupController>.Instance.menu.showWindow(typeof(FriendsOil));
                    });

                    DeleteFromFriend.onClick.RemoveAllListeners();
                    DeleteFromFriend.onClick.AddListener(removeFromFriends);
                    break;
                case TypeOfFriend.FRIENDS_REQUESTS:
                    GetRequest.SetActive(true);
                    GetRequestYes.onClick.RemoveAllListeners();
                    GetRequestYes.onClick.AddListener(acceptListener);

                    GetRequestNo.onClick.RemoveAllListeners();
                    GetRequestNo.onClick.AddListener(()=>
                    {

                        Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.FRIENDS_FRIENDSHIP_REQUEST_CLOSE,
              null }
        };
                        InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

                        // Declining a friend request answers it with STATUS_NOT_ADD, where
                        // accepting in acceptListener uses STATUS_ADD.
                        Managers.FriendsManager.addApproveAddToFiends(userId, FriendsStatus.STATUS_NOT_ADD);
                    });
                    break;
                case TypeOfFriend.SENT_REQUESTS:
                    cancelRequest.gameObject.SetActive(true);
                    cancelRequest.onClick.RemoveAllListeners();
                    cancelRequest.onClick.AddListener(()=>
                    {

                        Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.FRIENDS_DELETE_FRIENDSHIPREQUEST,
              null }
        };
                        InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

                        Managers.FriendsManager.removeFromAddFriendsQuery(userId);
                    }
                        );
                    break;
           
                case TypeOfFriend.IAM_CALLING:
                    addedFriend.SetActive(true);
                    ChallegeSent.SetActive(true);

                    ChallegeSentBtn.onClick.RemoveAllListeners();
                    ChallegeSentBtn.onClick.AddListener(() =>
                    {
                        cancelChallenge(userId);
                    });

                    break;

                case TypeOfFriend.CALLING_TO_ME:
                    addedFriend.SetActive(true);

                    CallingToMe.SetActive(true);

                    Room.text = FourFrames.GetRoomTitle(false, invite.room_id, 0).ToUpper();
                    BuyIn.text = invite.bet.ToString();
                  

                    CallingYes.onClick.RemoveAllListeners();
                    CallingYes.onClick.AddListener(() =>
                    {
                        // The comparison is strict: with 40 chips and a bet of 50 the no-money
                        // popup opens and no answer is sent, while with 50 chips and a bet of 50
                        // the challenge is accepted.
                        if (Managers.PlayerManager.getChips() < invite.bet)
                        {
                            Singleton<PopupController>.Instance.CreateNoMoney(COST_TYPE.CT_GAME1);
                        }
                        else
                        {
                            Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
                { TypeData.FRIENDS_CHALLENGE_REQUEST_OK,
                  null } };
                            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

                            // An answer of 1 accepts the invite; the decline handler below sends
                            // -1 with the same room and bet.
                            Managers.FriendsManager.SetAnswToInvite(userId, 1, invite.room_id, invite.bet);
                        }
                    });
                    CallingNo.onClick.RemoveAllListeners();
                    CallingNo.onClick.AddListener(() =>
                    {
                        Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.FRIENDS_CHALLENGE_REQUEST_CLOSE,
              null } };
                        InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

                        Managers.FriendsManager.SetAnswToInvite(userId, -1, invite.room_id, invite.bet);
                    });
                    break;
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name; the only caller passes the field.
        /// </summary>
        private void cancelChallenge(int userId)
        {
            Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.FRIENDS_DELETE_CHALLENGEREQUEST,
              null }
        };
            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

            Debug.Log("Cancel challenge");
            Managers.FriendsManager.CancelInviteFriendsToGame(userId);
        }

        /// <summary>
        /// Only opens a confirmation popup with the shown name and the id; removal itself happens
        /// from that popup.
        /// </summary>
        private void removeFromFriends()
        {
            Singleton<PopupController>.Instance.CreateDeleteFriends(nameObj.text, userId);
        }

        private void acceptListener()
        {
            Dictionary<TypeData, object> logData = new Dictionary<TypeData, object> {
            { TypeData.FRIENDS_FRIENDSHIP_REQUEST_OK,
              null }
        };
            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, logData);

            Managers.FriendsManager.addApproveAddToFiends(userId, FriendsStatus.STATUS_ADD);
        }
    }
}
