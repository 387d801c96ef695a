/// <summary>
/// Bottom-screen panel for manual practice. OnOpen shows the panel and subscribes to
/// InfoScreenManager.inGameGuiUpdate, so each GUI update refreshes the shot result, the hit total
/// and the pin indication. OnClose hides the panel and unsubscribes. OnEnable, which Unity runs
/// when the object becomes active, builds the three PurClass pyramids under Root that
/// UpdatePractice draws into.
/// </summary>
public class BS_ManualPratice : UnityEngine.MonoBehaviour, IBottomScreen
{
	public UnityEngine.UI.Text Result;

	public UnityEngine.GameObject whitebox;

	public UnityEngine.UI.Text Total;

	private bool inited;

	public UnityEngine.GameObject SeltenorTry;

	[UnityEngine.HideInInspector]
	public PurClass FillPiramide;

	[UnityEngine.HideInInspector]
	public PurClass StrokePiramide;

	[UnityEngine.HideInInspector]
	public PurClass BackPiramide;

	public UnityEngine.GameObject Root;

	public void OnOpen()
	{
		base.gameObject.SetActive(true);
		InfoScreenManager.inGameGuiUpdate += HandleinGameGuiUpdate;
		UpdatePractice();
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
		InfoScreenManager.inGameGuiUpdate -= HandleinGameGuiUpdate;
	}

	private void HandleinGameGuiUpdate()
	{
		UpdatePractice();
	}

	public void UpdatePractice()
	{
		// A ballId of 0 counts as no shot to show: the whitebox cover goes up and the texts keep
		// their previous values.
		if (mdl_ShootCurrentData.CurrentData.ballId != 0)
		{
			whitebox.SetActive(false);
			Result.text = SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_" + mdl_ShootCurrentData.CurrentData.States);
			Total.text = OfflinePracticeInfo.positionsHit + " of " + OfflinePracticeInfo.positionsPlayed;
			for (int i = 0; i < 10; i++)
			{
				UnityEngine.Debug.Log(mdl_ShootCurrentData.CurrentData.Current[i]);
			}
			// Draws Current against Previos into the fill and stroke pyramids; BackPiramide is
			// created but not passed here.
			PurClass.updatePositionIndication(FillPiramide, StrokePiramide, mdl_ShootCurrentData.CurrentData.Current, mdl_ShootCurrentData.CurrentData.Previos);
		}
		else
		{
			whitebox.SetActive(true);
		}
	}

	public void OnEnable()
	{
		// The inited guard keeps the pyramids from being rebuilt on each re-enable, so each one is
		// built once for the component's lifetime.
		if (!inited)
		{
			BackPiramide = new PurClass("BackFill", Root);
			FillPiramide = new PurClass("Fill", Root);
			StrokePiramide = new PurClass("Stroke", Root);
			inited = true;
		}
	}
}
