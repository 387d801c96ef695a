/*
 * Passes player results from the server handlers on to interface subscribers through static
 * events. Each method takes values that have already been parsed, checks that its event has at
 * least one handler, and hands those values on unchanged and in the same order. Because the events
 * are static, a handler stays attached for the life of the app domain until it is removed with -=.
 * The class holds no other state and no method returns anything, so calls can arrive in any order
 * and each one only notifies the listeners that are attached at that moment.
 */
using System.Collections.Generic;
using Models;

namespace Receiver
{
    /// <summary>
    /// Hub between PlayerManager's server handlers and the interface: each call raises the event
    /// the windows listen to. An event with no subscriber is skipped; a call no window listens
    /// for ends here.
    /// </summary>
    public static class PlayerReceiver
    {
        /// <summary>
        /// Login and registration success use the same handler type. The player id and password
        /// string reach subscribers exactly as they were passed in, with no check or change.
        /// </summary>
        public static event ActionUserDateEventHandler plyLoginSuccessfully;
        public static event ActionUserDateEventHandler plyRegistrSuccessfully;
        /// <summary>
        /// Login and registration failures carry the server's error code as an int, forwarded
        /// without interpretation.
        /// </summary>
        public static event ActionIntEventHandler plyLoginUnSuccessfully;
        public static event ActionIntEventHandler plyRegistrUnSuccessfully;
        public static event PlayerDateLoadEventHandler plyDateLoadSuccessfully;
        public static event ActionEventHandler nameCheng;
        public static event ActionEventHandler locationCheng;
        public static event ActionEventHandler genderCheng;
        public static event ActionEventHandler updDebugFlag;
        /// <summary>
        /// Subscribers get the method, answer, type, returned player id and returned key in the
        /// order of the AuthenticationMsg parameters.
        /// </summary>
        public static event ActionAuthenticationEventHandler actionAuthenticationMsg;
        public static event PlayerEnableAut playerEnableAuthResiver;
        public static event BalanceEventHandler plyBalanceChenge;
        public static event ActionEventHandler serviceCardExpire;
        public static event ActionEventHandler goldDayCardReceived;
        public static event ActionEventHandler updateLevel;
        public static event ActionIntEventHandler updateExperience;
        public static event ActionEventHandler plyStatChanged;
        public static event ActionIntEventHandler dailyRevardAvailable;

        public static void LoginSuccessfully(int p_id, string pass)
        {
            // The null check means that when no window has subscribed, the call returns quietly
            // instead of throwing.
            if (plyLoginSuccessfully != null) plyLoginSuccessfully(p_id, pass);
        }

        public static void RegistrSuccessfully(int p_id, string pass)
        {
            if (plyRegistrSuccessfully != null) plyRegistrSuccessfully(p_id, pass);
        }

        public static void LoginUnSuccessfully(int error)
        {
            if (plyLoginUnSuccessfully != null) plyLoginUnSuccessfully(error);
        }

        public static void RegistrUnSuccessfully(int error)
        {
            if (plyRegistrUnSuccessfully != null) plyRegistrUnSuccessfully(error);
        }

        public static void LoadPlayerDateSuccessfully(mdl_Player_Data ply)
        {
            if (plyDateLoadSuccessfully != null) plyDateLoadSuccessfully(ply);
        }

        public static void LoadPlayerDateUnSuccessfully(int error)
        {
        }

        public static void GetOtherPlayerData(mdl_Player_Data ply)
        {
        }

        /// <summary>
        /// Raises the window event of the changed field; a change of all player data raises name,
        /// location and gender.
        /// </summary>
        public static void UpdatePlayerDate(UPDATE_PLAYER_DATE upd)
        {
            // For UPD_ALL_PLAYER_DATA the three events fire in this order: name, then location,
            // then gender. A handler for an earlier event therefore runs before the later events
            // are raised.
            if (upd == UPDATE_PLAYER_DATE.UPD_NAME || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                if (nameCheng != null) nameCheng();
            if (upd == UPDATE_PLAYER_DATE.UPD_LOCATION || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                if (locationCheng != null) locationCheng();
            if (upd == UPDATE_PLAYER_DATE.UPD_GENDER || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                if (genderCheng != null) genderCheng();
            // The debug flag is not part of the all-data change. Only UPD_DEBUG_FLAG raises
            // updDebugFlag, so a full update leaves its listeners untouched.
            if (upd == UPDATE_PLAYER_DATE.UPD_DEBUG_FLAG)
                if (updDebugFlag != null) updDebugFlag();
        }

        public static void KeyPairSettingUpdate()
        {
        }

        public static void AuthenticationMsg(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string ret_key)
        {
            if (actionAuthenticationMsg != null) actionAuthenticationMsg(metod, answer, type, ret_p_id, ret_key);
        }

        public static void _Returned_AllEnableAuthenticationMethod(byte fb, byte google, byte email)
        {
            // The three byte flags are forwarded as received, in the parameter order fb, google,
            // email, without being turned into bools.
            if (playerEnableAuthResiver != null) playerEnableAuthResiver(fb, google, email);
        }

        public static void _Returned_PlayerStatusSendResiver(int p_id, PlayerStatus status)
        {
        }

        public static void _Returned_NoAutorization()
        {
        }

        public static void SplitStatisticLoad(List<mdl_Split_Statistic_Data> ss_list)
        {
        }

        public static void SplitShareLoad(bool isEnable, List<int> shareSplit)
        {
        }

        public static void PlayerBalanceCheng(PlayerBalance type_trance, int curent_trans, BalanceType balancetype)
        {
            // Subscribers get the kind of change, the amount of this transaction and which balance
            // it applies to. No running total is computed here.
            if (plyBalanceChenge != null) plyBalanceChenge(type_trance, curent_trans, balancetype);
        }

        public static void ServiceCardExpireSoon()
        {
            if (serviceCardExpire != null) serviceCardExpire();
        }

        public static void GiveGoldDayCardOnThirdLevel()
        {
            if (goldDayCardReceived != null) goldDayCardReceived();
        }

        public static void SetPlatformIdComplit()
        {
        }

        public static void GameResoult(List<mdl_GameResult> results)
        {
        }

        /// <summary>
        /// The gain goes to updateExperience; a new level also raises updateLevel, after it.
        /// </summary>
        public static void UpdatePlayerExperience(bool isLevel, int count)
        {
            // For example, (true, 50) raises updateExperience(50) and then updateLevel(), while
            // (false, 50) raises only updateExperience(50).
            if (updateExperience != null) updateExperience(count);
            if (isLevel)
                if (updateLevel != null) updateLevel();
        }

        public static void UpdatePlayerStats()
        {
            if (plyStatChanged != null) plyStatChanged();
        }

        public static void UpdateStashedBalance(float coins, float chips)
        {
        }

        public static void UpdateStashedFriends(List<int> stashed_friends)
        {
        }

        public static void UpdateStashedData(float coins, float chips, List<int> stashed_friends)
        {
        }

        public static void UpdateRoomStats(int room_id)
        {
        }

        public static void UpdateDailyRewardAwailableStatus(int reward_id)
        {
            // Only the availability of a reward raises an event, and the reward id is passed
            // through unchanged. Receiving a reward, through UpdateDailyRewardReciveStatus, raises
            // nothing.
            if (dailyRevardAvailable != null) dailyRevardAvailable(reward_id);
        }

        public static void UpdateDailyRewardReciveStatus(int reward_id)
        {
        }

        public static void RoomStatLoad(Dictionary<int, int> room_stat)
        {
        }
    }
}
