using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Head-to-head window shown while the player waits in the queue for an opponent.
	/// </summary>
	public class HTHPreGame : FloatinMenuWnd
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
