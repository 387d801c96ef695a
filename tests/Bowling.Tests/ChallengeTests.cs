using System;
using System.Collections.Generic;
using FSerialize;
using Managers;
using Models;
using Xunit;

public class ChallengeTests : OnlineGameTest
{
    const byte CH = (byte)SERIAL_NUMBERS.PLAYER_CHALLENGE;

    /// <summary>
    /// A completed challenge named C plus its id, at the given place, with one reward of 50 chips;
    /// the pickup check reads that 50 back.
    /// </summary>
    static mdl_Protocol_Completed_Challenge Completed(long id, uint place) => new mdl_Protocol_Completed_Challenge
    {
        challengeID = id, challengeName = "C" + id,
        placeReward = new mdl_Procotol_Challenge_Place_Reward { place = place, rewards = new List<mdl_Procotol_Challenge_Reward> { new mdl_Procotol_Challenge_Reward { reward_type = ChallengeRewardType.RewardTypeChips, reward_value = 50 } } },
    };

    [Fact]
    public void ChallengeInfoPlayAndRewards()
    {
        SignIn();
        // Server time goes in first, as DateTime.ToBinary, so the client's clock agrees with the
        // now used to build the two challenges below.
        Send(Reply(OperationCodes.CC_SYSTEM, (1, (int)SYSTEM.DATETIME), (2, DateTime.UtcNow.ToBinary())));
        var now = DateTime.UtcNow;

        ChallengeManager.RequestChallengeInfo();
        Assert.Equal(ChallengeCommand.CHALLENGE_INFO, LastRequest(CH)[(byte)ParameterCode.COMMAND]);
        // One challenge runs now, one starts tomorrow.
        var info = new mdl_Protocol_Challenges_Info
        {
            active_challenges = new List<mdl_Protocol_Challenge_Data>
            {
                new mdl_Protocol_Challenge_Data { id = 5, name = "Spring", room_id = 12, start_time = now.AddHours(-1), end_time = now.AddHours(1) },
                new mdl_Protocol_Challenge_Data { id = 6, name = "Summer", room_id = 13, start_time = now.AddDays(1), end_time = now.AddDays(2) },
            },
            ratings = new List<mdl_Protocol_Rating_Table>(),
        };
        Send(Reply(CH, (1, (int)ChallengeCommand.CHALLENGE_INFO), (3, info.Serialize())));
        // Only 5 is active: its window holds now, while 6 starts tomorrow.
        Assert.Equal(new long[] { 5 }, ChallengeManager.GetActiveChallenges().ConvertAll(c => c.id));

        // Playing it searches a match in the challenge's room.
        ChallengeManager.RequestPlayGame(5);
        var play = LastRequest(CH);
        Assert.Equal((ChallengeCommand.CHALLENGE_PLAY_GAME, 5L), (play[1], play[(byte)ParameterCode.CHALLENGE_ID]));
        // The match search uses room 12, challenge 5's room_id.
        Assert.Equal(12, Managers.Bowling.BowlingGameManager.findroomID);

        // Rewards: the history lists two completed challenges; picking one up removes it.
        ChallengeManager.RequestCompletedChallenges();
        Assert.Equal(ChallengeCommand.CHALLENGE_COMPLETED_HISTORY, LastRequest(CH)[1]);
        // The history is a JSON object whose challenges array is the serialized list, compressed
        // as a string; it goes back at key 4.
        var history = Utils.StringCompressor.CompressString("{\"challenges\":" + FastSerialize.SerializeToStr(new List<mdl_Protocol_Completed_Challenge> { Completed(4, 30), Completed(5, 2) }) + "}");
        Send(Reply(CH, (1, (int)ChallengeCommand.CHALLENGE_COMPLETED_HISTORY), (3, (int)ChallengeCommandResult.RESULT_OK), (4, history)));
        Assert.Equal(new long[] { 4, 5 }, ChallengeManager.CompletedChallenges.ConvertAll(c => c.challengeID));
        mdl_Protocol_Completed_Challenge reward = null;
        ChallengeManager.OnGetCompletedChallengeReward += c => reward = c;
        ChallengeManager.RequestPickUpReward(5);
        // The request's key 2 holds the challenge id as a long.
        Assert.Equal((ChallengeCommand.CHALLENGE_PICKUP_REWARD, 5L), (LastRequest(CH)[1], LastRequest(CH)[2]));
        Send(Reply(CH, (1, (int)ChallengeCommand.CHALLENGE_PICKUP_REWARD), (3, (int)ChallengeCommandResult.RESULT_OK), (4, Completed(5, 2).Serialize())));
        Assert.Equal(50, reward.placeReward.rewards[0].reward_value);
        // Challenge 5 leaves the list once its reward is picked up, keeping 4.
        Assert.Equal(new long[] { 4 }, ChallengeManager.CompletedChallenges.ConvertAll(c => c.challengeID));
    }

    [Fact]
    public void ChallengeStandingMessageTiersAndRewardOrder()
    {
        // Rank 3 gets the "now" wording, rank 10 the plain place, and rank 11 the share of players
        // it beats, read from best_of_players.
        Assert.StartsWith("You’re <b>#3</b> now", ChallengeManager.GetMatchCompleteMessage("Spring", new mdl_Protocol_Rating_Rank { rank = 3 }));
        Assert.StartsWith("You’re <b>#10</b>\n", ChallengeManager.GetMatchCompleteMessage("Spring", new mdl_Protocol_Rating_Rank { rank = 10 }));
        Assert.StartsWith("You’re better than <b>87%</b>", ChallengeManager.GetMatchCompleteMessage("Spring", new mdl_Protocol_Rating_Rank { rank = 11, best_of_players = 87 }));
        // A place counts up to rank 99; rank 100 has none.
        Assert.True(ChallengeManager.IsPlayerHasPlace(new mdl_Protocol_Rating_Rank { rank = 99 }));
        Assert.False(ChallengeManager.IsPlayerHasPlace(new mdl_Protocol_Rating_Rank { rank = 100 }));

        // Item rewards are listed first, then coins, then chips.
        var rewards = new List<mdl_Procotol_Challenge_Reward>();
        // Added in the reverse of the expected order, so the sort has to move every entry.
        foreach (var t in new[] { ChallengeRewardType.RewardTypeChips, ChallengeRewardType.RewardTypeCoins, ChallengeRewardType.RewardTypeBall })
            rewards.Add(new mdl_Procotol_Challenge_Reward { reward_type = t });
        rewards.Sort(ChallengeManager.RewardComparer);
        Assert.Equal(new[] { ChallengeRewardType.RewardTypeBall, ChallengeRewardType.RewardTypeCoins, ChallengeRewardType.RewardTypeChips }, rewards.ConvertAll(r => r.reward_type));
    }
}
