using System;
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
        public static event ActionUserDateEventHandler plyLoginSuccessfully;
        public static event ActionUserDateEventHandler plyRegistrSuccessfully;
        public static event ActionIntEventHandler plyLoginUnSuccessfully;
        public static event ActionIntEventHandler plyRegistrUnSuccessfully;
        public static event PlayerDateLoadEventHandler plyDateLoadSuccessfully;
        public static event Action<UPDATE_PLAYER_DATE> plyDateUpdate;
        public static event ActionEventHandler nameCheng;
        public static event ActionEventHandler locationCheng;
        public static event ActionEventHandler genderCheng;
        public static event ActionEventHandler updDebugFlag;
        public static event ActionAuthenticationEventHandler actionAuthenticationMsg;
        public static event PlayerEnableAut playerEnableAuthResiver;
        public static event BalanceEventHandler plyBalanceChenge;
        public static event ActionEventHandler serviceCardExpire;
        public static event ActionEventHandler goldDayCardReceived;
        public static event ActionEventHandler updateLevel;
        public static event ActionIntEventHandler updateExperience;
        public static event ActionEventHandler plyStatChanged;
        public static event StashedBalanceEventHandler stashedBalanceUpdate;
        public static event ActionIntEventHandler dailyRevardAvailable;
        public static event ActionIntEventHandler dailyRevardRecived;

        public static void LoginSuccessfully(int p_id, string pass)
        {
            plyLoginSuccessfully?.Invoke(p_id, pass);
        }

        public static void RegistrSuccessfully(int p_id, string pass)
        {
            plyRegistrSuccessfully?.Invoke(p_id, pass);
        }

        public static void LoginUnSuccessfully(int error)
        {
            plyLoginUnSuccessfully?.Invoke(error);
        }

        public static void RegistrUnSuccessfully(int error)
        {
            plyRegistrUnSuccessfully?.Invoke(error);
        }

        public static void LoadPlayerDateSuccessfully(mdl_Player_Data ply)
        {
            plyDateLoadSuccessfully?.Invoke(ply);
        }

        public static void LoadPlayerDateUnSuccessfully(int error)
        {
        }

        public static void GetOtherPlayerData(mdl_Player_Data ply)
        {
        }

        /// <summary>
        /// Raises the general update, then the window event of the changed field; a change of all
        /// player data raises name, location and gender.
        /// </summary>
        public static void UpdatePlayerDate(UPDATE_PLAYER_DATE upd)
        {
            plyDateUpdate?.Invoke(upd);
            if (upd == UPDATE_PLAYER_DATE.UPD_NAME || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                nameCheng?.Invoke();
            if (upd == UPDATE_PLAYER_DATE.UPD_LOCATION || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                locationCheng?.Invoke();
            if (upd == UPDATE_PLAYER_DATE.UPD_GENDER || upd == UPDATE_PLAYER_DATE.UPD_ALL_PLAYER_DATA)
                genderCheng?.Invoke();
            if (upd == UPDATE_PLAYER_DATE.UPD_DEBUG_FLAG)
                updDebugFlag?.Invoke();
        }

        public static void KeyPairSettingUpdate()
        {
        }

        public static void AuthenticationMsg(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string ret_key)
        {
            actionAuthenticationMsg?.Invoke(metod, answer, type, ret_p_id, ret_key);
        }

        public static void _Returned_AllEnableAuthenticationMethod(byte fb, byte google, byte email)
        {
            playerEnableAuthResiver?.Invoke(fb, google, email);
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
            plyBalanceChenge?.Invoke(type_trance, curent_trans, balancetype);
        }

        public static void ServiceCardExpireSoon()
        {
            serviceCardExpire?.Invoke();
        }

        public static void GiveGoldDayCardOnThirdLevel()
        {
            goldDayCardReceived?.Invoke();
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
            updateExperience?.Invoke(count);
            if (isLevel)
                updateLevel?.Invoke();
        }

        public static void UpdatePlayerStats()
        {
            plyStatChanged?.Invoke();
        }

        public static void UpdateStashedBalance(float coins, float chips)
        {
            stashedBalanceUpdate?.Invoke(coins, chips);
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
            dailyRevardAvailable?.Invoke(reward_id);
        }

        public static void UpdateDailyRewardReciveStatus(int reward_id)
        {
            dailyRevardRecived?.Invoke(reward_id);
        }

        public static void RoomStatLoad(Dictionary<int, int> room_stat)
        {
        }
    }
}
