using UnityEngine;

namespace Bowling.GUI
{
    /// <summary>
    /// Art and colours of each room, looked up by room id by the lobby, challenge and oil windows.
    /// </summary>
    public class HTHRoomData : ScriptableObject
    {
        [System.Serializable]
        public class HTHSingleRoomData
        {
            public int RoomId;
            public Sprite Title;
            public Sprite OilPattern;
            public Color BackColor;
            public Color BorderColor;
            public Color ConditionFramesColor;
        }

        [SerializeField]
        private HTHSingleRoomData[] _data = null;

        /// <summary>
        /// A room with no entry gets an empty one (no sprites, clear colours) rather than null.
        /// </summary>
        public HTHSingleRoomData GetRoomDataForKey(int key)
        {
            for (int i = 0, count = _data.Length; i < count; ++i)
            {
                if (_data[i].RoomId == key)
                {
                    return _data[i];
                }
            }

            return new HTHSingleRoomData();
        }
    }
}
