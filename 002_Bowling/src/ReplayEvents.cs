/*
 * Replay error codes and callbacks for loading, uploading, ending and sharing replays.
 * Replay_Error uses explicit numbers and skips 5 and 7.
 */
using System.Collections.Generic;
using Models;

public enum Replay_Error {
    NO_ERR = 0,
    ERR_NO_LOGIN = 1,
    REE_NO_PASS = 2,
    ERR_NO_SET_REP = 3,
    ERR_ERROR_LOAD = 4,
    ERR_SIZE_FILE_BYTE = 6,
    ERR_BASE_CONNECT = 8,
    ERR_LOGIN = 9,
    ERR_CREATE_NEW_FOLDER = 10,
    ERR_TRANS_TO_FOLDER = 11,
    ERR_NO_ID = 12,
    ERR_NO_REP = 13,
    ERR_EMAIL_STRING = 14,
    ERR_NAME_FILE = 15,
}

/// <summary>
/// Shared-replay error codes: RSE_NULL is the only zero value, and the others are 8, 15 and 16.
/// </summary>
public enum Reply_Shared_Error {
    RSE_NULL = 0,
    RSE_BASE_CONNECT =8,
    RSE_DO_PARAMS =15,
    RSE_NO_PARAMS=16,
}
public delegate void ReplayLoadErrorEventHandler<Replay_Error>(Replay_Error error);
/// <summary>
/// Receives the loaded replay as raw bytes.
/// </summary>
public delegate void ReplayLoadEventHandler(byte[] replay);
public delegate void ReplayEnd();
public delegate void ReplaySharedErrorHandler(Reply_Shared_Error error);
public delegate void ReplayInfoLoaded(List<mdl_Shared_Replay_Info> replays_info);
public delegate void ReplayUpLoadEventHandler(string patch, List<int> sendTo);
