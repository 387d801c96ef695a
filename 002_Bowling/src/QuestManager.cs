/*
 * Holds the single active quest and talks to the server about it. The Send methods act only when
 * the player is authorized and a quest is active. Each sends an action code and
 * active_quest.quest_id under OperationCode.QUEST. _Returned_UpdateState replaces active_quest
 * from the server payload and hands listeners the old and new quest. ReportQuestData forwards
 * quest details as an event through InfoManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Managers;
using Models;

public class QuestManager 
{
	public static mdl_Procotol_Quest_Model active_quest = null;
	public static event System.Action<mdl_Procotol_Quest_Model, mdl_Procotol_Quest_Model> questUpdated;

	public static void SendAcceptQuest(){
		if (PlayerManager.isPlayerAuthorized && active_quest != null) {
			var data = new Dictionary<byte, object>{{1,QuestActionType.ACCEPT},
													{2, active_quest.quest_id}};
			Connector.Sender((int)OperationCode.QUEST, data);
		}
	}

	public static void SendRedeem(){
		if (PlayerManager.isPlayerAuthorized && active_quest != null) {
			var data = new Dictionary<byte, object>{{1,QuestActionType.REDEEM},
				{2, active_quest.quest_id}};
			Connector.Sender((int)OperationCode.QUEST, data);
		}
	}

	public static void SendCancelQuest(){
		if (PlayerManager.isPlayerAuthorized && active_quest != null) {
			var data = new Dictionary<byte, object>{{1,QuestActionType.CANCEL},
												{2, active_quest.quest_id}};
			Connector.Sender((int)OperationCode.QUEST, data);
		}
	}

	public static void SendUpdateQuest(){
		if(PlayerManager.isPlayerAuthorized && active_quest != null){
			var data = new Dictionary<byte, object>{{1,QuestActionType.UPD_STATE},
												{2, active_quest.quest_id}};
			Connector.Sender((int)OperationCode.QUEST, data);
		}
	}

	/// <summary>
	/// A null result or a negative quest_id leaves active_quest unchanged and raises no event.
	/// </summary>
	public static void _Returned_UpdateState(byte[] data){
		mdl_Procotol_Quest_Model new_quest = new mdl_Procotol_Quest_Model().BeckDeSerialize<mdl_Procotol_Quest_Model>(data) as mdl_Procotol_Quest_Model;
		if(new_quest == null)
			return;

		if(new_quest.quest_id < 0){
			Debug.Log("_Returned_UpdateState! Quest is empty");
			return;
		}


		mdl_Procotol_Quest_Model old_quest = active_quest;
		active_quest = new_quest;
		// "%n" markers in the three text fields become newlines, so "Win%n3 games" shows on two
		// lines.
		active_quest.quest_reward = active_quest.quest_reward.Replace("%n","\n");
		active_quest.quest_title = active_quest.quest_title.Replace("%n","\n");
		active_quest.reward_text = active_quest.reward_text.Replace("%n","\n");

		// The first argument is null on the first update after start.
		if(questUpdated != null)
			questUpdated(old_quest, active_quest);
	}


	/// <summary>
	/// Parameters left out still go into the payload as -1 and QUEST_STATUS_NONE; the values are
	/// boxed as object under TypeData keys.
	/// </summary>
	public static void ReportQuestData(LOG_EVENTS le, int quest_id = -1, QuestStatus qs = QuestStatus.QUEST_STATUS_NONE,
		float quest_progress = -1){

		var data = new Dictionary<TypeData, object>{{TypeData.QUEST_ID, (object)quest_id},
													{TypeData.QUEST_STATUS, qs},
													{TypeData.QUEST_PROGRESS, quest_progress}};
		InfoManager.SendEvent(le, data);
	}

}
