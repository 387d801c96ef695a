/*
 * Drives the per-player turn timer images and the avatar and badge panel for a match, both indexed
 * by BowlingGameManager.MachDate with index 0 as player1. UpdateIndication fills and colours only
 * the timer of the player whose id equals NowPlayerTurn. Set empties and hides both timers and
 * reloads avatars and card badges.
 */
using Bowling.GUI;
using Managers.Bowling;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class TimerManager : MonoBehaviour
	{
		/// <summary>
		/// Timer colour while the elapsed share is at most 0.75; timerred is used above it.
		/// </summary>
		public Color timergreen;

		public Color timerred;

		public TimePlayer player1;

		public TimePlayer player2;

		public void UpdateIndication(float curVal, float maxVal)
		{
			// With both values zero, both timers are emptied and hidden.
			if (curVal != 0f || maxVal != 0f)
			{
				if (curVal < 0f)
				{
					curVal = 0f;
				}
				if (curVal > maxVal)
				{
					curVal = maxVal;
				}
				// After clamping curVal into 0..maxVal, e.g. 9 of 12 gives exactly 0.75 and stays
				// green, while 10 of 12 turns both red.
				if (curVal / maxVal > 0.75f)
				{
					this.player2.turn.color = this.timerred;
					this.player1.turn.color = this.timerred;
				}
				else
				{
					this.player2.turn.color = this.timergreen;
					this.player1.turn.color = this.timergreen;
				}
				if (BowlingGameManager.MachDate.ply_id[0] == BowlingGameManager.NowPlayerTurn)
				{
					this.player1.turn.fillAmount = curVal / maxVal;
					this.player1.turn.gameObject.SetActive(true);
					this.player2.turn.fillAmount = 0f;
					this.player2.turn.gameObject.SetActive(false);
				}
				else
				{
					this.player2.turn.fillAmount = curVal / maxVal;
					this.player1.turn.fillAmount = 0f;
					this.player1.turn.gameObject.SetActive(false);
					this.player2.turn.gameObject.SetActive(true);
				}
			}
			else
			{
				this.player1.turn.fillAmount = 0f;
				this.player2.turn.fillAmount = 0f;
				this.player1.turn.gameObject.SetActive(false);
				this.player2.turn.gameObject.SetActive(false);
			}
		}

        /// <summary>
        /// Called at turn start and at game end; both timers stay hidden until the next
        /// UpdateIndication shows one.
        /// </summary>
        public void Set()
        {
           
			player1.turn.fillAmount = 0;
			player1.turn.transform.gameObject.SetActive(false);

			player2.turn.fillAmount = 0;
			player2.turn.transform.gameObject.SetActive(false);

			player1.image.loadAvatar(BowlingGameManager.MachDate.ply_id[0]);
			player2.image.loadAvatar(BowlingGameManager.MachDate.ply_id[1]);

			// Exactly one of silver, gold and regular is shown per player; a card value outside
			// these three cases leaves the badges as they were.
			switch (BowlingGameManager.MachDate.player_card[1])
			{
				case ServiceType.None:


					player2.silver.SetActive(false);
					player2.gold.SetActive(false);
					player2.regular.SetActive(true);

					break;
				case ServiceType.CombinedSilver:
					player2.silver.SetActive(true);
					player2.gold.SetActive(false);
					player2.regular.SetActive(false);

					break;
				case ServiceType.CombinedGold:

					player2.silver.SetActive(false);
					player2.gold.SetActive(true);
					player2.regular.SetActive(false);


					break;
			}

			switch (BowlingGameManager.MachDate.player_card[0])
			{
				case ServiceType.None:

					player1.silver.SetActive(false);
					player1.gold.SetActive(false);
					player1.regular.SetActive(true);

					break;
				case ServiceType.CombinedSilver:

					player1.silver.SetActive(true);
					player1.gold.SetActive(false);
					player1.regular.SetActive(false);

					break;
				case ServiceType.CombinedGold:

					player1.silver.SetActive(false);
					player1.gold.SetActive(true);
					player1.regular.SetActive(false);

					break;
			}
		}

		/// <summary>
		/// Inspector-set references for one player's avatar, three badge objects and turn timer
		/// image.
		/// </summary>
		[Serializable]
		public class TimePlayer
		{
			public LoadDLCIconuGUI image;

			public GameObject gold;

			public GameObject silver;

			public GameObject regular;

			public Image turn;
		}

	}
}
