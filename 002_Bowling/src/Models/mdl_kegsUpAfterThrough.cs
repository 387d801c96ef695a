/*
 * Holds a ten-entry pin state, one bool per pin. ToStr writes it as comma-separated 1s and 0s, so
 * pins one and two standing give "1,1,0,0,0,0,0,0,0,0".
 */
using System.Linq;

namespace Models
{
    public class mdl_kegsUpAfterThrough
    {
        public bool[] kegsUp;

        public mdl_kegsUpAfterThrough()
        {
            kegsUp = new bool[10];
            kegsUp.Select(s =>
            {
                return true;
            });
        }
        public string ToStr()
        {
            return string.Join(",", kegsUp.Select(s => { return (s ? 1 : 0).ToString(); }).ToArray());
        }
    }
}
