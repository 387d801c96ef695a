using Models;
using System;
using UnityEngine;
namespace Bowling.GUI
{
	/// <summary>
	/// One shoe row in a shop list; its buttons raise static events, so the current window learns
	/// which item was tapped.
	/// </summary>
	public class ProshopBootPrefab : MonoBehaviour
	{
		public UnityEngine.UI.Text nameLabel;
		public UnityEngine.UI.Text discription;
		public UnityEngine.UI.Text power;
		public UnityEngine.UI.Text unnoun;
		public UnityEngine.UI.Text price;
		public GameObject buyButton;
		public GameObject lockButton;
        public UnityEngine.UI.Text lockButtonText;
		public UnityEngine.UI.Image chips;
		public UnityEngine.UI.Image coins;
		public LoadDLCIconuGUI icon;
		[HideInInspector]
		public int id;
		public object itemObject;
		/// <summary>
		/// Static, so each window that subscribes in Init must unsubscribe in Hide.
		/// </summary>
		public static event Action<int, object> Click;
		public static event Action<int, object> LockClick;
		/// <summary>
		/// Wired to the buy button; does nothing while no window is listening.
		/// </summary>
		public void click()
		{
			if (ProshopBootPrefab.Click != null)
			{
				ProshopBootPrefab.Click(this.id, this.itemObject);
			}
		}
		/// <summary>
		/// Wired to the lock button shown when the player's level is below the item's minLevel.
		/// </summary>
		public void lockClick()
		{
			if (ProshopBootPrefab.LockClick != null)
			{
				ProshopBootPrefab.LockClick(this.id, this.itemObject);
			}
		}
	}
}
