/*
 * A ScriptableObject asset that pairs an image colour and a text colour with each ColorType. A
 * lookup returns an entry marked Invalid when no pair matches, and callers test for that with
 * IsValid.
 */
using UnityEngine;

namespace Bowling.GUI
{
    [CreateAssetMenu(fileName = "UIMulticolorData", menuName = "EvnoMex/UIMulticolorData", order = 2)]
    public class UIMulticolorData : ScriptableObject
    {
        [System.Serializable]
        public struct ColorData
        {
            [SerializeField]
            private ColorType _type;
            public Color ImageColor;
            public Color TextColor;

            public void Reset()
            {
                _type = ColorType.Invalid;
            }

            public bool IsValid()
            {
                return _type != ColorType.Invalid;
            }

            public bool IsType(ColorType otherType)
            {
                return _type == otherType;
            }
        }

        public enum ColorType
        {
            Invalid = -1,
            Green,
            Red,
            Blue
        }

        [SerializeField]
        private ColorData[] _data    = null;

        public ColorData GetColorDataForType(ColorType type)
        {
            ColorData notValidData = new ColorData();
            // A default struct has _type 0, which is Green; without Reset, a failed lookup would
            // look like a valid Green entry with zero colours.
            notValidData.Reset();

            // The loop does not stop at the first match, so if types are duplicated the last
            // matching entry wins.
            for (int i = 0, count = _data.Length; i < count; ++i)
            {
                if (_data[i].IsType(type))
                {
                    notValidData = _data[i];
                }
            }

            return notValidData;
        }
    }
}
