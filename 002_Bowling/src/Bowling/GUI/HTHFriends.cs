using UnityEngine;

namespace Bowling.GUI
{
	/// <summary>
	/// Profile window of one player, from a match, a friend row or the post-game screen.
	/// </summary>
	public class HTHFriends : FloatinMenuWnd
	{
		/// <summary>
		/// Id of the player to show; the caller sets it before the window is shown.
		/// </summary>
		public static int pID;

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
