/*
 * Shows the single active quest as a floating-menu window and drives it by the quest's status.
 * Init saves the open time, subscribes to QuestManager.questUpdated and either draws the window or
 * goes back when no quest is active. updateWindow decides, per status, which buttons, captions,
 * progress fill and done marks are visible, and backs out of the window for the none, cancelled
 * and cooldown statuses. The two main buttons also act by status. Start accepts the quest, Redeem
 * opens the task-complete popup, and Abandon opens the skip warning, and the accept and cancel
 * requests come from the handlers PopupController attaches to those popups. Hide removes the
 * subscription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class QuestWindowManager : FloatinMenuWnd
    {
        /// <summary>
        /// Each button has a colored and a gray variant. The gray click handlers do nothing. While
        /// the quest is in progress, the gray yes button carries the "Redeem" caption.
        /// </summary>
        public Button main_yes_btn;
		public Button main_no_btn;
		public Button main_yes_btn_gray;
		public Button main_no_btn_gray;
		
		public Text main_yes_btn_txt;
		public Text main_no_btn_txt;
		public Text main_yes_btn_gray_txt;
		public Text main_no_btn_gray_txt;
		
        public Button close_btn;

		public Image progress_fill_img;
		public Image done_sign_img;
		public Image done_label_img;
		public Image prize_img;

		public Text task_txt;
		public Text reward_txt;
		public Text completion_txt;
		public Text reward_rule_txt;

		/// <summary>
		/// Fixed, unlocalized captions that updateWindow assigns according to the status.
		/// </summary>
		private string startCap = "Start";
		private string abandonCap = "Abandon";
		private string redeemCap = "Redeem";
		private string cancelCap = "Cancel";

		/// <summary>
		/// Stored in PlayerPrefs under "lastQuestOpen", defaulting to "0". Init writes
		/// DateTime.ToBinary as a decimal string, so a reader has to parse a long and use
		/// DateTime.FromBinary.
		/// </summary>
		public static string openTime
		{
			get{return PlayerPrefs.GetString("lastQuestOpen", "0");}
			set{PlayerPrefs.SetString("lastQuestOpen", value);}
		}

        public override void connectionStateChange()
        {

        }

        public override void Hide()
        {
			QuestManager.questUpdated -=questUpdated;
        }

        public override void Init()
        {
			openTime = DateTime.Now.ToBinary().ToString();	
			// Removing the handler first keeps exactly one subscription when Init runs more than
			// once.
			QuestManager.questUpdated -=questUpdated;
			QuestManager.questUpdated +=questUpdated;
			// A quest id of -1 means there is no active quest, and the window goes back at once.
			if(QuestManager.active_quest.quest_id != -1)
			{
				updateWindow();
			}
			else
			{
				floatingMenu.back();
			}
        }

		/// <summary>
		/// Any quest update redraws from QuestManager.active_quest. The two models passed in are
		/// not used.
		/// </summary>
		private void questUpdated (Models.mdl_Procotol_Quest_Model arg1, Models.mdl_Procotol_Quest_Model arg2)
		{
			updateWindow ();
		}

		private void updateWindow()
		{
			switch(QuestManager.active_quest.quest_status)
			{
			case Models.QuestStatus.QUEST_STATUS_NONE :
				
				floatingMenu.back();
				break;
			// Prepared: Start and Abandon are shown, without a progress bar.
			case Models.QuestStatus.QUEST_STATUS_PREPARED :
				
				main_yes_btn.gameObject.SetActive(true);
				main_no_btn.gameObject.SetActive(true);
				main_yes_btn_gray.gameObject.SetActive(false);
				main_no_btn_gray.gameObject.SetActive(false);

				main_yes_btn_txt.text = startCap;
				main_no_btn_txt.text = abandonCap;

				progress_fill_img.gameObject.SetActive(false);
				done_sign_img.gameObject.SetActive(false);
				done_label_img.gameObject.SetActive(false);
				prize_img.gameObject.SetActive(true);

				task_txt.text = QuestManager.active_quest.quest_title;
				reward_txt.text = QuestManager.active_quest.reward_text;
				completion_txt.gameObject.SetActive(false);
				reward_rule_txt.text = QuestManager.active_quest.quest_reward;
				break;
			// In progress: the bar follows quest_progress, and Unity clamps fillAmount to the
			// range 0 to 1.
			case Models.QuestStatus.QUEST_STATUS_INPROGRESS :
				
				main_yes_btn.gameObject.SetActive(false);
				main_no_btn.gameObject.SetActive(true);
				main_yes_btn_gray.gameObject.SetActive(true);
				main_no_btn_gray.gameObject.SetActive(false);

				main_yes_btn_gray_txt.text = redeemCap;
				main_no_btn_txt.text = abandonCap;

				progress_fill_img.gameObject.SetActive(true);
				done_sign_img.gameObject.SetActive(false);
				done_label_img.gameObject.SetActive(false);
				prize_img.gameObject.SetActive(true);

				progress_fill_img.fillAmount = QuestManager.active_quest.quest_progress;
				task_txt.text = QuestManager.active_quest.quest_title;
				reward_txt.text = QuestManager.active_quest.reward_text;
				completion_txt.gameObject.SetActive(false);
				reward_rule_txt.text = QuestManager.active_quest.quest_reward;
				break;
			// Ready: Redeem and a gray Cancel are shown, with a full bar and the done marks. The
			// reward rule text is cleared.
			case Models.QuestStatus.QUEST_STATUS_READY :
				main_yes_btn.gameObject.SetActive(true);
				main_no_btn.gameObject.SetActive(false);
				main_yes_btn_gray.gameObject.SetActive(false);
				main_no_btn_gray.gameObject.SetActive(true);

				main_yes_btn_txt.text = redeemCap;
				main_no_btn_gray_txt.text = cancelCap;

				progress_fill_img.gameObject.SetActive(true);
				done_sign_img.gameObject.SetActive(true);
				done_label_img.gameObject.SetActive(true);
				prize_img.gameObject.SetActive(false);

				progress_fill_img.fillAmount = 1;
				task_txt.text = QuestManager.active_quest.quest_title;
				reward_txt.text = QuestManager.active_quest.reward_text;
				completion_txt.gameObject.SetActive(true);
				reward_rule_txt.text = "";
				break;
			// Completed: every button is hidden and only the done state is shown.
			case Models.QuestStatus.QUEST_STATUS_COMPLETED :
				main_yes_btn.gameObject.SetActive(false);
				main_no_btn.gameObject.SetActive(false);
				main_yes_btn_gray.gameObject.SetActive(false);
				main_no_btn_gray.gameObject.SetActive(false);				

				progress_fill_img.gameObject.SetActive(true);
				done_sign_img.gameObject.SetActive(true);
				done_label_img.gameObject.SetActive(true);
				prize_img.gameObject.SetActive(false);

				progress_fill_img.fillAmount = 1;
				task_txt.text = QuestManager.active_quest.quest_title;
				reward_txt.text = QuestManager.active_quest.reward_text;
				completion_txt.gameObject.SetActive(true);
				reward_rule_txt.text = "";
				break;
			case Models.QuestStatus.QUEST_STATUS_CANCELLED :
				floatingMenu.back();
				break;
			case Models.QuestStatus.QUEST_STATUS_COOLDOWN :
				floatingMenu.back();
				break;
			}
		}

        public override void Refresh()
        {
            
        }

		/// <summary>
		/// Acts on the status at the time of the click. In progress and completed do nothing.
		/// </summary>
		public void main_yes_btn_click()
		{
			switch(QuestManager.active_quest.quest_status)
			{
			case Models.QuestStatus.QUEST_STATUS_NONE :
				
				floatingMenu.back();
				break;
			case Models.QuestStatus.QUEST_STATUS_PREPARED :

				QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_START, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
				QuestManager.SendAcceptQuest();

				break;
			case Models.QuestStatus.QUEST_STATUS_INPROGRESS :
				
				
				break;
			case Models.QuestStatus.QUEST_STATUS_READY :
				
				QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_REDEEM, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
				Singleton<PopupController>.Instance.CreateTaskComplete();

				break;
			case Models.QuestStatus.QUEST_STATUS_COMPLETED :
				
				
				break;
			case Models.QuestStatus.QUEST_STATUS_CANCELLED :
				floatingMenu.back();
				break;
			case Models.QuestStatus.QUEST_STATUS_COOLDOWN :
				floatingMenu.back();
				break;
			}
		}

		/// <summary>
		/// Every click with an active quest reports an abandon event first. Prepared and
		/// in-progress quests then open the skip warning, and ready or completed quests do nothing
		/// further.
		/// </summary>
		public void main_no_btn_click()
		{
			if(QuestManager.active_quest != null)
			{
				QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_ABANDON, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
			}

			switch(QuestManager.active_quest.quest_status)
			{
			case Models.QuestStatus.QUEST_STATUS_NONE :
				
				floatingMenu.back();
				break;
			case Models.QuestStatus.QUEST_STATUS_PREPARED :

				Singleton<PopupController>.Instance.ShowSkipWarn();

				break;
			case Models.QuestStatus.QUEST_STATUS_INPROGRESS :

				Singleton<PopupController>.Instance.ShowSkipWarn();

				break;
			case Models.QuestStatus.QUEST_STATUS_READY :

				break;
			case Models.QuestStatus.QUEST_STATUS_COMPLETED :

				break;
			case Models.QuestStatus.QUEST_STATUS_CANCELLED :
				floatingMenu.back();
				break;
			case Models.QuestStatus.QUEST_STATUS_COOLDOWN :
				floatingMenu.back();
				break;
			}
		}

		/// <summary>
		/// Both gray button handlers are empty.
		/// </summary>
		public void main_yes_btn_gray_click()
		{

		}

		public void main_no_btn_gray_click()
		{
			
		}

        
    }
}
