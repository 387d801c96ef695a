using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// An emoji category and its emoji keyed by id.
    /// </summary>
    public class mdl_Emoji_Category
    {
        /// <summary>
        /// id category
        /// </summary>
        public int id;

        /// <summary>
        /// name category
        /// </summary>
        public string name;

        /// <summary>
        /// category of emoji list
        /// </summary>
        public Dictionary<int, mdl_Emoji_Data> items;

        public mdl_Emoji_Category()
        {
        }
    }
}
