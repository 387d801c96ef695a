/// <summary>
/// Bottom screen after a shot in a split wave. While open it listens to HotSplitsInfo.updateWnd and
/// redraws through UpdateSeltenor. UpdateSeltenor shows the shot result and the rank title for the
/// current wave. It also draws the wave's progress bar and position count, and the hit and throw
/// counts for the current split. OnEnable builds the pyramids once, and they are then drawn with
/// the current and previous pin data.
/// </summary>
public class BS_SeltenorLastShot : UnityEngine.MonoBehaviour, IBottomScreen
{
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
		HotSplitsInfo.updateWnd += HandleupdateWnd;
		UpdateSeltenor();
	}

	private void HandleupdateWnd()
	{
		UpdateSeltenor();
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
		HotSplitsInfo.updateWnd -= HandleupdateWnd;
	}

	public void UpdateSeltenor()
	{
		Result.text = SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_" + mdl_ShootCurrentData.CurrentData.States);
		// Waves 1 to 4 map to rank text keys; any other wave leaves Rank as it was.
		switch (HotSplitsInfo.currentWave)
		{
		case 1:
			Rank.text = SpriteTextHelper.GetTextFromXMLByKey("BS_Rookie");
			break;
		case 2:
			Rank.text = SpriteTextHelper.GetTextFromXMLByKey("BS_RisingStar");
			break;
		case 3:
			Rank.text = SpriteTextHelper.GetTextFromXMLByKey("BS_Proffessional");
			break;
		case 4:
			Rank.text = SpriteTextHelper.GetTextFromXMLByKey("BS_SuperStar");
			break;
		}
		// Wavecolors is indexed by wave minus one, so currentWave must be at least 1; the stroke
		// copies the fill colour.
		fill.color = (UnityEngine.Color)IconLibrary._instance.Wavecolors[HotSplitsInfo.currentWave - 1];
		stroke.color = fill.color;
		int num = ClientSideManager.countDown(HotSplitsInfo.statCached.downSplitId, HotSplitsInfo.currentWave);
		int allSplits = ClientSideManager.getAllSplits(HotSplitsInfo.currentWave);
		// The bar fills by splits knocked down over all splits in the wave, e.g. 5 of 20 fills a
		// quarter, clamped to 0..1.
		updateTimeBar(fill.gameObject, num, allSplits);
		Positions.text = num + " of " + allSplits;
		// The split counts are shown only when splitID has entries. CurrentSplit picks the entry,
		// and its id indexes both down_count and throw_count.
		if (HotSplitsInfo.splitID != null && HotSplitsInfo.splitID.Count > 0)
		{
			Total.text = HotSplitsInfo.statCached.down_count[HotSplitsInfo.splitID[HotSplitsInfo.CurrentSplit].id] + " of " + HotSplitsInfo.statCached.throw_count[HotSplitsInfo.splitID[HotSplitsInfo.CurrentSplit].id];
		}
		else
		{
			Total.text = string.Empty;
		}
		PurClass.updatePositionIndication(FillPiramide, StrokePiramide, mdl_ShootCurrentData.CurrentData.Current, mdl_ShootCurrentData.CurrentData.Previos);
	}

	private void updateTimeBar(UnityEngine.GameObject indicator, float curVal, float maxVal)
	{
		UnityEngine.UI.Image component = indicator.GetComponent<UnityEngine.UI.Image>();
		if (curVal < 0f)
		{
			curVal = 0f;
		}
		if (curVal > maxVal)
		{
			curVal = maxVal;
		}
		component.fillAmount = curVal / maxVal;
	}

	public void OnEnable()
	{
		// inited keeps the three pyramids from being rebuilt when the object is re-enabled.
		if (!inited)
		{
			BackPiramide = new PurClass("BackFill", Root);
			FillPiramide = new PurClass("Fill", Root);
			StrokePiramide = new PurClass("Stroke", Root);
			inited = true;
		}
	}
}
