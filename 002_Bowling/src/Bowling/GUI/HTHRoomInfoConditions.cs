/*
 * Shows a room's frame count and action time and tints both condition circles with the room's
 * visual color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class HTHRoomInfoConditions : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objFrames;
        [SerializeField]
        private GameObject _objTime;
        [SerializeField]
        private Text _lblFrames;
        [SerializeField]
        private Text _lblTime;

        [Header("Circle frames")]
        [SerializeField]
        private Image _imgFramesFrame;
        [SerializeField]
        private Image _imgTimeFrame;

        public void Setup(Models.mdl_Room_Date data)
        {
            // Two fewer than stored, as in the oil panel, so 12 shows as 10.
            _lblFrames.text = (data.r_frame_count - 2).ToString();
            _lblTime.text = data.r_action_time.ToString() + "s";
        }

        public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
        {
            _imgFramesFrame.color = visualData.ConditionFramesColor;
            _imgTimeFrame.color = visualData.ConditionFramesColor;
        }
    }
}
