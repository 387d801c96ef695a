/*
 * Keeps a client-side cache of challenges, rating tables, completed challenges and the last match
 * rating. Request methods send challenge commands through Connector, and the matching _On handlers
 * deserialize the server's reply, replace the cached data and raise static Action events for
 * listeners. Each accepted info reply schedules another info request for when the soonest-ending
 * active challenge closes, so the list refreshes itself at that moment. Time checks estimate
 * current server time as the last synced server time plus the time elapsed since that sync.
 * Helpers build match-complete text and order rewards for sorting.
 */
using System;
using System.Collections.Generic;
using Client.Core;
using Models;
using UnityEngine;

namespace Managers
{
    public static class ChallengeManager
    {

        /// <summary>
        /// These return the live field, not a copy; a handler that replaces the field leaves any
        /// list a caller already holds pointing at the old data, so read the property again after
        /// an update event.
        /// </summary>
        public static List<mdl_Protocol_Challenge_Data> ChallengeDatas => _challengeDatas;
        public static List<mdl_Protocol_Rating_Table> RatingDatas => _ratingDatas;

        public static List<mdl_Protocol_Completed_Challenge> CompletedChallenges => _completedChallenges;
        public static mdl_Protocol_Rating_Table LastMatchRating => _lastMatchRating;

        /// <summary>
        /// Placeholders follow string.Format: {0} is a place number or percentage and {1}, where
        /// present, the challenge name.
        /// </summary>
        public static string CHALLENGE_REWARD_TITLE_FORMAT = "The <b>{0}\nChallenge</b> completed";
        public static string CHALLENGE_REWARD_STATUS_WINNER_FORMAT = "You are <b>#{0}</b>. You’ve won";
        public static string CHALLENGE_REWARD_STATUS_FORMAT = "You are <b>#{0}</b>";
        public static string CHALLENGE_REWARD_CONGRATS_FORMAT = "Congrats!\nYou’re <b>#{0}</b>\n in the <b>{1}\nChallenge</b>";
        public static string CHALLENGE_MATCH_COMPLETE_TOP3_FORMAT = "You’re <b>#{0}</b>\nin the <b>{1}\nChallenge</b>";
        public static string CHALLENGE_MATCH_COMPLETE_TOP10_FORMAT = "You’re in <b>#Top 10</b>\nin the <b>{0}\nChallenge</b>";
        public static string CHALLENGE_MATCH_COMPLETE_OVERALL_FORMAT = "You’re better than <b>{0}%</b> of players\nin the <b>{1}\nChallenge</b>.Keep it up!";

        /// <summary>
        /// Each event starts as an empty delegate so handlers can invoke it without a null check;
        /// subscribe with +=, since assigning with = replaces every other handler, and setting it
        /// to null makes the next invocation throw.
        /// </summary>
        public static Action<List<mdl_Protocol_Challenge_Data>> OnChallengeInfoUpdated = new Action<List<mdl_Protocol_Challenge_Data>>(delegate (List<mdl_Protocol_Challenge_Data> list) { });
        public static Action<List<mdl_Protocol_Rating_Table>> OnRatingDataUpdated = new Action<List<mdl_Protocol_Rating_Table>>(delegate (List<mdl_Protocol_Rating_Table> ratings) { });

        public static Action OnChallengeDataUpdated = new Action(delegate () { });



        public static Action<ChallengeCommandResult> OnPlayChallenge = new Action<ChallengeCommandResult>(delegate (ChallengeCommandResult r) { });
        public static Action<List<mdl_Protocol_Completed_Challenge>> OnGetCompletedChallenges = new Action<List<mdl_Protocol_Completed_Challenge>>(delegate (List<mdl_Protocol_Completed_Challenge> cc) { });
        public static Action<mdl_Protocol_Completed_Challenge> OnGetCompletedChallengeReward = new Action<mdl_Protocol_Completed_Challenge>(delegate (mdl_Protocol_Completed_Challenge r) { });
        public static Action<mdl_Protocol_Completed_Challenge> OnChallengeEnded = new Action<mdl_Protocol_Completed_Challenge>(delegate (mdl_Protocol_Completed_Challenge rr) { });

