/*
 * Candlepin variant of mdl_Game; it adds no members of its own.
 */
namespace Models
{
    public class mdl_Game_CandlePin : mdl_Game
    {
    }
}
