using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Achievement definition: target, increment flag, points and linked DLC ids.
    /// </summary>
    public class mdl_Achievement_Date
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        ///  name
        /// </summary>
        public string name;

        /// <summary>
        /// сколько нужно достичь
        /// </summary>
        public int reach;

        /// <summary>
        /// увеличивается ли значение
        /// </summary>
        public bool incriment;

        /// <summary>
        /// сколько очков дают
        /// </summary>
        public int poin;
        public List<int> dlc_link = new List<int>();
        public mdl_Achievement_Date() { }
    }
}
