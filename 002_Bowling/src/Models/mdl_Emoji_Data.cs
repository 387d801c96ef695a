namespace Models
{
    /// <summary>
    /// One emoji and the id of its category.
    /// </summary>
    public class mdl_Emoji_Data
    {
        /// <summary>
        /// id emoji 
        /// </summary>
        public int id;

        /// <summary>
        /// id emoji in directory
        /// </summary>
        public string name;

        /// <summary>
        /// category id of category list
        /// </summary>
        public int category_id;

        public mdl_Emoji_Data()
        {
        }
    }
}
