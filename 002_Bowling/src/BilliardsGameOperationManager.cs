/*
 * Routes Photon operation responses and events for the billiards mode to static callbacks on
 * BilliardsGameManager. Each message carries a Game_Code under its code key. The two Switch
 * methods read that code, cast the positional payload slots (DATA, DATA2, ...) to the types each
 * callback expects, and call the callback. Move traffic under G_SEND_MOVE carries a second code in
 * DATA that picks among ball, cue and audio callbacks, and its vectors and rotations travel as
 * strings that Utils_FastToString parses back. Codes not listed are dropped silently, and the
 * class keeps no state of its own.
 */
using Managers.Billiards;
using Structures;
using UnityEngine;
using Utils;

public class BilliardsGameOperationManager : IGameOperationManager
{
    #region OperationHandle
    /// <summary>
    /// Handles replies to this client's own requests. A response without a game code is ignored,
    /// and only the two codes below reach the manager.
    /// </summary>
    public void SwitchGameOperations(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        if (operationResponse.Parameters.ContainsKey(SERVERPARAMETERKEY.Game_Code) == false)
        {
            return;
        }

        //callback
        Game_Code code = (Game_Code)operationResponse.Parameters[(byte)SERVERPARAMETERKEY.Game_Code];
        // The ready reply carries a raw byte array that is handed on unparsed, together with the
        // code.
        if (code == Game_Code.G_REDY_TO_GAME)
        {
            BilliardsGameManager._Returned_PrepareToMatch((byte[])operationResponse.Parameters[(byte)SERVERPARAMETERKEY.DATA], code);
        }
        else if (code == Game_Code.G_STAY_PLAY_CODE)
        {
            BilliardsGameManager._Returned_StayPlayCode((STAY_GAME_CODE)operationResponse.Parameters[SERVERPARAMETERKEY.DATA]);
        }
    }
    #endregion OperationHandle
    #region Event Handle
    /// <summary>
    /// Handles events pushed by the server. Payload types are fixed per code: unboxing an object
    /// with an explicit cast needs the exact boxed type, so a long sent where an int is read here
    /// makes the cast throw instead of converting.
    /// </summary>
    public void SwitchGameEvent(ExitGames.Client.Photon.EventData eventData)
    {
        if (eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.GameCode) == false)
        {
            return;
        }

        //callback
        Game_Code code = (Game_Code)eventData.Parameters[(byte)EVENTPARAMETERKEY.GameCode];

        // Because && short-circuits, DATA is cast to Game_Status only when the code is
        // G_TIME_SEND, since other codes carry different types there. The timer branches hand the
        // same three values (DATA2, the status, DATA3) to one callback, so a G_TIME_SEND with any
        // other status matches no later branch and is dropped.
        if (code == Game_Code.G_TIME_SEND && (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_PREPARE)
        {
            BilliardsGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
                (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
                (int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
        }
        else if (code == Game_Code.G_TIME_SEND && ((Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_PLAY || (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_PLAY))
        {
            BilliardsGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
                (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
                (int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
        }
        else if (code == Game_Code.G_TIME_SEND && (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_End)
        {
            BilliardsGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
                (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
                (int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
        }
        else if (code == Game_Code.G_START_PLAY)
        {
            // DATA2 is cast unconditionally, so a start event without a bool there fails instead
            // of defaulting.
            BilliardsGameManager._EReturned_GameStart((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2]);
        }
        else if (code == Game_Code.G_END_PLAY)
        {
            // The two end codes share one callback and differ only in the last flag: false for
            // G_END_PLAY, true for G_END_PLAY_F.
            BilliardsGameManager._EReturned_EndGame((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2], false);
        }
        else if (code == Game_Code.G_END_PLAY_F)
        {
            BilliardsGameManager._EReturned_EndGame((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2], true);
        }
        else if (code == Game_Code.G_CHAT_MSG)
        {
            BilliardsGameManager._EReturned_EnteredTextMsg(eventData.Parameters[EVENTPARAMETERKEY.DATA].ToString(),
                (int)eventData.Parameters[EVENTPARAMETERKEY.DATA2]);
        }
        else if (code == Game_Code.G_END_SESSION)
        {
            BilliardsGameManager._EReturned_EndSession();
        }
        else if (code == Game_Code.G_TURN_MAKE)
        {
            BilliardsGameManager.SetTurnNow((int)eventData.Parameters[EVENTPARAMETERKEY.DATA]);
        }
        else if (code == Game_Code.G_SEND_MOVE)
        {
            // Inside a move message DATA holds the sub-code rather than a game status, and the
            // arguments shift to DATA2 onward.
            Billiards_MSG_CODE MsgCode = (Billiards_MSG_CODE)eventData.Parameters[EVENTPARAMETERKEY.DATA];
            if (MsgCode == Billiards_MSG_CODE.CallChangeAllBallsIsSleeping)
            {
                BilliardsGameManager._R_CallChangeAllBallsIsSleeping((bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2]);
            }
            else if (MsgCode == Billiards_MSG_CODE.CallSetCueBall)
            {
                BilliardsGameManager._R_CallSetCueBall((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2]);
            }
            else if (MsgCode == Billiards_MSG_CODE.CallPlayBallAudio)
            {
                BilliardsGameManager._R_CallPlayBallAudio((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2], (float)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
            }
            else if (MsgCode == Billiards_MSG_CODE.CallSelectCueBall)
            {
                // Positions arrive as text, so each slot is turned into a string with ToString and
                // parsed back into a vector.
                BilliardsGameManager._R_CallSelectCueBall(Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallUnSelectCueBall)
            {
                BilliardsGameManager._R_CallUnSelectCueBall(Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallMoveCueBall)
            {
                BilliardsGameManager._R_CallMoveCueBall(Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallBallMove)
            {
                // A ball move carries the ball index in DATA2 and three vectors in DATA3 to DATA5,
                // each parsed from a string and passed in slot order.
                BilliardsGameManager._R_CallBallMove(
                    (int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
                    Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA3].ToString()),
                    Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA4].ToString()),
                    Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA5].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallBallSleeping)
            {
                BilliardsGameManager._R_CallBallSleeping((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2], Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA3].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallControlCue)
            {
                // The cue pose is a position from DATA2 and a rotation from DATA3, parsed by the
                // quaternion counterpart.
                BilliardsGameManager._R_CallControlCue(Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString()), Utils_FastToString.GetQuaternionFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA3].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallShotCueBall)
            {
                BilliardsGameManager._R_CallShotCueBall(Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString()), Utils_FastToString.GetVectorFromStr(eventData.Parameters[EVENTPARAMETERKEY.DATA3].ToString()));
            }
            else if (MsgCode == Billiards_MSG_CODE.CallBallInPocket)
            {
                BilliardsGameManager._R_CallBallInPocket((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2], (int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
            }
            else if (MsgCode == Billiards_MSG_CODE.CallSendBalls)
            {
                // Ball lists arrive as arrays: an int in DATA2 and an int array in DATA3, and the
                // pocket variant adds a bool array in DATA4.
                BilliardsGameManager._R_CallSendBalls((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2], (int[])eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
            }
            else if (MsgCode == Billiards_MSG_CODE.CallSendBallsInPocket)
            {
                BilliardsGameManager._R_CallSendBallsInPocket((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2], (int[])eventData.Parameters[EVENTPARAMETERKEY.DATA3],
                    (bool[])eventData.Parameters[EVENTPARAMETERKEY.DATA4]);
            }
        }
    }
    #endregion Event Handle
}
