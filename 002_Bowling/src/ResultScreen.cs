/// <summary>
/// Result panel that shows one of two yes buttons when it opens: index 0 for Compite, index 1 for
/// any other result. YesButton needs at least two entries.
/// </summary>
public class ResultScreen : UnityEngine.MonoBehaviour, IBottomScreen
{
	public enum ResultType
	{
		SeltenorPractice = 0,
		Compite = 1
	}

	public FloatingMenu manager;

	public ResultType result;

	public UnityEngine.UI.Button[] YesButton;

	public void OnOpen()
	{
		base.gameObject.SetActive(true);
		if (result == ResultType.Compite)
		{
			YesButton[0].gameObject.SetActive(true);
			YesButton[1].gameObject.SetActive(false);
		}
		else
		{
			YesButton[1].gameObject.SetActive(true);
			YesButton[0].gameObject.SetActive(false);
		}
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
	}
}
