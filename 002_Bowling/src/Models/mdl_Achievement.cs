/*
 * Stores one player's progress on one achievement: its id, a float progress value and a free-form
 * data string. The id constructor starts progress at 0 and data at null, while the parameterless
 * one leaves every field at its default.
 */
using FSerialize;

namespace Models
{
    public class mdl_Achievement : FSerializeModel
    {
        #region Serialized

        public int ach_ID;
        public float ach_Progress;
        public string ach_data;

        #endregion Serialized

        #region Constructor

        public mdl_Achievement()
        {
            Initialization();
        }

        public mdl_Achievement(int id)
        {
            ach_ID = id;
            ach_Progress = 0f;
            ach_data = null;
            Initialization();
        }

        public void Initialization()
        {
        }
        #endregion
    }
}
