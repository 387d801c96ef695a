/*
 * Drives the four-frame score monitor: four consecutive frame columns around the current frame,
 * each player's MaxGetScore result and the gap between them, and a room or oil title in compete
 * games. Manage picks the frame window from the mode and frame progress, then fills the column
 * labels and score cells. It computes the gap from MaxGetScore, then sets names, levels, avatars
 * and cards per mode, switching on the one- or two-player table to match. UpdateIndication handles
 * the timers as the seven-frame monitor does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Models;

namespace Bowling.GUI {
    public class FourFrames : IFrames {
        public Color timergreen;
        public Color timerred;

        /// <summary>
        /// delta[0] shows games[0] minus games[1] and delta[1] the reverse; only the local player's
        /// label gets text.
        /// </summary>
        public GameObject[] delta;
        public Color green,red;
        public List<Text> framesText;
        public Text roomText;

        public GameObject onePlayerTable;
        public GameObject twoPlayerTable;
        public TopUIPlayerManager you;
        public TopUIPlayerManager opponent;
        public Texture tutorialavatar;

        public GameObject otherProfileCollider;

        /// <summary>
        /// Indexed by room id minus one, so room id 1 is the first entry.
        /// </summary>
        private static string[] roomnames = new string[] { "Big Ben", "Great Wall", "Stonehenge", "Statue of Liberty", "Tower of Pisa", "Chichen Itza", "Taj Mahal", "Eiffel Tower", "Sphinx", "Red Square", "Pro Room", "Invisible Oil Pattern", "Fast Track" };

        /// <summary>
        /// Both ids are one-based. Example: isOilVisible true with oilId 2 gives
        /// oilMaps[1].longOilName; isOilVisible false with roomId 3 gives "Stonehenge".
        /// </summary>
        public static string GetRoomTitle(bool isOilVisible, int roomId, int oilId) {
            if (isOilVisible && oilId > 0)
            {
                return GameParams.oilMaps[oilId - 1].longOilName;
            }
            else
                return roomnames[roomId - 1];
        }

        /// <summary>
        /// Same on-then-off toggle as FiveFrames.DisableTimers, leaving both timers hidden.
        /// </summary>
        public void Start() {
            you.timer.gameObject.SetActive(true);
            opponent.timer.gameObject.SetActive(true);
            you.timer.gameObject.SetActive(false);
            opponent.timer.gameObject.SetActive(false);
        }

        public override void Manage(bool isPlayer1, Game[] games, GameType gameType, int our_player_num) {
            // Cleared on each call; only the compete branch writes a title back.
            roomText.text = string.Empty;
            //calculating how many frames do we have to display
            int visibleFrames = 0;
            // Tutorial and fun games follow the local game's current frame; compete games follow
            // whichever player's frame number is higher.
            switch(GameParams.getGameMode()) {
                case GameModes.TUTORIAL:
                case GameModes.FUN:
                    visibleFrames = games[0].curFrame;
                    break;
                case GameModes.COMPETE:
                    visibleFrames = Mathf.Max(games[0].getFrameNum(), games[1].getFrameNum());
                    break;
            }

            // The window has a floor of 3. origFrame keeps the uncapped value before the ceiling
            // of FRAME_COUNT - 3 is applied. With FRAME_COUNT 10: frame 1 gives labels 1–4 and
            // StartEndFrame(0, 3); frame 5 gives labels 3–6 and (2, 5); frame 9 is capped to 7,
            // giving labels 5–8 and (4, 9).
            if(visibleFrames < 3) {
                visibleFrames = 3;
            }

            int origFrame = visibleFrames;

            if(visibleFrames > games[0].FRAME_COUNT - 3)
                visibleFrames = games[0].FRAME_COUNT - 3;

            for(int i = 0; i < 4; i++) {
                framesText[i].text = (visibleFrames - 2 + i).ToString();
            }

            CommonTopScreen.updateScoreFourIndication(you.frames.ToArray(), games[0], true, new CommonTopScreen.StartEndFrame(Mathf.Max(0, visibleFrames - 3), origFrame));

            switch(gameType) {
                // UpdateIndication(0, 0) hides and empties both timers.
                case GameType.ONE_PLAYER:
                    delta[0].SetActive(false);
                    delta[1].SetActive(false);
                    opponent.gameObject.SetActive(false);
                    UpdateIndication(0, 0);

                    break;
                case GameType.TWO_PLAYER:
                    delta[0].SetActive(true);
                    delta[1].SetActive(true);
                    opponent.gameObject.SetActive(true);
                    // Both players use the same StartEndFrame, so their columns cover the same
                    // frames.
                    CommonTopScreen.updateScoreFourIndication(opponent.frames.ToArray(), games[1], true, new CommonTopScreen.StartEndFrame(Mathf.Max(0, visibleFrames - 3), origFrame));

                    break;
            }
            // "+0;-#" puts a sign on positive and negative values and writes a tie as "+0", so the
            // first character decides the colour. Example: 150 against 162 gives a red "-12"; 162
            // against 150 gives a green "+12".
            if(isPlayer1) {
                delta[0].GetComponent<Text>().text = (MaxGetScore(games[0]) - MaxGetScore(games[1])).ToString("+0;-#");
                if(delta[0].GetComponent<Text>().text[0] == '-') {
                    delta[0].GetComponent<Text>().color = red;
                } else {
                    delta[0].GetComponent<Text>().color = green;
                }
                delta[1].GetComponent<Text>().text = string.Empty;
            } else {
                delta[1].GetComponent<Text>().text = (MaxGetScore(games[1]) - MaxGetScore(games[0])).ToString("+0;-#");
                if(delta[1].GetComponent<Text>().text[0] == '-') {
                    delta[1].GetComponent<Text>().color = red;
                } else {
                    delta[1].GetComponent<Text>().color = green;
                }
                delta[0].GetComponent<Text>().text = string.Empty;
            }

            // Both tables are hidden first, so at most one is visible after the switch; unhandled
            // modes and submodes show neither.
            onePlayerTable.SetActive(false);
            twoPlayerTable.SetActive(false);
            switch(GameParams.getGameMode()) {
                case GameModes.FUN:
                    otherProfileCollider.SetActive(false);
                    onePlayerTable.SetActive(true);
                    you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                    you.lvl.text = Managers.PlayerManager.GetPlayerLevel().ToString();
                    you.username.GetComponent<Text>().text = GameParams.trimStringTo(14, Managers.PlayerManager.getAlias());

                    mdl_Services Subscription_service = null;
                    // Same badge rule as the seven-frame monitor: reset to none, gold checked
                    // before silver, so holding both ends on silver. Names here use a limit of 14.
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

                    opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(14, SpriteTextHelper.GetTextFromXMLByKey("upper_monitor_LABEL_BOWLER2_ON"));
                    break;
                case GameModes.TUTORIAL:
                    otherProfileCollider.SetActive(false);
                    switch(GameParams.getGameSubMode()) {
                        // These submodes use the one-player table with the tutorial level;
                        // TUTORIAL_2 uses the two-player table with a fixed level-1 bot.
                        case GameSubMode.TUTORIAL_1:
                        case GameSubMode.TUTORIAL_4:
                        case GameSubMode.TUTORIAL_TRYRELEASE:
                        case GameSubMode.TUTORIAL_TRYRELEASE_2:
                            
                            onePlayerTable.SetActive(true);
                            you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                            you.lvl.text = TutorialManager.lvl.ToString();
                            you.username.GetComponent<Text>().text = GameParams.trimStringTo(14, Managers.PlayerManager.getAlias());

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
                            twoPlayerTable.SetActive(true);
                            you.avatar.loadAvatar(Managers.PlayerManager.PlayerIdentifier());
                            you.lvl.text = TutorialManager.lvl.ToString();
                            you.username.GetComponent<Text>().text = GameParams.trimStringTo(14, Managers.PlayerManager.getAlias());

                            mdl_Services Subscription_service2 = null;
                            you.SetCards(ServiceType.None);
                            opponent.username.GetComponent<Text>().text = "ROOKIE BOT";
                            opponent.lvl.text = "1";
                            opponent.SetCards(ServiceType.None);
                            opponent.avatar.enabled = false;
                            opponent.avatar.picture.texture = tutorialavatar;

                            break;
                    }
                    break;
                // This branch reads MachDate directly, so match data must be set before Manage
                // runs in compete mode.
                case GameModes.COMPETE:
                    otherProfileCollider.SetActive(true);
                    twoPlayerTable.SetActive(true);
                    you.lvl.text = Managers.Bowling.BowlingGameManager.MachDate.player_level[0].ToString();
                    opponent.lvl.text = Managers.Bowling.BowlingGameManager.MachDate.player_level[1].ToString();
                    var playnames = Managers.Bowling.BowlingGameManager.MachDate.ply_Alias.ToArray();
                    you.username.GetComponent<Text>().text = GameParams.trimStringTo(14, playnames[0]);
                    opponent.username.GetComponent<Text>().text = GameParams.trimStringTo(14, playnames[1]);
                    you.avatar.loadAvatar(Managers.Bowling.BowlingGameManager.MachDate.ply_id[0]);
                    opponent.avatar.enabled = true;
                    opponent.avatar.loadAvatar(Managers.Bowling.BowlingGameManager.MachDate.ply_id[1]);
                    you.SetCards(Managers.Bowling.BowlingGameManager.MachDate.player_card[0]);
                    opponent.SetCards(Managers.Bowling.BowlingGameManager.MachDate.player_card[1]);
                    // r_oil_indication equal to 1 makes the title the oil pattern name instead of
                    // the room name.
                    var localRoom = Parser.RoomParser.GetRoomForId(Managers.Bowling.BowlingGameManager.MachDate.room_id);
                    var oil = localRoom.r_oil_indication == 1;
                    roomText.text = GetRoomTitle(oil, Managers.Bowling.BowlingGameManager.MachDate.room_id, Managers.Bowling.BowlingGameManager.MachDate.oil);
                    break;
                default:
                    
                    break;
            }
        }

        /// <summary>
        /// Walks all FRAME_COUNT frames in order, and each frame that matches a rule below
        /// overwrites tempgetScore. The last matching frame therefore decides the result; with no
        /// match the result is game.maxScore. Frames before the last three count as maxScore minus
        /// the points lost against maxScoreFrame per frame.
        /// </summary>
        private int MaxGetScore(Game game) {
            int tempgetScore = 0;

            //itterate each frame - get last determined score before frames with undetermined score
            tempgetScore = game.maxScore;



            for(int i = 0; i < game.FRAME_COUNT; i++) {
                FrameClass cur = game.frames[i];

                // Example, assuming maxScore 300 and maxScoreFrame 30: index 2 with score 75 gives
                // 300 - (90 - 75) = 285. With FRAME_COUNT 10, index 8 with score 180 gives 190
                // while the game runs and 180 once endOfGame is set.
                if(cur.frameModel.score != -1) {
                    if(i < game.FRAME_COUNT - 3) {
                        tempgetScore = game.maxScore - ((i + 1) * Game.maxScoreFrame - cur.frameModel.score);
                    } else {
                        if(game.endOfGame)
                            tempgetScore = cur.frameModel.score;
                        else
                            tempgetScore = cur.frameModel.score + (game.FRAME_COUNT - i - 1) * 10;

                    }

                } else {
                    // An unscored strike leaves the current value unchanged.
                    if(cur.frameModel.isStrike)
                        continue;

                    // && binds tighter than ||, so this reads isThrough[0], or isThrough[1]
                    // together with isSpare.
                    if(cur.frameModel.isThrough[0] || cur.frameModel.isThrough[1] && cur.frameModel.isSpare) {
                        int score = 0;
                        int plusnady = 0;

                        // Walks back from frame i to the nearest scored frame, whose score is the
                        // base; with none found the base stays 0. Each step into a frame before
                        // the last three adds 20. A step into the last three sets plusnady to 10
                        // when the condition holds. Example, FRAME_COUNT 10: i = 4 and 3 unscored,
                        // 2 scored 50 gives base 50, plusnady 40.
                        for(int j = i; j >= 0;) {
                            //this frame has a score!
                            if(game.frames[j].frameModel.score != -1) {
                                score = game.frames[j].frameModel.score;
                                break;
                            }

                            j--;
                            if(j < game.FRAME_COUNT - 3)
                                plusnady += 20;
                            else {
                                if(cur.frameModel.kegsUpAfterThrough[1].kegsUp.All(x => (x == false)) && cur.frameModel.isThrough[1] || cur.frameModel.isThrough[0])
                                    plusnady = 10;
                                else
                                    continue;
                            }
                        }

                        //need to calculate this frame as well
                        if(i < game.FRAME_COUNT - 2) {
                            tempgetScore = game.maxScore - ((i + 1) * Game.maxScoreFrame - score - plusnady);
                        } else {
                            tempgetScore = score + plusnady;
                        }

                    }
                }
            }

            return tempgetScore;
        }

        /// <summary>
        /// Same as FiveFrames.UpdateIndication: clamp, red above 75%, show only the side whose turn
        /// it is, and 0, 0 hides both.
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

                if(Managers.Bowling.BowlingGameManager.MachDate.ply_id[0] == Managers.Bowling.BowlingGameManager.NowPlayerTurn) {

                    you.timer.fillAmount = curVal / maxVal;
                    you.timer.gameObject.SetActive(true);

                    opponent.timer.fillAmount = 0f;
                    opponent.timer.gameObject.SetActive(false);

                } else {
                    opponent.timer.fillAmount = curVal / maxVal;
                    you.timer.fillAmount = 0f;
                    you.timer.gameObject.SetActive(false);
                    
                    opponent.timer.gameObject.SetActive(true);
                }

            } else {
                you.timer.fillAmount = 0f;
                opponent.timer.fillAmount = 0f;
                you.timer.gameObject.SetActive(false);
                opponent.timer.gameObject.SetActive(false);
            }



        }
    }
}
