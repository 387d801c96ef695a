using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Pro shop window for the balls of one brand.
	/// </summary>
	public class ProshopBallBrandManager : FloatinMenuWnd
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
