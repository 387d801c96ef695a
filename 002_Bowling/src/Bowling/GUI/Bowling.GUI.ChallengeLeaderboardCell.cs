/*
 * Scroll-view cell for one challenge leaderboard row, filled through separate setters for avatar
 * and level, name, rank index and score.
 */
namespace Bowling.GUI
{
	public class ChallengeLeaderboardCell : UISystem.UIScrollViewCell
	{
		[UnityEngine.SerializeField]
		private HTHPlayerPrefab _player;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Text _lblPlayerName;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Text _lblIndex;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Text _lblScore;

		public void SetupPlayer(int id, uint level)
		{
			_player.LoadAvatar(id);
			_player.lvl.text = level.ToString();
		}

		public void SetPlayerName(string name)
		{
			// Names longer than MAX_NAME_LENGTH are cut to that many characters; shorter names
			// pass through unchanged.
			_lblPlayerName.text = name.Substring(0, UnityEngine.Mathf.Min(name.Length, Client.Core.Constance.MAX_NAME_LENGTH));
		}

		public void SetIndex(int index)
		{
			_lblIndex.text = index.ToString();
		}

		public void SetScore(uint score)
		{
			_lblScore.text = score.ToString();
		}
	}
}
