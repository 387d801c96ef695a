/*
 * Counts clicks on this object since it was last enabled. The fifth click opens a popup showing
 * the player's user ID and starts the count again.
 */
using UnityEngine;
using System;
namespace Bowling.GUI
{
	public class HintShowID : MonoBehaviour
	{
		int clickCount;
		const int needCount = 4;

		void OnEnable()
		{
			clickCount = 0;
		}


		public void Click()
		{
			clickCount++;
			if (clickCount > needCount)
			{
				Singleton<PopupController>.Instance.CreateTech("Your User ID is " + Environment.NewLine + "<b>" + Managers.PlayerManager.PlayerIdentifier() + "</b>");
				clickCount = 0;
			}
		}
	}
}
