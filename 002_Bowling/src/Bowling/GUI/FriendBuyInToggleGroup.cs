using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
	/// <summary>
	/// Shows the stakes as toggles; _buyIns must have at least as many entries as _buyInToggles and
	/// index them in the same order.
	/// </summary>
	public class FriendBuyInToggleGroup : MonoBehaviour
	{
		[SerializeField]
		private Toggle[] _buyInToggles;
		[SerializeField]
		private int[] _buyIns;
		[SerializeField]
		private int _initialIndex;

		/// <summary>
		/// Updated by toggle events and on enable, so before the first enable GetSelectedBuyIn returns
		/// stake 1, not _initialIndex.
		/// </summary>
		private int _selectedIndex = 1;

		private void OnEnable()
		{
			for (int i = 0, count = _buyInToggles.Length; i < count; i++)
			{
				_buyInToggles[i].onValueChanged.AddListener(HandleToggleChanged);
				var toggleText = _buyInToggles[i].GetComponentInChildren<Text>();
				if (toggleText != null)
				{
					toggleText.text = _buyIns[i].ToString();
				}
			}

			// Set after the listeners are added; the handler is also called directly because an
			// already-on toggle fires no change event, so scale and selection are always updated.
			_buyInToggles[_initialIndex].isOn = true;
			HandleToggleChanged(true);
		}

		private void OnDisable()
		{
			for (int i = 0, count = _buyInToggles.Length; i < count; i++)
			{
				_buyInToggles[i].onValueChanged.RemoveListener(HandleToggleChanged);
			}
		}

		public int GetSelectedBuyIn()
		{
			return _buyIns[_selectedIndex];
		}

		/// <summary>
		/// Rescans all toggles instead of using value, so the last toggle found on wins the
		/// selection; unselected ones shrink to 80%.
		/// </summary>
		private void HandleToggleChanged(bool value)
		{
			for (int i = 0, count = _buyInToggles.Length; i < count; i++)
			{
				if (_buyInToggles[i].isOn)
				{
					_buyInToggles[i].transform.localScale = Vector3.one;
					_selectedIndex = i;
				}
				else
				{
					_buyInToggles[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
			}
		}
	}
}
