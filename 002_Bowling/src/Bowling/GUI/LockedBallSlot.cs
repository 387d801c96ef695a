/*
 * Shows one lock overlay over a rackspot slot, together with its unlock price. ChangeState
 * switches between hidden (None), a locked look that ignores touches (Unavailable) and a clickable
 * buyable look (Available). SetUnlockPrice fills the price label and currency icon and sets
 * HasPrice, which the container checks before it picks Available.
 */
using System;
using Models;
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace Bowling.GUI
{
	public class LockedBallSlot : MonoBehaviour
	{
		public enum SlotState
		{
			None,
			Unavailable,
			Available
		}

		[SerializeField]
		private UIButton _button;

		[SerializeField]
		private GameObject _objLockedUnavailable;
		[SerializeField]
		private GameObject _objLockedAvailable;
		[SerializeField]
		private Text _lblUnlockValue;
		[SerializeField]
		private HTHRoomChip _unlockCurrency;

		[SerializeField]
		private Graphic _touchable;

		public bool HasPrice { get; private set; }
		public SlotState State { get; private set; }

		/// <summary>
		/// Handlers are added to and removed from the button's OnClick directly; the slot keeps no
		/// list of its own.
		/// </summary>
		public event Action OnSlotClick
		{
			add
			{
				_button.OnClick += value;
			}
			remove
			{
				_button.OnClick -= value;
			}
		}

		public void ResetSlot ()
		{
			// With HasPrice cleared, ChangeSlotCount cannot make this slot Available until a price
			// is set again.
			HasPrice = false;
			ChangeState (SlotState.None);
		}

		public void SetUnlockPrice (mdl_Shop_Item shopItem)
		{
			bool isGC = false;
			bool isGD = false;
			string value = string.Empty;
			// ParsePrice fills the currency flags and the display text from the shop item.
			UGUIHelper.ParsePrice (ref isGC, ref isGD, ref value, shopItem);

			_lblUnlockValue.text = value;

			// If both flags are set, SwitchToCoins runs last.
			_unlockCurrency.Clear ();
			if (isGC) {
				_unlockCurrency.SwitchToChips ();
			}

			if (isGD) {
				_unlockCurrency.SwitchToCoins ();
			}

			HasPrice = true;
		}

		public void ChangeState (SlotState newState)
		{
			State = newState;

			switch (State) {
			case SlotState.Unavailable:
				_objLockedUnavailable.SetActive (true);
				_objLockedAvailable.SetActive (false);
				_button.Interactable = false;
				// Unavailable keeps the graphic on but not a raycast target, so touches pass
				// through it.
				_touchable.enabled = true;
				_touchable.raycastTarget = false;
				break;
			case SlotState.Available:
				_objLockedUnavailable.SetActive (false);
				_objLockedAvailable.SetActive (true);
				_button.Interactable = true;
				_touchable.enabled = true;
				_touchable.raycastTarget = true;
				break;
			default:
				_objLockedUnavailable.SetActive (false);
				_objLockedAvailable.SetActive (false);
				_button.Interactable = false;
				// None disables the graphic and leaves raycastTarget as it was.
				_touchable.enabled = false;
				break;
			}
		}
	}
}