        /// <summary>
        /// The lists start empty rather than null, so every lookup loop below works before the
        /// first server reply.
        /// </summary>
        private static List<mdl_Protocol_Challenge_Data> _challengeDatas = new List<mdl_Protocol_Challenge_Data>();
        private static List<mdl_Protocol_Rating_Table> _ratingDatas = new List<mdl_Protocol_Rating_Table>();
        private static List<mdl_Protocol_Completed_Challenge> _completedChallenges = new List<mdl_Protocol_Completed_Challenge>();
        /// <summary>
        /// Stays null until _OnMatchCompleted stores a rating, and returns to null through
        /// ClearLastMatch.
        /// </summary>
        private static mdl_Protocol_Rating_Table _lastMatchRating = null;


        #region Info
        /// <summary>
        /// Cancels any pending timed refresh first so at most one is outstanding; the reply reaches
        /// _OnGetChallengeInfo, which schedules a new one.
        /// </summary>
        public static void RequestChallengeInfo()
        {

            Director.Instance.GlobalScheduler.Unschedule(RequestChallenges);
            _logger.LogInfo("RequestChallengeInfo");

            // The info request carries only the command code; no challenge id is needed.
            var data = new Dictionary<byte, object>
            {
                {(byte) ParameterCode.COMMAND, ChallengeCommand.CHALLENGE_INFO},
            };

            Connector.Sender((byte)Commands.CHALLENGE_COMMAND, data);
        }

        /// <summary>
        /// If deserialization yields null, the caches, events and refresh timer are left untouched;
        /// otherwise listeners receive the challenge list, then the ratings, then the parameterless
        /// notice.
        /// </summary>
        public static void _OnGetChallengeInfo(byte[] data)
        {
            // The as-cast turns a result of the wrong type into null, which the check below
            // catches.
            var info = (new mdl_Protocol_Challenges_Info().BeckDeSerialize<mdl_Protocol_Challenges_Info>(data)) as mdl_Protocol_Challenges_Info;

            if (info != null)
            {
                _logger.LogInfo("OnGetChallengeInfo! challenges count: {0} ratings count: {1}", info.active_challenges.Count, info.ratings.Count);
                _challengeDatas = info.active_challenges;
                _ratingDatas = info.ratings;
                OnChallengeInfoUpdated(ChallengeDatas);
                OnRatingDataUpdated(RatingDatas);
                OnChallengeDataUpdated();

                // Runs after the fields are replaced because it reads the new _challengeDatas to
                // choose the next refresh time.
                ScheduleChallengeInfoUpdate();
            }

        }

