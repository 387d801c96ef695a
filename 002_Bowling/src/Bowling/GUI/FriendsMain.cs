/*
 * Window that lists the user's Facebook friends as FriendPrefab rows and fills them in as game
 * data arrives. Init subscribes to two PlayerReceiver events and asks the Graph API for friends;
 * the reply rebuilds one row per friend. An account check reply keyed by Facebook id then either
 * turns a row into an in-game player and requests its data, or shows the Facebook avatar; a player
 * data reply keyed by game id updates the matching row. Hide destroys the rows and unsubscribes,
 * so Init and Hide must be called in pairs or the handlers run more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Bowling.GUI;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Facebook.Unity;
using System.Collections;
using Bowling;

namespace Bowling.GUI {
    public class FriendsMain : FloatinMenuWnd {
        #region Variables

        [SerializeField]
        public InputField search;

        /**
     * @brief Facebook и игроки, что играют на этом устройстве
     */
        public GameObject friendPrefab;

        /**
     * @brief Facebook и приглашенные друзья, не играют
     */
        public GameObject friendInvitePrefab;

        /**
     * @brief Родительский блок для Prefab кнопки
     */
        public GameObject friendBlockParent;

        /// <summary>
        /// Null before the first friends reply and after Hide; the event handlers look rows up
        /// here.
        /// </summary>
        private List<FriendPrefab> instantiatedFriendPrefabs;

        #endregion


        /// <summary>
        /// Only the first page of at most 100 friends is requested; the reply is handled by
        /// facebookFriends.
        /// </summary>
        public void refreshWindow()
        {
            string data = "/me/friends?limit=100";
                    Debug.LogError("TEST");
            FB.API(data, HttpMethod.GET, facebookFriends);
        }

        public override void Refresh()
        { }
        public override void Init()
        {
            Receiver.PlayerReceiver.plyDateLoadSuccessfully += playerDataLoaded;
            Receiver.PlayerReceiver.actionAuthenticationMsg += checkAccount;

            refreshWindow();
        }

        /// <summary>
        /// Destroying friendObject removes each row from the scene; setting the list to null makes
        /// later player data events return early.
        /// </summary>
        public override void Hide()
        {
            if (instantiatedFriendPrefabs != null)
            {
                foreach (FriendPrefab friendPrefabsCounter in instantiatedFriendPrefabs)
                {
                    Destroy(friendPrefabsCounter.friendObject);


                }
                instantiatedFriendPrefabs = null;
            }




            Receiver.PlayerReceiver.plyDateLoadSuccessfully -= playerDataLoaded;
            Receiver.PlayerReceiver.actionAuthenticationMsg -= checkAccount;
        }

        public override void connectionStateChange() { }

        #region  Callback

        /**
     * @brief Коллатбк API запроса на список друзей в facebook
     */
        private void facebookFriends(IGraphResult result)
        {
            // On error the existing rows are left as they are.
            if (result.Error != null)
            {

                Debug.LogError(result.Error);
                return;
            }


            List<FacebookFriend> friends = new List<FacebookFriend>();
            List<object> data = new List<object>();
            // The reply must hold "data" as a list of dictionaries; the as-casts yield null for an
            // id or name that is not a string.
            data = (List<object>)result.ResultDictionary["data"];
            foreach (object friend in data)
            {
                FacebookFriend newUser = new FacebookFriend();
                newUser.id = ((Dictionary<string, object>)friend)["id"] as string;
                newUser.name = ((Dictionary<string, object>)friend)["name"] as string;
                friends.Add(newUser);
            }
            prepareFacebookFriendsWnd(friends);
        }





        /**
     * @brief Формирование списка facebook друзей
     */
        public void prepareFacebookFriendsWnd(List<FacebookFriend> friends)
        {
            Debug.LogError("Friends Count" + friends.Count);
            // A new reply replaces all rows, destroying the old ones first.
            if (instantiatedFriendPrefabs != null)
            {
                foreach(FriendPrefab friendPrefabsCounter in instantiatedFriendPrefabs)
                {
                    Destroy(friendPrefabsCounter.friendObject);

                   
                }
                instantiatedFriendPrefabs = null;
            }

            instantiatedFriendPrefabs = new List<FriendPrefab> ();

            foreach (FacebookFriend friend in friends)
            {
                GameObject tmpFriendPrefab = Instantiate(friendPrefab);
                FriendPrefab tmpFriendObject = tmpFriendPrefab.GetComponent<FriendPrefab>();

                // Every row starts as a plain Facebook friend with userId 0; checkAccount changes
                // it once the account check for its Facebook id answers.
                tmpFriendObject.blockType = TypeOfBlocks.FACEBOOK_FRIEND;
                tmpFriendObject.friend = friend;
                tmpFriendPrefab.SetActive(true);
                // Assigning transform.parent keeps the world scale, which alters the local scale,
                // so it is set back to 1 after reparenting.
                tmpFriendObject.friendObject.transform.parent = friendBlockParent.transform;
                tmpFriendObject.friendObject.transform.localScale = new Vector3(1, 1, 1);
                tmpFriendObject.updateUser();
                instantiatedFriendPrefabs.Add(tmpFriendObject);

            }
        }

        /*
     * @brief Обработчик события получения данных об игроке
     */
        private void playerDataLoaded(mdl_Player_Data data)
        {
            if (instantiatedFriendPrefabs == null)
                return;
            // Rows matched by game id; rows not yet confirmed by checkAccount still have userId 0.
            FriendPrefab prefab = findFriendPrefab(data.p_ID);
            if (prefab == null)
                return;
            prefab.plData = data;
            prefab.updateUser();
            prefab.placeListeners();
        }

        /*
     * @brief Поиск панели PlayerPrefab по его id
     */
        private FriendPrefab findFriendPrefab(int id)
        {
            foreach (FriendPrefab singleFriendPrefab in instantiatedFriendPrefabs)
            {
                if (singleFriendPrefab.userId == id)
                    return singleFriendPrefab;
            }
            return null;
        }

        /// <summary>
        /// Matches on the Facebook id instead of the game id; null when no row has it.
        /// </summary>
        private FriendPrefab findFriendPrefab(string a_id)
        {
            foreach (FriendPrefab singleFriendPrefab in instantiatedFriendPrefabs)
            {
                if (singleFriendPrefab.friend.id == a_id)
                    return singleFriendPrefab;
            }
            return null;
        }

        /*
     * @brief Обработчик события, проверки участия пользователя в игре
     */
        private void checkAccount(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string a_id)
        {
            // Only replies to a Facebook account check are handled; other methods and types are
            // ignored.
            if ((metod == sAuthenticationMethod.A_CHECK) && (type == sAuthenticationType.AT_FB))
            {
                Debug.LogError(a_id);
                // The code below expects a row for a_id to exist, since findFriendPrefab returns
                // null for an unknown id.
                FriendPrefab prefab = findFriendPrefab(a_id);

                // An answer of 1 gives the game id: the row becomes INGAME if that id is already
                // in MyFriends, otherwise PLAYING, then its game avatar loads and
                // GetOtherPlayerData is requested, whose reply returns through playerDataLoaded.
                if (answer == 1)
                {
                    prefab.userId = ret_p_id;
                    if (Managers.FriendsManager.MyFriends.ContainsKey(prefab.userId))
                    {
                        prefab.blockType = TypeOfBlocks.FACEBOOK_FRIEND_INGAME;
                    }
                    else
                    {
                        prefab.blockType = TypeOfBlocks.FACEBOOK_FRIEND_PLAYING;
                    }
                    prefab.updateUser();
                    prefab.friendObject.GetComponent<LoadAwatarScript>().loadPlayerAva(prefab.userId);
                    Managers.PlayerManager.GetOtherPlayerData(prefab.userId);
                }
                else
                {
                    prefab.placeListeners();
                    prefab.friendObject.GetComponent<LoadAwatarScript>().loadPlayerAvatarFacebook(prefab.friend.id, SocialNetworkHelper.AvaSize.small);
                }
            }
        }
        #endregion
        private class XXCompare : IComparer<FriendPrefab>
        {
            public int Compare(FriendPrefab x, FriendPrefab y)
            {
                if (x.blockType == y.blockType)
                    return x.userId - y.userId;
                else
                    return (int)x.blockType - (int)y.blockType;
            }
        }
    }
}
