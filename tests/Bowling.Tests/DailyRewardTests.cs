/*
 * Sends daily reward config and DAILY_REWARD offers to a signed-in client, with the popup built in
 * code. The tests check the days shown, the slot marks, the take request and the LOGIN log sent on
 * Done, and that nothing opens before the tutorial is done.
 */
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using Common;
using Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyRewardTests : SignedInGameTest
{
    /// <summary>
    /// Builds four slots, one for each reward entry the test feeds.
    /// </summary>
    static void DailyPrefab(PopupController pc)
    {
        var d = pc.dailyManager = PopupPrefab<DailyManager>();
        d.currentDay = Make<Text>(d.gameObject);
        d.Done = MakeButton(d.gameObject);
        d.slots = Enumerable.Range(0, 4).Select(i =>
        {
            var s = Make<DailyPrefab>(d.gameObject);
            s.enable = Make<Image>(s.gameObject); s.today = Make<Image>(s.gameObject); s.count = Make<Text>(s.gameObject);
            return s;
        }).ToList();
    }

    static void OfferReward(int day) =>
        Feed((byte)SERIAL_NUMBERS.DAILY_REWARD, (1, DAILY_REWARD_CODE.DAILY_REWARD_AVAILABLE), (2, day));

    [Fact]
    public void TheServerOffersTheDailyRewardThePopupShowsTheDaysAndDoneTakesIt()
    {
        StartSignedIn();
        // Four entries: entry i is day i+1 with price 100*(i+1), so slot 3 shows "400".
        FeedConfig(PARSER_WORK.P_DAILY_REWARD, Enumerable.Range(0, 4).ToDictionary(i => i, i => new mdl_Daily_Reward_Data { id = i, day = i + 1, price1 = 100 * (i + 1) }));
        var popups = Popups(DailyPrefab);

        OfferReward(2);
        OfferReward(2);   // a second offer while the popup is open adds no other popup
        var daily = Assert.IsType<DailyManager>(Assert.Single(popups.PopupList));
        // An offer of day 2 shows "3". Slots 0 and 1 are marked as taken, slot 2 as today and slot
        // 3 as neither.
        Assert.Equal("3", daily.currentDay.text);
        Assert.Equal(new[] { (true, false), (true, false), (false, true), (false, false) }, daily.slots.Select(s => (s.enable.enabled, s.today.enabled)));
        Assert.Equal("400", daily.slots[3].count.text);
        Assert.True(popups.blur.activeSelf);

        daily.Done.onClick.Invoke();
        PlayerHost.Frames(3);
        // The take request (op 31) carries the offered day 2, not the day shown.
        var take = Sent(31).Single().Parameters;
        Assert.Equal((DAILY_REWARD_CODE.PLAYER_WANT_TO_TAKE_DAILY_REWARD, 2), ((DAILY_REWARD_CODE)take[1], (int)take[2]));
        Assert.Equal(LOG_EVENTS.LOGIN, Sent(30).Last().Parameters[1]);
        Assert.Empty(popups.PopupList);
        Assert.False(popups.blur.activeSelf);
    }

    [Fact]
    public void NoDailyPopupBeforeTheTutorialIsComplete()
    {
        var player = NewPlayer();
        // With the tutorial not complete, an offer opens no popup.
        player.isTutorialComplete = false;
        StartSignedIn(player);
        var popups = Popups(DailyPrefab);
        OfferReward(0);
        Assert.Empty(popups.PopupList);
    }
}