        /// <summary>
        /// A challenge is active when start &lt;= now &lt; end, a half-open window: one whose end
        /// equals the current time is already excluded.
        /// </summary>
        public static List<mdl_Protocol_Challenge_Data> GetActiveChallenges()
        {
            List<mdl_Protocol_Challenge_Data> list = new List<mdl_Protocol_Challenge_Data>();
            // Server time from the last sync plus the time elapsed since then gives the present
            // server time without a new round trip.
            var cTime = SystemManager.GetServerTime().ToUniversalTime() + SystemManager.GetTimeSinceServerSync();

            for (int i = 0, length = _challengeDatas.Count; i < length; i++)
            {
                if (_challengeDatas[i].start_time.ToUniversalTime() <= cTime && _challengeDatas[i].end_time.ToUniversalTime() > cTime)
                {
                    list.Add(_challengeDatas[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// Same window test as GetActiveChallenges, but returns at the first match and returns
        /// false for an empty list.
        /// </summary>
        public static bool IsAnyActiveChallenge()
        {
            var cTime = SystemManager.GetServerTime().ToUniversalTime()+ SystemManager.GetTimeSinceServerSync();

            for (int i = 0, length = _challengeDatas.Count; i < length; i++)
            {
                var startChallenge = _challengeDatas[i].start_time.ToUniversalTime();
                var endChallenge = _challengeDatas[i].end_time.ToUniversalTime();
                if (startChallenge <= cTime && endChallenge > cTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search; with duplicate ids the first entry wins, and null means the id is not
        /// cached.
        /// </summary>
        public static mdl_Protocol_Challenge_Data GetChallengeForId(long challengeId)
        {
            for (int i = 0, length = _challengeDatas.Count; i < length; i++)
            {
                if (_challengeDatas[i].id == challengeId)
                {
                    return _challengeDatas[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Matches on challenge_id rather than the table's own identity, returning the first match
        /// or null.
        /// </summary>
        public static mdl_Protocol_Rating_Table GetRatingForChallenge(long challengeId)
        {
            for (int i = 0, length = _ratingDatas.Count; i < length; i++)
            {
                if (_ratingDatas[i].challenge_id == challengeId)
                {
                    return _ratingDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Among active challenges, keeps the one with the earliest end time. Example: two active
        /// challenges ending 600 s and 3600 s after now give a refresh in 600 s. With none active
        /// nothing is scheduled, and refreshing stops until RequestChallengeInfo is called again.
        /// </summary>
        private static void ScheduleChallengeInfoUpdate()
        {
            Director.Instance.GlobalScheduler.Unschedule(RequestChallenges);
            mdl_Protocol_Challenge_Data challenge = null;

            var cTime = SystemManager.GetServerTime().ToUniversalTime()+ SystemManager.GetTimeSinceServerSync();

            for (int i = 0, length = _challengeDatas.Count; i < length; i++)
            {
                if (challenge == null)
                {
                    if (_challengeDatas[i].start_time.ToUniversalTime() <= cTime && _challengeDatas[i].end_time.ToUniversalTime() > cTime)
                    {
                        challenge = _challengeDatas[i];
                    }
                }
                else if (_challengeDatas[i].start_time.ToUniversalTime() <= cTime &&
                    _challengeDatas[i].end_time.ToUniversalTime() > cTime &&
                    _challengeDatas[i].end_time < challenge.end_time)
                {
                    challenge = _challengeDatas[i];
                }
            }


            if (challenge != null)
            {
                // Delay until that end in seconds, narrowed to float for the scheduler.
                var dt = (challenge.end_time.ToUniversalTime() - cTime).TotalSeconds;
                Director.Instance.GlobalScheduler.Schedule(RequestChallenges, (float)dt);
            }
        }


        /// <summary>
        /// Gives the scheduler a parameterless callback; Schedule and both Unschedule calls refer
        /// to this method.
        /// </summary>
        private static void RequestChallenges()
        {
            RequestChallengeInfo();
        }

        #endregion

        #region Play
        /// <summary>
        /// Sends the play request, then primes BowlingGameManager to search for a game in the
        /// challenge's room. If the id is not cached, the room ids keep their previous values while
        /// the search state is still set. The server's answer arrives at _OnPlayGame.
        /// </summary>
        public static void RequestPlayGame(long challengeID)
        {
            _logger.LogInfo("RequestPlayGame id: {0}", challengeID);

            var data = new Dictionary<byte, object>
            {
                {(byte) ParameterCode.COMMAND, ChallengeCommand.CHALLENGE_PLAY_GAME},
                {(byte) ParameterCode.CHALLENGE_ID, challengeID},
            };

            Connector.Sender((byte)Commands.CHALLENGE_COMMAND, data);

            for (int i = 0, length = _challengeDatas.Count; i < length; i++)
            {
                if (_challengeDatas[i].id == challengeID)
                {
                    Managers.Bowling.BowlingGameManager.roomID = _challengeDatas[i].room_id;
                    Managers.Bowling.BowlingGameManager.findroomID = _challengeDatas[i].room_id;
                    break;
                }
            }
            Managers.Bowling.BowlingGameManager.StatusGame = Game_Code.G_TRY_SEARCH_GAME;
            Managers.Bowling.BowlingGameManager.isVoite = false;
            Managers.Bowling.BowlingGameManager.isSerchingForGame = true;
        }

        /// <summary>
        /// Only logs and forwards the result code to OnPlayChallenge; no cached state changes here.
        /// </summary>
        public static void _OnPlayGame(ChallengeCommandResult result)
        {
            _logger.LogInfo("OnPlayGame result: {0}", result);
            OnPlayChallenge(result);
        }

        #endregion


        #region History
        /// <summary>
        /// The reply is handled by _OnGetCompletedChallenged.
        /// </summary>
        public static void RequestCompletedChallenges()
        {
            _logger.LogInfo("RequestRewardHistory");

            var data = new Dictionary<byte, object>
            {
                {(byte) ParameterCode.COMMAND, ChallengeCommand.CHALLENGE_COMPLETED_HISTORY}
            };

            Connector.Sender((byte)Commands.CHALLENGE_COMMAND, data);
        }

        /// <summary>
        /// The cache is replaced and the event raised only when the result is RESULT_OK and
        /// deserialization succeeds; otherwise the previous list is kept.
        /// </summary>
        public static void _OnGetCompletedChallenged(ChallengeCommandResult result, byte[] data)
        {
            if (result == ChallengeCommandResult.RESULT_OK)
            {
                var info = (new mdl_Protocol_Completed_Challenges().BeckDeSerialize<mdl_Protocol_Completed_Challenges>(data)) as mdl_Protocol_Completed_Challenges;
                if (info != null)
                {
                    _logger.LogInfo("OnGetCompletedChallenged! challenges count: {0}", info.challenges.Count);
                    _completedChallenges = info.challenges;
                    OnGetCompletedChallenges(_completedChallenges);
                }
            }
            else
            {
                _logger.LogError("CHALLENGE_COMPLETED_HISTORY result: {0} not Ok", result.ToString());
            }
        }

        /// <summary>
        /// The ended challenge is passed straight to listeners and not stored; because of the
        /// as-cast, listeners can receive null.
        /// </summary>
        public static void _OnChallengeEnded(ChallengeCommandResult result, byte[] data)
        {
            if (result == ChallengeCommandResult.RESULT_OK)
            {
                var challenge = (new mdl_Protocol_Completed_Challenge().BeckDeSerialize<mdl_Protocol_Completed_Challenge>(data)) as mdl_Protocol_Completed_Challenge;
                OnChallengeEnded(challenge);
            }
            else
            {
                _logger.LogError("CHALLENGE_COMPLETED_RESULT result: {0} not Ok", result.ToString());
            }
        }

        /// <summary>
        /// The reply is handled by _OnGetReward.
        /// </summary>
        public static void RequestPickUpReward(long challengeID)
        {
            _logger.LogInfo("RequestPickUpReward id: {0}", challengeID);

            var data = new Dictionary<byte, object>
            {
                {(byte) ParameterCode.COMMAND, ChallengeCommand.CHALLENGE_PICKUP_REWARD},
                {(byte) ParameterCode.CHALLENGE_ID, challengeID},
            };

            Connector.Sender((byte)Commands.CHALLENGE_COMMAND, data);
        }

        /// <summary>
        /// On success, removes the first cached completed challenge with the same challengeID and
        /// raises the event with the server's copy; the event still fires when no cached entry
        /// matched.
        /// </summary>
        public static void _OnGetReward(ChallengeCommandResult result, byte[] data)
        {
            if (result == ChallengeCommandResult.RESULT_OK)
            {
                var challenge = (new mdl_Protocol_Completed_Challenge().BeckDeSerialize<mdl_Protocol_Completed_Challenge>(data)) as mdl_Protocol_Completed_Challenge;
                if (challenge != null)
                {
                    for (int i = 0, length = _completedChallenges.Count; i < length; i++)
                    {
                        if (_completedChallenges[i].challengeID == challenge.challengeID)
                        {
                            _completedChallenges.RemoveAt(i);
                            // The loop bound was read before removal, so leaving right away keeps
                            // later iterations from running past the shortened list.
                            break;
                        }
                    }

                    OnGetCompletedChallengeReward(challenge);
                }
                else
                {
                    _logger.LogError(".CHALLENGE_PICKUP_REWARD: data not of type mdl_Protocol_Completed_Challenge");
                }

            }
            else
            {
                _logger.LogError(".CHALLENGE_PICKUP_REWARD result: {0} not Ok", result.ToString());
            }
        }
        #endregion

        #region MatchCompleted

        /// <summary>
        /// Overwrites any earlier stored rating; a failed deserialization stores null, the same
        /// state ClearLastMatch produces.
        /// </summary>
        public static void _OnMatchCompleted(long challengeId, byte[] data)
        {
            var ratingUpdate = (new mdl_Protocol_Rating_Table().BeckDeSerialize<mdl_Protocol_Rating_Table>(data)) as mdl_Protocol_Rating_Table;
            _lastMatchRating = ratingUpdate;
        }

        public static void ClearLastMatch()
        {
            _lastMatchRating = null;
        }

        /// <summary>
        /// Places 1 through 10 count as winning: place 10 gives true, place 11 false.
        /// </summary>
        public static bool IsWinnerPlace(mdl_Procotol_Challenge_Place_Reward reward)
        {
            return reward.place <= 10;
        }

        /// <summary>
        /// Ranks below 100 count as a place: 99 gives true, 100 false.
        /// </summary>
        public static bool IsPlayerHasPlace(mdl_Protocol_Rating_Rank rank)
        {
            return rank.rank < 100;
        }

        /// <summary>
        /// Three tiers: rank 3 or lower, including zero or negative values, gives the "now"
        /// wording; 4 to 10 shows the rank; anything higher shows best_of_players as a percentage.
        /// Example: rank 7 gives "You're #7" for the named challenge.
        /// </summary>
        public static string GetMatchCompleteMessage(string challengeName, mdl_Protocol_Rating_Rank rank)
        {
            if (rank.rank <= 3)
            {
                return string.Format("You’re <b>#{0}</b> now\nin the <b>{1}\nChallenge</b>!", rank.rank, challengeName);
            }
            else if (rank.rank <= 10)
            {
                return string.Format("You’re <b>#{0}</b>\nin the <b>{1}\nChallenge</b>!", rank.rank, challengeName);
            }
            return string.Format("You’re better than <b>{0}%</b> of players\nin the <b>{1}\nChallenge</b>.Keep it up!", rank.best_of_players, challengeName);
        }

        /// <summary>
        /// Comparison for sorting rewards ascending by group: ball, patch and split-coins-percent
        /// are 0, coins 1, chips 2. Example: coins against chips gives 1 - 2 = -1, so coins sort
        /// first. Any other type keeps the default 0 and sorts with the items.
        /// </summary>
        public static int RewardComparer(mdl_Procotol_Challenge_Reward r1, mdl_Procotol_Challenge_Reward r2)
        {
            int il = 0;
            int ir = 0;

            switch (r1.reward_type)
            {
                case Models.ChallengeRewardType.RewardTypeBall:
                case Models.ChallengeRewardType.RewardTypePatch:
                case Models.ChallengeRewardType.RewardTypeSplitCoinsPct:
                    il = 0;
                    break;
                case Models.ChallengeRewardType.RewardTypeCoins:
                    il = 1;
                    break;
                case Models.ChallengeRewardType.RewardTypeChips:
                    il = 2;
                    break;
            }

            switch (r2.reward_type)
            {
                case Models.ChallengeRewardType.RewardTypeBall:
                case Models.ChallengeRewardType.RewardTypePatch:
                case Models.ChallengeRewardType.RewardTypeSplitCoinsPct:
                    ir = 0;
                    break;
                case Models.ChallengeRewardType.RewardTypeCoins:
                    ir = 1;
                    break;
                case Models.ChallengeRewardType.RewardTypeChips:
                    ir = 2;
                    break;
            }

            // Rewards in the same group compare as 0, so their relative order after an unstable
            // sort such as List.Sort is not kept.
            return il - ir;
        }
        #endregion

        /// <summary>
        /// Declared last, but it is used only inside methods, which run after static initialization
        /// has set it.
        /// </summary>
        private static Logger _logger = Logger.CreateLocalLogger(null, Logger.LoggingLevel.All, Logger.StackTraceLevel.All);
    }
}
