using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Pro shop window for shoes.
	/// </summary>
	public class ProshopBootsManager : FloatinMenuWnd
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
