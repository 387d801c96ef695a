/*
 * Reward kinds, from coins through offline, numbered 0 to 4.
 */
namespace Models
{
    public enum RewardType
    {
        COINS_REWARD = 0,
        CHIPS_REWARD = 1,
        EXPERIENCE_REWARD = 2,
        ITEM_REWARD = 3,
        OFFLINE_REWARD = 4,
    }
}
