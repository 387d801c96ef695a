/*
 * Fills the upper score monitor for the seven-frame layout. Manage writes the score cells, names,
 * levels, avatars and card badges according to game mode and player count. UpdateIndication drives
 * the shot timers. The you and opponent TopUIPlayerManager panels are the state both methods write
 * to. Timers start hidden through DisableTimers, which FramesManager also calls when it switches
 * to this view. They appear again only when UpdateIndication gets a nonzero value or limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Models;

namespace Bowling.GUI {
    //this class managing 7-frame monitor switch 
    public class FiveFrames : IFrames {
        /// <summary>
        /// Timer fill colours: timergreen while up to 75% of the allowed time is used, timerred
        /// beyond that.
        /// </summary>
        public Color timergreen;
        public Color timerred;
        /// <summary>
        /// Switched on only in compete mode when match data exists; fun and tutorial modes switch
        /// it off.
        /// </summary>
        public GameObject otherProfileCollider;
        public TopUIPlayerManager you;
        public TopUIPlayerManager opponent;
        /// <summary>
        /// Assigned directly to the opponent avatar picture in the second tutorial, where the
        /// opponent is a bot.
        /// </summary>
        public Texture tutorialavatar;

        public void Start() {
            DisableTimers();
        }

        /// <summary>
        /// Leaves both timers hidden. Switching each on before off lets a timer object that has
        /// never been active run its Unity activation callbacks (Awake, OnEnable) before it is
        /// hidden.
        /// </summary>
        public void DisableTimers() {

            you.timer.gameObject.SetActive(true);
            opponent.timer.gameObject.SetActive(true);
            you.timer.gameObject.SetActive(false);
            opponent.timer.gameObject.SetActive(false);
        }

        /// <summary>
        /// games[0] always feeds the you side and games[1] the opponent side, so games needs a
        /// second entry whenever gameType is TWO_PLAYER.
        /// </summary>
        public override void Manage(bool isPlayer1, Game[] games, GameType gameType, int our_player_num) {
            //calculating how many frames do we have to display
            int visibleFrames = 0;
            switch(GameParams.getGameMode()) {
                case GameModes.FUN:
                    visibleFrames = games[0].curFrame;
                    break;
                case GameModes.COMPETE:
                    visibleFrames = Mathf.Min(games[0].getFrameNum(), games[1].getFrameNum());
                    break;
            }

            if(visibleFrames > games[0].FRAME_COUNT - 3)
                visibleFrames = games[0].FRAME_COUNT - 3;

            // The you side's score cells are refreshed whatever the mode or player count.
            CommonTopScreen.updateScoreIndication(you.frames.ToArray(), games[0], true);

            switch(gameType) {
                // A one-player game hides the whole opponent panel and leaves its score cells as
                // they were.
                case GameType.ONE_PLAYER:
                    opponent.gameObject.SetActive(false);
                    break;
                case GameType.TWO_PLAYER:
                    opponent.gameObject.SetActive(true);
                    CommonTopScreen.updateScoreIndication(opponent.frames.ToArray(), games[1], true);

                    break;
            }

            switch(GameParams.getGameMode()) {
                case GameModes.FUN:
                    otherProfileCollider.SetActive(false);
                    you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                    you.lvl.text = Managers.PlayerManager.GetPlayerLevel().ToString();
                    you.username.GetComponent<Text>().text = GameParams.trimStringTo(15, Managers.PlayerManager.getAlias());

                    mdl_Services Subscription_service = null;
                    // The badge is reset to none and then set from the subscription inventory.
                    // Gold is checked before silver, so holding both ends on silver. With no
                    // subscription entry, or a null service map, the badge stays at none.
                    you.SetCards(ServiceType.None);
                    if(ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription, out Subscription_service)) {
                        mdl_Item_Service card_class = null;
                        if(Subscription_service.service != null) {
                            if(Subscription_service.service.TryGetValue(ServiceType.CombinedGold, out card_class)) {
                                you.SetCards(ServiceType.CombinedGold);
                            }
                            if(Subscription_service.service.TryGetValue(ServiceType.CombinedSilver, out card_class)) {
                                you.SetCards(ServiceType.CombinedSilver);
                            }
                        }
                    }

                    // In fun mode the opponent name is a localized label looked up by key, not a
                    // player alias.
                    opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(15, SpriteTextHelper.GetTextFromXMLByKey("upper_monitor_LABEL_BOWLER2_ON"));
                    break;
                case GameModes.TUTORIAL:

                    otherProfileCollider.SetActive(false);
                    // Only TUTORIAL_1 and TUTORIAL_2 are handled; other tutorial submodes leave
                    // the panel unchanged.
                    switch(GameParams.getGameSubMode()) {
                        case GameSubMode.TUTORIAL_1:

                            you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                            you.lvl.text = TutorialManager.lvl.ToString();
                            you.username.GetComponent<Text>().text = GameParams.trimStringTo(15, Managers.PlayerManager.getAlias());

                            mdl_Services Subscription_service1 = null;
                            you.SetCards(ServiceType.None);
                            if(ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription, out Subscription_service1)) {
                                mdl_Item_Service card_class1 = null;
                                if(Subscription_service1.service != null) {
                                    if(Subscription_service1.service.TryGetValue(ServiceType.CombinedGold, out card_class1)) {
                                        you.SetCards(ServiceType.CombinedGold);
                                    }
                                    if(Subscription_service1.service.TryGetValue(ServiceType.CombinedSilver, out card_class1)) {
                                        you.SetCards(ServiceType.CombinedSilver);
                                    }
                                }
                            }
                            break;
                        case GameSubMode.TUTORIAL_2:

                            you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                            you.lvl.text = TutorialManager.lvl.ToString();
                            you.username.GetComponent<Text>().text = GameParams.trimStringTo(15, Managers.PlayerManager.getAlias());

                            mdl_Services Subscription_service2 = null;
                            you.SetCards(ServiceType.None);
                            // The second tutorial shows a fixed level-1 bot with no cards. Its
                            // avatar component is disabled and the tutorial texture is put on its
                            // picture instead of being loaded.
                            opponent.username.GetComponent<Text>().text = "ROOKIE BOT";
                            opponent.lvl.text = "1";
                            opponent.SetCards(ServiceType.None);
                            opponent.avatar.enabled = false;
                            opponent.avatar.picture.texture = tutorialavatar;

                            break;
                    }
                    break;
                case GameModes.COMPETE:
                    // Without match data nothing is touched, so names, avatars and the profile
                    // collider keep their previous state.
                    if(Managers.Bowling.BowlingGameManager.MachDate != null) {
                        otherProfileCollider.SetActive(true);
                        you.lvl.text = Managers.Bowling.BowlingGameManager.MachDate.player_level[0].ToString();
                        opponent.lvl.text = Managers.Bowling.BowlingGameManager.MachDate.player_level[1].ToString();
                        var playnames = Managers.Bowling.BowlingGameManager.MachDate.ply_Alias.ToArray();
                        you.username.GetComponent<Text>().text = GameParams.trimStringTo(15, playnames[0]);
                        opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(15, playnames[1]);
                        you.avatar.loadAvatar(Managers.Bowling.BowlingGameManager.MachDate.ply_id[0]);
                        // Re-enabled because the second tutorial disables the opponent avatar.
                        opponent.avatar.enabled = true;
                        opponent.avatar.loadAvatar(Managers.Bowling.BowlingGameManager.MachDate.ply_id[1]);
                        you.SetCards(Managers.Bowling.BowlingGameManager.MachDate.player_card[0]);
                        opponent.SetCards(Managers.Bowling.BowlingGameManager.MachDate.player_card[1]);
                    }
                    break;
                default:
                    
                    break;
            }
        }

        /// <summary>
        /// Shows the timer of whoever has the turn. curVal is clamped into 0..maxVal, the fill is
        /// curVal/maxVal, and above 0.75 both timers turn red. Example: curVal 8 with maxVal 10
        /// gives a red timer filled to 80%; curVal 12 is clamped to 10 and fills it completely.
        /// </summary>
        public override void UpdateIndication(float curVal, float maxVal) {
            if(curVal != 0 || maxVal != 0) {
                if(curVal < 0)
                    curVal = 0;
                if(curVal > maxVal)
                    curVal = maxVal;
                if(curVal / maxVal > 0.75f) {
                    you.timer.color = timerred;
                    opponent.timer.color = timerred;
                } else {
                    you.timer.color = timergreen;
                    opponent.timer.color = timergreen;
                }

                // The you timer runs only when the first match player id equals NowPlayerTurn;
                // otherwise the opponent timer runs. The idle side is emptied and hidden.
                if(Managers.Bowling.BowlingGameManager.MachDate.ply_id[0] == Managers.Bowling.BowlingGameManager.NowPlayerTurn) {

                    you.timer.fillAmount = curVal / maxVal;
                    you.timer.gameObject.SetActive(true);

                    opponent.timer.gameObject.SetActive(false);
                    opponent.timer.fillAmount = 0f;

                } else {
                    opponent.timer.fillAmount = curVal / maxVal;
                    you.timer.fillAmount = 0f;
                    you.timer.gameObject.SetActive(false);
                    opponent.timer.gameObject.SetActive(true);
                }

            } else {
                // Passing 0 for both arguments hides and empties both timers.
                you.timer.fillAmount = 0f;
                opponent.timer.fillAmount = 0f;

                you.timer.gameObject.SetActive(false);
                opponent.timer.gameObject.SetActive(false);
            }



        }
    }
}
