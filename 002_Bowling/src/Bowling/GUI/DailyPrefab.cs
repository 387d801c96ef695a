/*
 * Draws one day's reward slot. SetType picks which marker image is visible (type -1 shows neither,
 * 0 shows enable, 1 shows today) and always writes the amount through UGUIHelper.KiloFormat.
 */
using UnityEngine;
using UnityEngine.UI;
using Bowling.GUI;

namespace Bowling.GUI
{
public class DailyPrefab : MonoBehaviour {
    public Image enable;
    public Image today;
    public Text count;
    public void SetType(int type,int cnt)
    {
        // A type other than -1, 0 or 1 matches no case, so both images and the text keep their
        // previous state.
        switch (type)
        {
            //Не пройден
            case -1:
                enable.enabled = false;
                today.enabled = false;
                count.text = UGUIHelper.KiloFormat(cnt);
                break;
            //Отрилось
            case 0:
                enable.enabled = true;
                today.enabled = false;
                count.text = UGUIHelper.KiloFormat(cnt);
                break;
            //Сегодня
            case 1:
                enable.enabled = false;
                today.enabled = true;
                count.text = UGUIHelper.KiloFormat(cnt);
                break;
        }
    }
}
}
