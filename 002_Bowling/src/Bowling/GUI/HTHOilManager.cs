/*
 * Fills a room's oil and rules panel from the room entry for a key. Setup shows frames, action
 * time, foul rule, oil volume, distance and difficulty, and hands each recommended ball id to a
 * ball widget. SetupPractice shows only the oil values.
 */
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class HTHOilManager : MonoBehaviour
    {
        public Text frames;
        public Text time;
        public Button back;
        public GameObject[] fouls;
        public Slider slider;
        public RectTransform slidetObject;
        public Text sliderText;
        public Text distance;
        public Text volume;
        public HTHBallRecomendation[] balls;

        public void Setup(int itm, FloatingMenu menu)
        {
            var room = Parser.RoomParser.room_date_dic[itm];
            // Shows two fewer frames than stored, so 12 shows as 10.
            frames.text = (room.r_frame_count - 2).ToString();
            time.text = room.r_action_time.ToString() + "s";
            // fouls[1] is shown when fouls apply and fouls[0] otherwise, so one of the two is
            // active.
            if (room.isFoul)
            {
                fouls[0].SetActive(false);
                fouls[1].SetActive(true);
            }
            else
            {
                fouls[1].SetActive(false);
                fouls[0].SetActive(true);
            }
            volume.text = room.oil_volume.ToString() + " mL";
            distance.text = room.oil_distance.ToString() + " ft";
            // Dividing by 100 gives the marker fraction, so 45 becomes 0.45.
            SetSlidetObject(room.oil_difficulty / 100f);
            sliderText.text = room.oil_difficulty.ToString();
            // balls needs at least as many entries as the recommended list. Extra widgets keep
            // whatever they showed before.
            for (int i = 0; i < room.recommended_balls.Count; ++i)
            {

                balls[i].Setup(menu, room.recommended_balls[i]);
            }

        }

        public void SetupPractice(int itm)
        {
            var room = Parser.RoomParser.room_date_dic[itm];
            volume.text = room.oil_volume.ToString() + " mL";
            distance.text = room.oil_distance.ToString() + " ft";
            SetSlidetObject(room.oil_difficulty / 100f);
            sliderText.text = room.oil_difficulty.ToString();
        }

        /// <summary>
        /// With a marker object, both x anchors move to the fraction and the offset is zeroed, so
        /// 0.45 places it 45% across its parent. Without a marker, the slider value is set instead.
        /// </summary>
        void SetSlidetObject(float value)
        {
            if (slidetObject != null)
            {
                var tempValue = slidetObject.anchorMin;
                tempValue.x = value;
                slidetObject.anchorMin = tempValue;
                tempValue = slidetObject.anchorMax;
                tempValue.x = value;
                slidetObject.anchorMax = tempValue;
                slidetObject.anchoredPosition = Vector2.zero;
            }
            else
                slider.value = value;
        }
    }
}
