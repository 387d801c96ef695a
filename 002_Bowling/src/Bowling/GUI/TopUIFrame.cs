/*
 * Holds inspector references for one scoreboard cell: a back image, a TextPic array, and score and
 * txt TextPics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Bowling.GUI
{
    public class TopUIFrame : MonoBehaviour
    {
        public Image back;

        public TextPic[] frames;

        public TextPic score;

        public TextPic txt;
    }
}
