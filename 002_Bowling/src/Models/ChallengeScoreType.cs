/*
 * Challenge scoring modes; only ScoreTypeSumBest3, value 0, is defined.
 */
namespace Models
{
    public enum ChallengeScoreType
    {
        ScoreTypeSumBest3 = 0,
    }
}
