/*
 * Chooses which score monitor is visible and forwards game and timer updates to the monitors. The
 * G_SCORE_TYPE setting selects the four-frame view at 0 and a detailed view otherwise. The
 * detailed view is the seven-frame monitor when curFrameCount is 7 and the ten-frame one
 * otherwise. Manage records curFrameCount from the game before choosing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Bowling.GUI {
    public class FramesManager : MonoBehaviour {
        public FourFrames four;
        public FiveFrames five;
        public TenFrames ten;
        public TimerManager timer;
        public FloatingMenu menu;
        /// <summary>
        /// Frame count of the last game passed to Manage; setFrames reads it to pick the detailed
        /// view.
        /// </summary>
        public int curFrameCount;

        public void ShowTenFrame() {
            four.gameObject.SetActive(false);
            five.gameObject.SetActive(false);
            ten.gameObject.SetActive(true);
            ten.DisableTimers();
        }

        public void ShowFiveFrame() {
            four.gameObject.SetActive(false);
            five.gameObject.SetActive(true);
            five.DisableTimers();
            ten.gameObject.SetActive(false);
        }

        public void setFrames() {
            if(GameParams.GetSetting(SettingType.G_SCORE_TYPE) == 0) {
                five.gameObject.SetActive(false);
                ten.gameObject.SetActive(false);
                four.gameObject.SetActive(true);
            } else {
                four.gameObject.SetActive(false);
                five.gameObject.SetActive(false);
                ten.gameObject.SetActive(false);

                if(curFrameCount == 7) {
                    five.gameObject.SetActive(true);
                } else {
                    ten.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The matching detailed monitor and the four-frame monitor are both refreshed on each
        /// call, so whichever one setFrames shows already holds current data.
        /// </summary>
        public void Manage(bool isPlayer1, Game[] games, GameType gameType, int our_player_num) {
            curFrameCount = games[0].FRAME_COUNT;
            setFrames();
            if(games[0].FRAME_COUNT == 7) {
                five.Manage(isPlayer1, games, gameType, our_player_num);
                four.Manage(isPlayer1, games, gameType, our_player_num);
            } else {
                ten.Manage(isPlayer1, games, gameType, our_player_num);
                four.Manage(isPlayer1, games, gameType, our_player_num);
            }
        }

        /// <summary>
        /// Every monitor gets the update, hidden ones included.
        /// </summary>
        public void UpdateIndication(float curVal, float maxVal) {
            timer.UpdateIndication(curVal, maxVal);
            five.UpdateIndication(curVal, maxVal);
            four.UpdateIndication(curVal, maxVal);
            ten.UpdateIndication(curVal,maxVal);
        }

        /// <summary>
        /// Stores the score type, reapplies visibility, and logs the switch as a match or practice
        /// event; tutorial switches are stored but not logged.
        /// </summary>
        public void SetFrames(int ID) {
            GameParams.SetSetting(SettingType.G_SCORE_TYPE, ID);
            setFrames();

            Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>();
            switch(GameParams.getGameMode()) {
                case GameModes.COMPETE:
                    dict.Add(TypeData.CC_MATCH_SCORE_SWITCH, ID);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dict);
                    break;
                case GameModes.FUN:
                    dict.Add(TypeData.CC_PRACTICE_SCORE_SWITCH, ID);
                    InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, dict);
                    break;
            }
        }

        /// <summary>
        /// In compete games id indexes the match player ids, 0 for the you side and 1 for the
        /// opponent. Fun games always show the local player, and tutorial games do nothing. Both
        /// handled modes log the CC_MATCH event.
        /// </summary>
        public void ShowProfile(int id) {
            if(GameParams.getGameMode() != GameModes.TUTORIAL) {
                menu.activateFloatingMenu(true, true);
                Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>();
                dict.Add(TypeData.CC_MATCH_PROFILE, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dict);

                switch(GameParams.getGameMode()) {
                    case GameModes.COMPETE:
                        HTHFriends.pID = Managers.Bowling.BowlingGameManager.MachDate.ply_id[id];
                        break;
                    case GameModes.FUN:
                        HTHFriends.pID = Managers.PlayerManager.PlayerIdentifier();
                        break;
                }
                menu.showWindow(typeof(HTHFriends));
            }
        }

    }
}
