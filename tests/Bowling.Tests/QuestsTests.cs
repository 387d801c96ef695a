/*
 * Drives the quest flow through the real QuestManager and QuestWindowManager by feeding QUEST
 * replies as the server would send them and checking both the window's controls and the requests
 * sent back. The constructor clears QuestManager's static quest and event so that no test sees
 * handlers or a quest left by an earlier one. Window builds a bare quest window whose UI fields
 * are filled by reflection. ServerQuest sends every quest state change.
 */
using System.Collections.Generic;
using Bowling.GUI;
using Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestsTests : SocialGameTest
{
    public QuestsTests()
    {
        QuestManager.active_quest = null;
        // Nulling the event's backing field removes every subscriber, including windows from
        // earlier tests that would otherwise still react to updates.
        SetStatic(typeof(QuestManager), "questUpdated", null);
    }

    static QuestWindowManager Window()
    {
        // Every public Button, Text and Image field gets a fresh component, so Init and the update
        // handlers never touch a null control.
        var w = Make<QuestWindowManager>();
        foreach (var f in typeof(QuestWindowManager).GetFields())
        {
            if (f.FieldType == typeof(Button)) f.SetValue(w, Make<Button>());
            else if (f.FieldType == typeof(Text)) f.SetValue(w, Make<Text>());
            else if (f.FieldType == typeof(Image)) f.SetValue(w, Make<Image>());
        }
        w.floatingMenu = UnityEngine.Object.FindObjectOfType<FloatingMenu>();
        return w;
    }

    /// <summary>
    /// The title holds %n, which the window shows as a line break, as the first test checks.
    /// </summary>
    void ServerQuest(int id, QuestStatus status, float progress = 0f) =>
        Send(Reply(OperationCodes.QUEST, (1, QuestActionType.UPD_STATE), (2, new mdl_Procotol_Quest_Model
        {
            quest_id = id, quest_status = status, quest_progress = progress,
            quest_title = "Roll%ntwo strikes", quest_reward = "100 coins", reward_text = "Reward"
        }.Serialize())));

    [Fact]
    public void QuestIsAcceptedFromTheWindowAndFollowsServerUpdates()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        ServerQuest(5, QuestStatus.QUEST_STATUS_PREPARED);
        var w = Window();
        w.Init();
        Assert.Equal("Start", w.main_yes_btn_txt.text);
        Assert.Equal("Roll\ntwo strikes", w.task_txt.text);

        // Clicking in the Prepared state sends ACCEPT with the quest id as parameter 2.
        w.main_yes_btn_click();
        var req = WaitSent(OperationCodes.QUEST);
        Assert.Equal(QuestActionType.ACCEPT, req.Parameters[1]);
        Assert.Equal(5, req.Parameters[2]);

        ServerQuest(5, QuestStatus.QUEST_STATUS_INPROGRESS, 0.4f);
        Assert.Equal(0.4f, w.progress_fill_img.fillAmount);
        Assert.True(w.main_yes_btn_gray.gameObject.activeSelf);
        Assert.False(w.main_yes_btn.gameObject.activeSelf);

        // Ready: the window offers the redeem, and the menu keeps a reminder for this quest.
        ServerQuest(5, QuestStatus.QUEST_STATUS_READY);
        Assert.Equal("Redeem", w.main_yes_btn_txt.text);
        Assert.Equal(1f, w.progress_fill_img.fillAmount);
        Assert.Equal((1, 5), (PlayerPrefs.GetInt("quests_stored_show"), PlayerPrefs.GetInt("quests_stored_id")));

        QuestManager.SendRedeem();
        QuestManager.SendCancelQuest();
        // Three QUEST requests are expected in all: the accept from the button, then redeem and
        // cancel, so GetRange(1, 2) skips the accept.
        WaitSent(OperationCodes.QUEST, 3);
        Assert.Equal(new object[] { QuestActionType.REDEEM, QuestActionType.CANCEL },
            Sent(OperationCodes.QUEST).GetRange(1, 2).ConvertAll(r => r.Parameters[1]));
    }

    [Fact]
    public void ClosedQuestWindowNoLongerFollowsServerUpdates()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        ServerQuest(5, QuestStatus.QUEST_STATUS_PREPARED);
        var menu = SceneUI.Menu(UnityEngine.Object.FindObjectOfType<FloatingMenu>(), new[] { typeof(ProfileMain), typeof(QuestWindowManager), typeof(HTHFriends) });
        FloatingMenu.isShow = true;
        menu.showWindow(typeof(ProfileMain));
        menu.showWindow(typeof(QuestWindowManager));
        menu.showWindow(typeof(HTHFriends));
        // The quest ends on the server while another window is shown: that window stays.
        ServerQuest(5, QuestStatus.QUEST_STATUS_NONE);
        Assert.IsType<HTHFriends>(menu.cWindow);
        Assert.Equal(2, menu.history.Count);
    }

    [Fact]
    public void EmptyQuestKeepsThePreviousOneAndNoQuestSendsNothing()
    {
        StartConnected();
        // With no active quest, accepting sends no request at all.
        QuestManager.SendAcceptQuest();
        PlayerHost.Frames(5);
        Assert.Empty(Sent(OperationCodes.QUEST));

        var updates = new List<int>();
        QuestManager.questUpdated += (old, now) => updates.Add(now.quest_id);
        ServerQuest(5, QuestStatus.QUEST_STATUS_INPROGRESS);
        // An update with id -1 raises no questUpdated and leaves quest 5 active.
        ServerQuest(-1, QuestStatus.QUEST_STATUS_NONE);
        Assert.Equal(new[] { 5 }, updates);
        Assert.Equal(5, QuestManager.active_quest.quest_id);
    }
}
