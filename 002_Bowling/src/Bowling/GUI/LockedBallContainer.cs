/*
 * Drives a fixed list of lock overlays for the rackspot slots. Each overlay gets its state from
 * the count of locked slots and its price from the shop item at the same index, and a click on any
 * overlay is passed on through OnSlotClicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Models;

namespace Bowling.GUI
{
	/// <summary>
	/// Расстановка замков под слоты.
	/// </summary>
	public class LockedBallContainer : MonoBehaviour
	{
		[SerializeField]
		private List<LockedBallSlot> _lockedSlots;

		/// <summary>
		/// Raised for a click on any overlay; callers use GetAvailableSlotIndex to find which slot
		/// it was.
		/// </summary>
		public System.Action OnSlotClicked;

		public void InitContainer ()
		{
			// Pair with ClearContainer, which removes these handlers.
			for (int i = 0, max = _lockedSlots.Count; i < max; i++) {
				_lockedSlots [i].OnSlotClick += HandleSlotClicked;
			}
		}

		public int GetAvailableSlotIndex ()
		{
			for (int i = 0, max = _lockedSlots.Count; i < max; i++) {
				if (_lockedSlots [i].State == LockedBallSlot.SlotState.Available) {
					return i;
				}
			}

			// Returns -1 when no slot is Available.
			return -1;
		}

		public void ChangeSlotCount (int count)
		{
			for (int i = 0, max = _lockedSlots.Count; i < max; i++) {
				LockedBallSlot.SlotState newSlotState = LockedBallSlot.SlotState.None;
				// With count 4, indices 0 to 2 become Unavailable, index 3 becomes Available if it
				// has a price, and the rest become None, with no lock shown.
				if (i + 1 < count) {
					newSlotState = LockedBallSlot.SlotState.Unavailable;
				}

				if (i + 1 == count) {
					if (_lockedSlots [i].HasPrice) {
						newSlotState = LockedBallSlot.SlotState.Available;
					} else {
						newSlotState = LockedBallSlot.SlotState.Unavailable;
					}
				}

				_lockedSlots [i].ChangeState (newSlotState);
			}
		}

		public void ClearContainer ()
		{
			for (int i = 0, max = _lockedSlots.Count; i < max; i++) {
				_lockedSlots [i].ResetSlot ();
				_lockedSlots [i].OnSlotClick -= HandleSlotClicked;
			}
		}

		public void SetUnlockPrice (List<mdl_Shop_Item_RackSpot> shopItems)
		{
			for (int i = 0, max = _lockedSlots.Count; i < max; i++) {
				// Slots past the end of the shop list get no price, so ChangeSlotCount can only
				// mark them Unavailable.
				if (shopItems.Count > i) {
					_lockedSlots [i].SetUnlockPrice (shopItems [i]);
				}
			}
		}

		private void HandleSlotClicked ()
		{
			if (OnSlotClicked != null) {
				OnSlotClicked ();
			}
		}
	}
}
