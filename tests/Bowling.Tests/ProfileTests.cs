/*
 * Tests how the signed-in player's profile is edited through PlayerManager and updated from server
 * replies fed to the receiver. Each test starts signed in and hooks counters to PlayerReceiver
 * events. It then calls the managers and runs a few host frames so that requests go out, and
 * checks the sent parameters by operation code. Replies cover name, gender, location, the tutorial
 * flag, the compressed key-value store, statistics, experience, balance and the stash, and the
 * experience and balance replies also queue popups.
 */
using System.Collections.Generic;
using System.Linq;
using FSerialize;
using Managers;
using Receiver;
using Bowling.GUI;
using UnityEngine.UI;
using UnityEngine;
using Utils;
using Xunit;

public class ProfileTests : SignedInGameTest
{
    [Fact]
    public void ProfileEditsGoToTheServerAndItsRepliesUpdateTheProfile()
    {
        StartSignedIn();
        int names = 0, genders = 0, stats = 0;
        PlayerReceiver.nameCheng += () => names++;
        PlayerReceiver.genderCheng += () => genders++;
        PlayerReceiver.plyStatChanged += () => stats++;

        PlayerManager.UpdateName("Strike");
        PlayerManager.UpdateGender(GENDER.G_W);
        // Setting ChalengeisBot twice to the same value sends only one request, as the Sent(36)
        // check shows.
        PlayerManager.ChalengeisBot = true;
        PlayerManager.ChalengeisBot = true;
        PlayerManager.AddToKeyValueStore("inventary", "5;7");
        // Requests go out on host frames, so three frames run before the sent requests are read.
        PlayerHost.Frames(3);
        Assert.Equal("Strike", Sent(8).Single().Parameters[1]);
        Assert.Equal(GENDER.G_W, Sent(22).Single().Parameters[1]);
        Assert.Equal(1, Sent(36).Single().Parameters[1]);            // sent once: only a change goes out
        // The key-value request carries a 1 before the key and the value; locally, the
        // semicolon-separated value already reads back as items 5 and 7.
        Assert.Equal(new object[] { 1, "inventary", "5;7" }, new[] { 1, 2, 3 }.Select(k => Sent(5).Single().Parameters[(byte)k]));
        Assert.Equal(new List<int> { 5, 7 }, PlayerManager.GetItemsInInventary());

        Feed((byte)SERIAL_NUMBERS.PLAYER_CH_NAME, (1, "Strike"));
        Feed((byte)SERIAL_NUMBERS.PLAYER_GENDER, (1, GENDER.G_W));
        Feed((byte)SERIAL_NUMBERS.PLAYER_CH_LOC, (1, "Riga"), (2, "LV"));
        Feed((byte)SERIAL_NUMBERS.PLAYER_TUTORIAL_FLAG, (1, 0));
        // The save reply's compressed pairs (key:value, separated by |) replace the whole store,
        // so the earlier inventary value is overwritten.
        Feed((byte)SERIAL_NUMBERS.PLAYER_SAVE, (1, StringCompressor.CompressString("inventary:9|hint:1")));
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_UPDATE), (2, 11f), (3, 12f), (4, 13f));
        // PS_UPDATE gives the three stats their sent values, and the stat points read 5
        // afterwards; each reply raises plyStatChanged, so the count is two.
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_ADD_POINTS), (2, 5f));

        Assert.Equal(("Strike", GENDER.G_W, "Riga", "LV"), (Profile().p_Alias, Profile().gender, Profile().p_City, Profile().p_Country));
        Assert.Equal((1, 1), (names, genders));
        Assert.False(PlayerManager.tutorialComplete);
        Assert.Equal(new List<int> { 9 }, PlayerManager.GetItemsInInventary());   // the store is replaced
        Assert.Equal("1", PlayerManager.GetFromKeyValueStore("hint"));
        Assert.Equal((11f, 12f, 13f), (PlayerManager.getCurrentStrength(), PlayerManager.getCurrentSpeed(), PlayerManager.getCurrentSmartness()));
        Assert.Equal(5f, Profile().p_StatPoints);
        Assert.Equal(2, stats);
    }

    [Fact]
    public void ExperienceBalanceAndStashRepliesUpdateTheProfileAndNameWhatChanged()
    {
        StartSignedIn();
        var gains = new List<int>(); var balances = new List<BalanceType>();
        int levelUps = 0;
        PlayerReceiver.updateExperience += gains.Add;
        PlayerReceiver.updateLevel += () => levelUps++;
        PlayerReceiver.plyBalanceChenge += (t, n, b) => balances.Add(b);
        var popups = Popups(pc =>
        {
            var l = pc.newLevel = PopupPrefab<PopupNewLevel>();
            l.btn = MakeButton(l.gameObject); l.txt = Make<Text>(l.gameObject);
            var g = pc.gift = PopupPrefab<PopupGift>();
            g.coins = Make<Transform>(g.gameObject).gameObject; g.chips = new GameObject("chips"); g.chips.transform.SetParent(g.transform);
            g.price = Make<Text>(g.gameObject); g.btn = MakeButton(g.gameObject);
        });

        // The server's current experience is before the award: 120 + 30.
        Feed((byte)SERIAL_NUMBERS.EXPERIENCE, (1, PlayerExperience.PLUS), (2, 120), (3, 30), (4, false), (5, 2), (6, 100), (7, 200), (8, 3f));
        // Experience 150 plus 60 gives 210. The true flag with level 3 raises updateLevel once and
        // queues the new-level popup showing 3.
        Feed((byte)SERIAL_NUMBERS.EXPERIENCE, (1, PlayerExperience.PLUS), (2, 150), (3, 60), (4, true), (5, 3), (6, 200), (7, 400), (8, 6f));
        Assert.Equal((210, 3, 200, 400, 6f), (Profile().cur_experience, PlayerManager.GetPlayerLevel(), Profile().cur_level_exp, Profile().next_level_exp, Profile().p_StatPoints));
        Assert.Equal(new[] { 30, 60 }, gains);
        Assert.Equal(1, levelUps);
        Assert.Equal("3", Assert.IsType<PopupNewLevel>(Assert.Single(popups.PopupList)).txt.text);

        // Coins changed -> COINS; only chips changed -> CHIPS. The first gain after a level-up is its gift.
        Feed((byte)SERIAL_NUMBERS.BALANCE_WORK, (1, PlayerBalance.PLUS), (2, 600f), (3, 100), (4, 20f));
        // Coins stay at 600 while chips go from 20 to 15, so this change is reported as CHIPS
        // rather than COINS.
        Feed((byte)SERIAL_NUMBERS.BALANCE_WORK, (1, PlayerBalance.MINUS), (2, 600f), (3, 5), (4, 15f));
        Assert.Equal(new[] { BalanceType.COINS, BalanceType.CHIPS }, balances);
        Assert.Equal((600, 15), (PlayerManager.getCoins(), PlayerManager.getChips()));
        var gift = Assert.IsType<PopupGift>(popups.PopupList.Last());
        // The gift popup is queued behind the level-up popup, with its coins object active and its
        // chips object inactive, matching the coin gain.
        Assert.Equal((2, true, false), (popups.PopupList.Count, gift.coins.activeSelf, gift.chips.activeSelf));

        // Stash balances arrive as strings and are read as the floats 40 and 2.5.
        Feed((byte)SERIAL_NUMBERS.STASH_OPEN, (1, PlayerStashed.UPDATE_BALANCE), (2, "40"), (3, "2.5"));
        Feed((byte)SERIAL_NUMBERS.STASH_OPEN, (1, PlayerStashed.UPDATE_FRIENDS), (4, FastSerialize.Serialize(new List<int> { 8, 9 })));
        Assert.Equal((40f, 2.5f), (PlayerManager.stackedCoins, PlayerManager.stackedChips));
        Assert.Equal(new List<int> { 8, 9 }, PlayerManager.friendsList);
    }

    [Fact]
    public void StatPointsSpentAreAskedOfTheServerAndItsAnswerRaisesTheStats()
    {
        StartSignedIn();   // 3 stat points, 10 in each stat
        int stats = 0;
        PlayerReceiver.plyStatChanged += () => stats++;

        PlayerManager.increaseStat(PlayerStatAction.PS_ADD, 1f, 2f, 0f);
        PlayerHost.Frames(3);
        Assert.Equal(new object[] { PlayerStatAction.PS_ADD, 1f, 2f, 0f }, new[] { 1, 2, 3, 4 }.Select(k => Sent(29).Single().Parameters[(byte)k]));
        // The reply's 1 and 2 are added to strength and speed (10 to 11 and 12), and the three
        // stat points are used up.
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_ADD), (2, 1f), (3, 2f), (4, 0f));
        Assert.Equal((11f, 12f, 10f, 0f), (Profile().p_Strength, Profile().p_Speed, Profile().p_Smartness, Profile().p_StatPoints));
        Assert.Equal(1, stats);

        // With no points left an answer changes nothing.
        Feed((byte)SERIAL_NUMBERS.STATISTICS, (1, PlayerStatAction.PS_ADD), (2, 0f), (3, 0f), (4, 1f));
        // Smartness stays at 10 and points at 0, and plyStatChanged is not raised again.
        Assert.Equal((10f, 0f, 1), (Profile().p_Smartness, Profile().p_StatPoints, stats));
    }
}
