using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Oil pattern window of the practice menu.
	/// </summary>
	public class PracticeOil : FloatinMenuWnd
	{
		public override void connectionStateChange()
		{
		}
		public override void Hide()
		{
		}
		public override void Init()
		{
		}
		public override void Refresh()
		{
		}
	}
}
