/*
 * Fills the daily-reward panel for the zero-based day index id. Each slot i before id gets state
 * 0, the slot at id gets state 1, and later slots get state -1 through DailyPrefab.SetType, each
 * showing price1 from the parsed reward table at the same index. The Done button logs a login tap
 * event and then claims that day's reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Managers;
using UnityEngine.Events;

namespace Bowling.GUI
{
public class DailyManager : IPopup
{
    public void Init(int id)
    {
        // The index is zero-based, so id 0 shows "1".
        currentDay.text = (id + 1).ToString();
        for (int i = 0; i < slots.Count; i++)
        {
            if (i < id)
            {
                slots[i].SetType(0, (int)Parser.DailyRewardParser.daily_reward_dic[i].price1);
            }
            if (i == id)
            {
                slots[i].SetType(1, (int)Parser.DailyRewardParser.daily_reward_dic[i].price1);
            }
            if (i > id)
            {
                slots[i].SetType(-1, (int)Parser.DailyRewardParser.daily_reward_dic[i].price1);
            }

        }
        Done.onClick.AddListener(()=> { Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>(); dict.Add(TypeData.CC_LOGIN_DAILYREWARD_TAP, null); InfoManager.SendEvent(LOG_EVENTS.LOGIN, dict);  Managers.PlayerManager.TakeDailyReward(id); });
    }
    public List<DailyPrefab> slots;
    public Text currentDay;
    public Button Done;

}
}
