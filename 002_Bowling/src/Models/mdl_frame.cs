using FSerialize;
using System.Collections.Generic;
using System.Linq;

namespace Models
{
    /// <summary>
    /// One frame of a game. The serialized region holds the frame type, strike, spare and split
    /// flags and the score; the fields below it track throws while the frame is being played.
    /// </summary>
    public class mdl_Frame : FSerializeModel
    {
        #region Serialized

        /// <summary>
        /// Тип фрейма
        /// </summary>
        public FrameType frameType;

        /// <summary>
        /// Страйки
        /// </summary>
        public bool isStrike = false;

        /// <summary>
        /// Запасные кегли
        /// </summary>
        public bool isSpare = false;

        /// <summary>
        /// разделены ли в разные стороны
        /// </summary>
        public bool isSplit = false;

        /// <summary>
        /// Очки заработанные за фрейм
        /// </summary>
        public int score = 0;
        public bool[] isFoul;

        public uint[] replayIDs;

        #endregion Serialized

        /// <summary>
        /// тут указан порядковый номер, если не назначено, то -1
        /// </summary>
        public int frameNumber = -1;

        /// <summary>
        /// сколько очков получено за броски
        /// </summary>
        public List<int> throught_num = new List<int>();

        /// <summary>
        /// сделаны ли броски
        /// </summary>
        public List<bool> isThrough = new List<bool>();
        /// <summary>
        /// кегли, стоящие после каждого броска
        /// </summary>
        public List<mdl_kegsUpAfterThrough> kegsUpAfterThrough = new List<mdl_kegsUpAfterThrough>();
        /// <summary>
        /// id шаров
        /// </summary>
        public int[] ballIds;


        /// <summary>
        /// Static, so one value is shared by every frame.
        /// </summary>
        public static int reserveForThrought = 3;

       



        public mdl_Frame()
        {
        }
        /// <summary>
        /// True once the last throw slot is marked as made. Throws if isThrough is empty.
        /// </summary>
        public bool IsEnd
        {
            get { return isThrough[isThrough.Count - 1]; }
        }

        /// <summary>
        /// количество очков во фрейме
        /// </summary>
        public int GetThroughSum()
        {
            return throught_num.Sum();
        }

        /// <summary>
        /// показывает какие кегли стоят после последнего броска
        /// </summary>
        public bool[] GetLastThrow()
        {
            // isThrough and kegsUpAfterThrough are read by the same index, so they must stay the
            // same length.
            for (int i = 0; i < isThrough.Count; i++)
            {
                // Returns the pins left standing at the first throw not yet made.
                if (!isThrough[i])
                {
                    return kegsUpAfterThrough[i].kegsUp;
                }
            }
            // If every throw has been made, falls back to the pins standing after the final throw.
            return kegsUpAfterThrough[isThrough.Count - 1].kegsUp;
        }


    }
}
