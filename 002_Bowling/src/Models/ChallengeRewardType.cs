/*
 * Challenge reward kinds, from coins up to a split-coins percentage.
 */
namespace Models
{
    public enum ChallengeRewardType
    {
        RewardTypeCoins = 0,
        RewardTypeChips = 1,
        RewardTypeBall = 2,
        RewardTypePatch = 3,
        RewardTypeSplitCoinsPct = 4,
    }
}
