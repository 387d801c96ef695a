/*
 * Fills the top scoreboard for the local player and the opponent and drives their turn timers.
 * Manage writes each side's frame scores from the Game array. It then fills level, name, avatar
 * and card badge, from the local profile and subscription in FUN mode or from
 * BowlingGameManager.MachDate in COMPETE mode. UpdateIndication shows one timer at a time, on the
 * side whose id matches NowPlayerTurn, with fill and colour set from curVal against maxVal.
 */
using Bowling.GUI;
using Models;
using Managers;
using Managers.Bowling;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class TenFrames : IFrames
    {
        /// <summary>
        /// Timer colour while the elapsed share is at most 0.75; timerred is used above it.
        /// </summary>
        public Color timergreen;

        public Color timerred;

        /// <summary>
        /// Scoreboard row for games[0], and for MachDate index 0 in COMPETE mode.
        /// </summary>
        public TopUIPlayerManager you;

        /// <summary>
        /// Row for games[1] and MachDate index 1; hidden in one-player games.
        /// </summary>
        public TopUIPlayerManager opponent;

        /// <summary>
        /// Switched on only in COMPETE mode once match data exists, and off in FUN mode.
        /// </summary>
        public GameObject otherProfileCollider;

        public void DisableTimers()
        {
            // Activating first takes both timer objects through an enabled state, so enabled
            // components on them get Awake and OnEnable before both are hidden until a turn shows
            // one.
            you.timer.gameObject.SetActive(true);
            opponent.timer.gameObject.SetActive(true);
            you.timer.gameObject.SetActive(false);
            opponent.timer.gameObject.SetActive(false);
        }
        
        public void Start()
        {
            DisableTimers();
        }

        public override void Manage(bool isPlayer1, Game[] games,GameType gameType, int our_player_num)
        {
            int f = 0;
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                    
                    f = games[0].curFrame;

                    break;

                case GameModes.COMPETE:
                    
                    f = Mathf.Min(games[0].getFrameNum(), games[1].getFrameNum());
                    break;
            }

            if (f > games[0].FRAME_COUNT - 3)
                f = games[0].FRAME_COUNT - 3;

            // Your row always shows games[0]; the opponent row is only filled for TWO_PLAYER.
            CommonTopScreen.updateScoreIndication(you.frames.ToArray(), games[0],true);
            switch (gameType)
            {
                case GameType.ONE_PLAYER:

                    opponent.gameObject.SetActive(false);
                    break;

                case GameType.TWO_PLAYER:

                    opponent.gameObject.SetActive(true);
                    CommonTopScreen.updateScoreIndication(opponent.frames.ToArray(),games[1],true);
                    break;
            }

            switch(GameParams.getGameMode())
            {
                case GameModes.FUN:
                    otherProfileCollider.SetActive(false);

                    you.avatar.loadAvatar(PlayerManager.PlayerIdentifier());

                     you.lvl.text = PlayerManager.GetPlayerLevel().ToString();
                     you.username.GetComponent<Text>().text = GameParams.trimStringTo(25, PlayerManager.getAlias());


                    mdl_Services _service = null;
                    // Reset to the plain badge first, so a missing subscription or service shows
                    // no special card.
                    you.SetCards(ServiceType.None);
                    if (ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription, out _service))
                    {
                        mdl_Item_Service playerService = null;

                        if(_service.service != null)
                        {
                            if (_service.service.TryGetValue(ServiceType.CombinedGold, out playerService))
                            {
                                you.SetCards(ServiceType.CombinedGold);
                            }

                            // Checked after gold, so a subscription holding both services ends up
                            // showing the silver badge.
                            if (_service.service.TryGetValue(ServiceType.CombinedSilver, out playerService))
                            {
                                you.SetCards(ServiceType.CombinedSilver);
                            }
                        }
                    }

                    // The opponent name is a localized label looked up by key, cut to 25
                    // characters like the other names.
                    opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(25, SpriteTextHelper.GetTextFromXMLByKey("upper_monitor_LABEL_BOWLER2_ON"));
                    break;

                case GameModes.COMPETE:

                    // Without match data nothing is updated in COMPETE mode, and earlier names,
                    // avatars and badges stay in place.
                    if (BowlingGameManager.MachDate != null)
                    {
                        otherProfileCollider.SetActive(true);
                        you.lvl.text = BowlingGameManager.MachDate.player_level[0].ToString();
                        opponent.lvl.text = BowlingGameManager.MachDate.player_level[1].ToString();


                        // Index 0 of each MachDate list belongs to you and index 1 to the
                        // opponent.
                        string[] alias = BowlingGameManager.MachDate.ply_Alias.ToArray();
                        you.username.GetComponent<Text>().text = GameParams.trimStringTo(25, alias[0]);
                        opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(25, alias[1]);

                        you.avatar.loadAvatar(BowlingGameManager.MachDate.ply_id[0]);
                        opponent.avatar.loadAvatar(BowlingGameManager.MachDate.ply_id[1]);


                        you.SetCards(BowlingGameManager.MachDate.player_card[0]);
                        opponent.SetCards(BowlingGameManager.MachDate.player_card[1]);
                    }
                    break;

                default:
                    break;
            }
        }

        public override void UpdateIndication(float curVal, float maxVal)
        {
            // Both values zero means no running timer, so both timers are emptied and hidden.
            if (curVal != 0 || maxVal != 0)
            {
                // Clamp curVal into 0..maxVal so the fill stays within 0..1.
                if (curVal < 0)
                    curVal = 0;
                if (curVal > maxVal)
                    curVal = maxVal;
                // E.g. curVal 8 of maxVal 10 gives 0.8, above 0.75, so both timers turn red; 6 of
                // 10 stays green.
                if (curVal / maxVal > 0.75f)
                {
                    you.timer.color = timerred;
                    opponent.timer.color = timerred;
                }
                else
                {
                    you.timer.color = timergreen;
                    opponent.timer.color = timergreen;
                }

                // Only the timer of the player whose turn it is shows, filled to the elapsed
                // share; the other is zeroed and hidden.
                if (BowlingGameManager.MachDate.ply_id[0] == BowlingGameManager.NowPlayerTurn)
                {
                    you.timer.fillAmount = curVal / maxVal;

                    opponent.timer.fillAmount = 0;
                    you.timer.gameObject.SetActive(true);
                    opponent.timer.gameObject.SetActive(false);
                }
                else
                {
                    opponent.timer.fillAmount = curVal / maxVal;

                    you.timer.fillAmount = 0;
                    you.timer.gameObject.SetActive(false);
                    opponent.timer.gameObject.SetActive(true);
                }
            }
            else
            {
                you.timer.fillAmount = 0;
                opponent.timer.fillAmount = 0;
                you.timer.gameObject.SetActive(false);
                opponent.timer.gameObject.SetActive(false);
            }
        }
    }
}
