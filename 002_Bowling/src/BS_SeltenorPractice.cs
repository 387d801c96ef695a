/// <summary>
/// Practice screen for split positions, refreshed on InfoScreenManager.inGameGuiUpdate while open
/// and redrawn through UpdatePractice. Alongside the shot result and the hit total, it shows how
/// many practice positions have been played. It also fills the bar with that share and updates the
/// pin pyramids, which OnEnable creates once.
/// </summary>
public class BS_SeltenorPractice : UnityEngine.MonoBehaviour, IBottomScreen
{
	public UnityEngine.GameObject whitebox;

	public UnityEngine.UI.Image stroke;

	public UnityEngine.UI.Image fill;

	public UnityEngine.UI.Text Result;

	public UnityEngine.UI.Text Rank;

	public UnityEngine.UI.Text Positions;

	public UnityEngine.UI.Text Total;

	private bool inited;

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

	public void OnEnable()
	{
		if (!inited)
		{
			BackPiramide = new PurClass("BackFill", Root);
			FillPiramide = new PurClass("Fill", Root);
			StrokePiramide = new PurClass("Stroke", Root);
			inited = true;
		}
	}

	/// <summary>
	/// Clears OfflinePracticeInfo.NeedToShowPopup; nothing in this class reads that flag.
	/// </summary>
	public void SetNeed()
	{
		OfflinePracticeInfo.NeedToShowPopup = false;
	}

	public void UpdatePractice()
	{
		// ballId 0 means there is no shot to show: the whitebox cover goes up and the texts keep
		// their old values.
		if (mdl_ShootCurrentData.CurrentData.ballId != 0)
		{
			whitebox.SetActive(false);
			Result.text = SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_" + mdl_ShootCurrentData.CurrentData.States);
			Total.text = OfflinePracticeInfo.positionsHit + " of " + OfflinePracticeInfo.positionsPlayed;
			Positions.text = OfflinePracticeInfo.playedPostions.Count + " of " + OfflinePracticeInfo.positions.Count;
			// The fill is played positions over all positions, e.g. 3 of 8 gives 0.375. The value
			// is not clamped, and with zero positions the float division gives NaN instead of
			// throwing.
			fill.fillAmount = (float)OfflinePracticeInfo.playedPostions.Count / (float)OfflinePracticeInfo.positions.Count;
			PurClass.updatePositionIndication(FillPiramide, StrokePiramide, mdl_ShootCurrentData.CurrentData.Current, mdl_ShootCurrentData.CurrentData.Previos);
		}
		else
		{
			whitebox.SetActive(true);
		}
	}
}
