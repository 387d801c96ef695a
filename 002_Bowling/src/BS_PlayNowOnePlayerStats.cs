/// <summary>
/// Fills one multi-line Text with the first player's session totals when the screen opens. It
/// gathers GameStatistics for every game in infoManager.session_pl1 and leaves out games with
/// wallRisen set. It then writes the game count, score, average and per-category sums as one value
/// per line.
/// </summary>
public class BS_PlayNowOnePlayerStats : UnityEngine.MonoBehaviour, IBottomScreen
{
	public InfoScreenManager infoManager;

	public UnityEngine.UI.Text Colon;

	public void FillPlayNowStatits(UnityEngine.UI.Text colon)
	{
		System.Collections.Generic.List<Game> sessionGames = infoManager.session_pl1.getSessionGames();
		System.Collections.Generic.List<GameStatistics> list2 = new System.Collections.Generic.List<GameStatistics>();
		foreach (Game item in sessionGames)
		{
			ReplayerStatisticManager.addGameStats(item, list2);
		}
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		int num9 = 0;
		for (int i = 0; i < list2.Count; i++)
		{
			GameStatistics gameStatistics = list2[i];
			// A game with wallRisen is left out of every total, including the game count num9.
			if (!gameStatistics.wallRisen)
			{
				num9++;
				num += gameStatistics.gameScore;
				num3 += gameStatistics.splits;
				num4 += gameStatistics.splitConversion;
				num5 += gameStatistics.openFrames;
				num6 += gameStatistics.spares;
				num7 += gameStatistics.strikes;
				num8 += gameStatistics.fouls;
			}
		}
		// Integer division truncates, e.g. 451 over 3 games gives 150. With no counted games the
		// average stays 0, which also avoids dividing by zero.
		if (num > 0 && num9 > 0)
		{
			num2 = num / num9;
		}
		else
		{
			num2 = 0;
		}
		// The line order is fixed: games, total score, average, splits, split conversions, open
		// frames, spares, strikes, fouls. The labels beside this Text must match that order.
		colon.text = num9.ToString() + System.Environment.NewLine + num.ToString() + System.Environment.NewLine + num2.ToString() + System.Environment.NewLine + num3.ToString() + System.Environment.NewLine + num4.ToString() + System.Environment.NewLine + num5.ToString() + System.Environment.NewLine + num6.ToString() + System.Environment.NewLine + num7.ToString() + System.Environment.NewLine + num8.ToString();
	}

	public void OnOpen()
	{
		base.gameObject.SetActive(true);
		FillPlayNowStatits(Colon);
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
	}

	public void Back()
	{
	}
}
