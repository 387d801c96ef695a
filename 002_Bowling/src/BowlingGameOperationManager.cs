/*
 * Routes Photon operation responses and events for the bowling mode to static callbacks, mostly on
 * BowlingGameManager and, for game results, on PlayerManager. Operation responses are dispatched
 * by Game_Code to one public handler per code, and each handler unpacks its positional DATA slots.
 * Events are dispatched inline. Several event codes allow optional slots by checking ContainsKey
 * first and falling back to defaults, and G_END_PLAY takes two meanings depending on whether DATA5
 * is present. Nothing is stored between calls.
 */
using Managers;
using Managers.Bowling;
using Structures;
using UnityEngine;

public class BowlingGameOperationManager : IGameOperationManager
{
	#region Init Manager
	public BowlingGameOperationManager() { }
    #endregion
    /// <summary>
    /// A response without a game code is ignored, and a code not listed below falls through every
    /// branch and does nothing.
    /// </summary>
    public void SwitchGameOperations(ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		if (operationResponse.Parameters.ContainsKey(SERVERPARAMETERKEY.Game_Code) == false)
		{
			return;
		}
		
		//callback
		Game_Code code = (Game_Code)operationResponse.Parameters[(byte)SERVERPARAMETERKEY.Game_Code];
		if (code == Game_Code.G_REDY_TO_GAME)
		{
			G_REDY_TO_GAME_Handle(code, operationResponse);
		}
		else if(code == Game_Code.G_TRY_RECONECT)
        {
			G_TRY_RECONECT_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_GAME_RESOULT)
		{
			G_GAME_RESOULT_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_STAY_PLAY_CODE)
		{
			G_STAY_PLAY_CODE_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_STOP_SEARCH_GAME)
		{
			G_STOP_SEARCH_GAME_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_ROOM_PLAYERS)
		{
			G_ROOM_PLAYERS_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_REMATCH_STATE)
        {
			G_REMATCH_STATE_Handle(code, operationResponse);
		}
		else if (code == Game_Code.G_BLOCK_CANCEL)
        {
			G_BLOCK_CANCEL_Handle(code, operationResponse);
		}
	}
    /// <summary>
    /// Every handler takes the code as a parameter, but only this one passes it on; the others read
    /// just their DATA slots.
    /// </summary>
    public void G_REDY_TO_GAME_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		BowlingGameManager._Returned_PrepareToMatch((byte[])operationResponse.Parameters[(byte)SERVERPARAMETERKEY.DATA], gameCode);
	}
	public void G_TRY_RECONECT_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		// A reconnect reply pairs an int from DATA with a raw byte array from DATA2.
		BowlingGameManager._Returned_TryReconnect((int)operationResponse.Parameters[SERVERPARAMETERKEY.DATA], (byte[])operationResponse.Parameters[(byte)SERVERPARAMETERKEY.DATA2]);
	}
	public void G_GAME_RESOULT_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		// Result bytes go to PlayerManager rather than the game manager, still unparsed.
		PlayerManager._Returned_GetGameResoults((byte[])operationResponse.Parameters[(byte)SERVERPARAMETERKEY.DATA]);
	}
	public void G_STAY_PLAY_CODE_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		BowlingGameManager._Returned_StayPlayCode((STAY_GAME_CODE)operationResponse.Parameters[SERVERPARAMETERKEY.DATA]);
	}
	/// <summary>
	/// Stopping a search reports through the same callback as G_STAY_PLAY_CODE, so the callback
	/// gets only the STAY_GAME_CODE from DATA and not which request it answers.
	/// </summary>
	public void G_STOP_SEARCH_GAME_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		BowlingGameManager._Returned_StayPlayCode((STAY_GAME_CODE)operationResponse.Parameters[SERVERPARAMETERKEY.DATA]);
	}
	public void G_ROOM_PLAYERS_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		BowlingGameManager._EReturned_RoomOnlineAll((byte[])operationResponse.Parameters[(byte)SERVERPARAMETERKEY.DATA]);
	}
	public void G_REMATCH_STATE_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		// The rematch reply carries a REMATCH_STATE in DATA and an int in DATA2.
		BowlingGameManager._Returned_RematchState((REMATCH_STATE)operationResponse.Parameters[SERVERPARAMETERKEY.DATA], (int)operationResponse.Parameters[SERVERPARAMETERKEY.DATA2]);
	}
	public void G_BLOCK_CANCEL_Handle(Game_Code gameCode, ExitGames.Client.Photon.OperationResponse operationResponse)
    {
		// Any payload on this reply is not read.
		BowlingGameManager._Returned_BlockCancel();
	}
	#region Event Handles
	public void SwitchGameEvent(ExitGames.Client.Photon.EventData eventData)
	{
		if (eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.GameCode) == false)
		{
			return;
		}
		
		//callback
		Game_Code code = (Game_Code)eventData.Parameters[(byte)EVENTPARAMETERKEY.GameCode];

		// Short-circuit && keeps DATA from being cast to Game_Status unless the code matches. All
		// timer branches forward identical arguments, and here the play branch also accepts
		// GS_THROW. A timer event with any other status is dropped.
		if (code == Game_Code.G_TIME_SEND && (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_PREPARE)
		{
			BowlingGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
				(Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
		}
		else if (code == Game_Code.G_TIME_SEND && ((Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_PLAY || (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_THROW))
		{
			BowlingGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
				(Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
		}
		else if (code == Game_Code.G_TIME_SEND && (Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA] == Game_Status.GS_End)
		{
			BowlingGameManager._EReturned_PrepareTimeRecive((int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
				(Game_Status)eventData.Parameters[EVENTPARAMETERKEY.DATA],
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA3]);
		}
		else if (code == Game_Code.G_START_PLAY)
		{
			// isFirst defaults to false when DATA2 is missing, so a start event with DATA=1 and no
			// DATA2 calls the callback with (1, false).
			bool isFirst = false;
			if (eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.DATA2))
			{
				isFirst = (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2];
			}

			BowlingGameManager._EReturned_GameStart((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], isFirst);
		}
		else if (code == Game_Code.G_CHAT_MSG)
		{
			BowlingGameManager._EReturned_EnteredTextMsg(eventData.Parameters[EVENTPARAMETERKEY.DATA].ToString(),
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA2]);
		}
		else if (code == Game_Code.G_TURN_SEND)
		{
			// Turn stats fill seven slots. The pin results use as, so a value that is not a byte
			// array arrives as null instead of throwing, while every other slot is cast strictly.
			BowlingGameManager._EReturned_ReciveGameStats(
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA],//player index
				 eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString(),//nickname
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA3],//number frame
				eventData.Parameters[EVENTPARAMETERKEY.DATA4] as byte[],//results pins
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA5],//current score
				(TURN_STATUS_EV)eventData.Parameters[EVENTPARAMETERKEY.DATA6],//turn status
				(bool)eventData.Parameters[EVENTPARAMETERKEY.DATA7]
				);
		}
		else if (code == Game_Code.G_END_PLAY && !eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.DATA5))
		{
			// Without DATA5 the event is a game end: the index, a flag, and a byte array from
			// DATA3 that is null if absent or not bytes, with the third argument false.
			BowlingGameManager._EReturned_EndGame((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2], false, eventData.Parameters[EVENTPARAMETERKEY.DATA3] as byte[]);
		}
		else if (code == Game_Code.G_END_PLAY && eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.DATA5))
		{
			// With DATA5 present the same code is read in the G_TURN_SEND layout, so these two
			// branches must stay mutually exclusive on DATA5.
			BowlingGameManager._EReturned_ReciveGameStats(
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA],//player index
				 eventData.Parameters[EVENTPARAMETERKEY.DATA2].ToString(),//nickname
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA3],//number frame
				eventData.Parameters[EVENTPARAMETERKEY.DATA4] as byte[],//results pins
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA5],//current score
				(TURN_STATUS_EV)eventData.Parameters[EVENTPARAMETERKEY.DATA6],//turn status
				(bool)eventData.Parameters[EVENTPARAMETERKEY.DATA7]
				);
		}
		else if (code == Game_Code.G_END_PLAY_F)
		{
			// The forced variant mirrors the plain end but passes true as the third argument.
			BowlingGameManager._EReturned_EndGame((int)eventData.Parameters[EVENTPARAMETERKEY.DATA], (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA2], true, eventData.Parameters[EVENTPARAMETERKEY.DATA3] as byte[]);
		}
		else if (code == Game_Code.G_END_SESSION)
		{
			BowlingGameManager._EReturned_EndSession();
		}
        else if (code == Game_Code.G_REPLAY)
        {
			// Replay flags default when absent: isEndReplay to false and lastBowl to -1, so an
			// event carrying only DATA and DATA2 yields (text, n, false, -1).
			bool isEndReplay = false;
			if (eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.DATA3))
			{
				isEndReplay = (bool)eventData.Parameters[EVENTPARAMETERKEY.DATA3];
			}

			int lastBowl = -1;
			if (eventData.Parameters.ContainsKey(EVENTPARAMETERKEY.DATA4))
			{
				lastBowl = (int)eventData.Parameters[EVENTPARAMETERKEY.DATA4];
			}

			

			// DATA is passed in its ToString form, while DATA2 must be a boxed int.
			BowlingGameManager._EReturned_CurentReplayDataLoad(
				eventData.Parameters[EVENTPARAMETERKEY.DATA].ToString(),
				(int)eventData.Parameters[EVENTPARAMETERKEY.DATA2],
				isEndReplay,
				lastBowl
				);
        }
        else if (code == Game_Code.G_RECONNECT_PLY)
        {
			// Reconnect, disconnect and opponent-left events each carry a single int in DATA.
			BowlingGameManager._Returned_PlayerReconnectToRoom((int)eventData.Parameters[EVENTPARAMETERKEY.DATA]);
		}
        else if (code == Game_Code.G_DISCONNECT_PLY)
        {
			BowlingGameManager._Returned_PlayerDisconnectFromRoom((int)eventData.Parameters[EVENTPARAMETERKEY.DATA]);
		}
        else if (code == Game_Code.G_OPPONENT_LEFT)
        {
			BowlingGameManager._Returned_OpponentLeft((int)eventData.Parameters[EVENTPARAMETERKEY.DATA]);
		}
		else if (code == Game_Code.G_OPPONENT_VOTE)
		{
			// The vote is a single bool in DATA, passed straight through.
			BowlingGameManager.SendOpponentVote((bool)eventData.Parameters[EVENTPARAMETERKEY.DATA]);
		}
    }
	#endregion Event Handles
}
