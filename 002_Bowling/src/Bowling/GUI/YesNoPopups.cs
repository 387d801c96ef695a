/*
 * Two-button popup types whose buttons PopupController wires for quest skipping and redemption.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class SkipWarnPopup : IPopup
	{
		public Button btnYes;
		public Button btnNo;
	}

	public class TaskCompletePopup : IPopup
	{
		public Button btnYes;
		public Button btnNo;
	}
}
