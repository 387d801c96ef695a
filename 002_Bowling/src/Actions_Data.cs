/*
 * Declares the callback signatures that event publishers and subscribers share, plus the code sets
 * they carry: avatar errors, challenge commands and results, friend invite answers, friend
 * messages, friend status and friend-tour room events. Only declarations appear here; nothing in
 * this file raises or handles them.
 */
using Models;
using System.Collections.Generic;
using UnityEngine;

public delegate void ActionEventHandler();
public delegate void ActionUserDateEventHandler(int p_id, string pass);
public delegate void ActionIntEventHandler(int num);
public delegate void ActionMsgEventHandler(string msg_txt, int p_id);
public delegate void ActionAuthenticationEventHandler(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string ret_key);
public delegate void BalanceEventHandler(PlayerBalance type_trance, int curent_trans, BalanceType balancetype);
public delegate void FriendRequest(List<mdl_Request_To_Friend> requestList);
public delegate void FriendRequestOne(mdl_Request_To_Friend requestList);
public delegate void FriendListWorkEventHandler(Dictionary<int, mdl_Friend_Data> friendList);
public delegate void FriendTurRequest(int f_id, string f_name);
public delegate void FriendTurAnsver(int to_id, int answer, string name);
public delegate void FriendGamesListLoad(int count);
public delegate void FriendTurListLoad(int count);
public delegate void FriendGamesRequest(int f_id, string f_name);
public delegate void FriendsGameAnsver(int to_id, int answer, string name, FriendsInviteCodes fic, int f_id);
public delegate void FriendMsgEventHandler(FriendMsg msg);

/// <summary>
/// The type parameter is itself named Texture, so inside this declaration it hides
/// UnityEngine.Texture and may be instantiated with any type.
/// </summary>
public delegate void AvatarLoadEventHandler<Texture>(Texture t);
/// <summary>
/// The type parameter Avatar_Error likewise hides the enum below, so this delegate is not tied to
/// that enum.
/// </summary>
public delegate void AvatarLoadErrorEventHandler<Avatar_Error>(Avatar_Error error);

public enum Avatar_Error
{
    /// <summary>
    /// Zero means no error; the error codes run from 1 to 0x0E without gaps.
    /// </summary>
    NO_ERR = 0,
    ERR_NO_LOGIN = 0x0001,
    REE_NO_PASS = 0x0002,
    ERR_NO_SET_AVA = 0x0003,
    ERR_ERROR_LOAD = 0x0004,
    ERR_TYPE_FILE = 0x0005,
    ERR_SIZE_FILE_BYTE = 0x0006,
    ERR_SIZE_FILE_PIXEL = 0x0007,

    ERR_BASE_CONNECT = 0x0008,
    ERR_LOGIN = 0x0009,
    ERR_CREATE_NEW_FOLDER = 0x000A,
    ERR_TRANS_TO_FOLDER = 0x000B,
    ERR_NO_ID = 0x000C,
    ERR_NO_IMG = 0x000D,
    ERR_EMAIL_STRING = 0x000E
}

public enum ChallengeCommand
{
    /// <summary>
    /// Starts at 1, so the later members are 2 through 6 and zero names no command.
    /// </summary>
    CHALLENGE_INFO = 1,
    CHALLENGE_PLAY_GAME,
    CHALLENGE_COMPLETED_RESULT,
    CHALLENGE_COMPLETED_HISTORY,
    CHALLENGE_PICKUP_REWARD,
    CHALLENGE_MATCH_COMPLETED,
}

public enum ChallengeCommandResult
{
    /// <summary>
    /// RESULT_OK is 0, so a default or unset result reads as success.
    /// </summary>
    RESULT_OK,
    CHALLENGE_NOT_RUNNING,
    CHALLENGE_INVALID,
    CHALLENGE_NO_MONEY,
    CHALLENGE_ALREADY_REGISTRED,
    CHALLENGE_INVENTORY_MISMATCH,
    CHALLENGE_RESULT_FAILED
}

public enum ChallengeAction
{
    START,
    FINISH
}

public enum FriendsInviteCodes
{
    OK_YES = 1,
    OK_NO,
    FAIL,
    FAIL_MONEY,
    FAIL_OFFLINE,
    FAIL_INGAME,
}

public enum FriendMsg
{
    F_IS_EXIST = 1,
    F_IS_REQUEST_IN,
    F_IS_NEW_RECIV,
    F_IS_NEW_REQUEST,
    F_IS_NEW_GAME_REQUEST
}

public enum FriendsStatus
{
    /// <summary>
    /// STATUS_NOT_ADD and STATUS_NONE share -1, so they compare equal and cannot both be case
    /// labels in one switch.
    /// </summary>
    STATUS_ADD = 1,
    STATUS_NOT_ADD = -1,
    STATUS_ONLINE = 2,
    STATUS_IN_GAME = 3,
    STATUS_OFFLINE = 0,
    STATUS_NONE = -1
}

public enum Friend_Tur_Room
{
    FTR_IN = 1,
    FTR_OUT = 2,
    FTR_DESTROY = 3,
    FTR_START = 4,
}
