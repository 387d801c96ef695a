/// <summary>
/// Two-player final screen that only shows and hides itself on OnOpen and OnClose; Rematch and
/// ShowStatistic have empty bodies.
/// </summary>
public class BS_PlayNowTwoPlayerFinal : UnityEngine.MonoBehaviour, IBottomScreen
{
	public uGUIAvatarBlock[] Players;

	public UnityEngine.UI.Text Result;

	public UnityEngine.UI.Text Final;

	public void OnOpen()
	{
		base.gameObject.SetActive(true);
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
	}

	public void Rematch()
	{
	}

	public void ShowStatistic()
	{
	}
}
