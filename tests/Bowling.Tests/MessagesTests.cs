using System.Collections.Generic;
using System.Linq;
using FSerialize;
using Managers;
using Models;
using Xunit;

public class MessagesTests : SocialGameTest
{
    int boxLoaded;
    readonly List<mdl_Message> pushed = new List<mdl_Message>();

    public MessagesTests()
    {
        // The message box and its events are static, so each test resets the box and clears
        // MessengerManager's events before hooking its own counters.
        MessengerManager.message_box = new mdl_Message_Box();
        ClearEvents(typeof(MessengerManager));
        MessengerManager.msg_resiver += () => boxLoaded++;
        MessengerManager.one_msg_resiver += m => pushed.Add(m);
    }

    static mdl_Message Msg(int id) => new mdl_Message(id, "h" + id, "t", "", MSGW_TYPE.MT_ALARM, "2020-01-01");

    [Fact]
    public void MessagesAreLoadedAndPushedKeepingTheNewestTen()
    {
        StartConnected(cached: new mdl_Player_Data { p_ID = 42 });
        MessengerManager.GetMsg();
        var req = WaitSent(OperationCodes.CC_MSG_WORK);
        Assert.Equal(MSG_GAME_WORK.MSW_GET_MSG, req.Parameters[1]);
        Assert.Equal(42, req.Parameters[2]);

        var box = new mdl_Message_Box();
        for (int i = 1; i <= 12; i++) box.msg_list.Add(Msg(i));
        Send(Reply(OperationCodes.CC_MSG_WORK, (1, MSG_GAME_WORK.MSW_GET_MSG), (2, box.Serialize())));
        Assert.Equal(1, boxLoaded);
        // Twelve messages are sent and ten are kept: ids 1 and 2 are dropped, leaving 3 through
        // 12.
        Assert.Equal(Enumerable.Range(3, 10), MessengerManager.message_box.msg_list.Select(m => m.id));

        Send(Reply(OperationCodes.CC_MSG_WORK, (1, MSG_GAME_WORK.MSW_ONE), (2, Msg(13).Serialize())));
        Assert.Equal("h13", Assert.Single(pushed).hdr);
        // Adding id 13 to the full box drops id 3, so ids 4 through 13 remain.
        Assert.Equal(Enumerable.Range(4, 10), MessengerManager.message_box.msg_list.Select(m => m.id));
    }

    [Fact]
    public void MessageSettingChangeIsSentAndAppliedFromTheReply()
    {
        ConfigManager.SS_MSG_PARAMS = new List<string> { "friends", "games" };
        StartConnected(cached: new mdl_Player_Data { p_ID = 42, player_msg_setting = new mdl_Messenger_Player_Setting { msg_setting = new bool[6] } });

        PlayerManager.SetMsgSetting("games", MSGW_SETT.MS_PUSH, true);
        var req = WaitSent(OperationCodes.CC_MSG_WORK);
        Assert.Equal(MSG_GAME_WORK.MGW_SET_SETTING, req.Parameters[1]);
        // "games" is at index 1 of SS_MSG_PARAMS, so the setting is sent by that index, not by its
        // name.
        Assert.Equal(1, req.Parameters[2]);
        Assert.Equal(MSGW_SETT.MS_PUSH, req.Parameters[3]);
        Send(Reply(OperationCodes.CC_MSG_WORK, (1, MSG_GAME_WORK.MGW_SET_SETTING), (2, 1), (3, MSGW_SETT.MS_PUSH), (4, true)));

        // The whole set, as the profile now holds it: parameter 1, push slot = index 4.
        PlayerManager.SetAllMsgSetting();
        var all = FastSerialize.DeSerialize<bool[]>((byte[])WaitSent(OperationCodes.CC_MSG_WORK, 2).Parameters[2]);
        Assert.Equal(new[] { false, false, false, false, true, false }, all);
    }
}
