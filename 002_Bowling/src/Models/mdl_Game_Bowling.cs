/*
 * Bowling variant of mdl_Game; it adds no members of its own.
 */
namespace Models
{
    public class mdl_Game_Bowling : mdl_Game
    {

    }
}
