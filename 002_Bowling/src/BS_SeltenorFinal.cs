/// <summary>
/// Split-game summary screen. OnOpen subscribes to HotSplitsInfo.updateWnd and ItemBuyHelper's
/// boughtProduct, so either event redraws the screen through FilledSeltenorFinal, and OnClose
/// removes both handlers. FilledSeltenorFinal first sets the play/buy button through
/// manageButtonBuy. It then writes knock-down counts per difficulty, completed splits per wave,
/// session prize money and the chip balance. Finally it fills one crown image per wave with the
/// share of that wave's splits knocked down.
/// </summary>
public class BS_SeltenorFinal : UnityEngine.MonoBehaviour, IBottomScreen
{
	public object getmoney;

	public UnityEngine.UI.Text LeftColon;

	public UnityEngine.UI.Text Session;

	public UnityEngine.UI.Text AllTime;

	public UnityEngine.UI.Text RigthColon;

	public UnityEngine.GameObject buttonBuy;

	public UnityEngine.GameObject buylabel;

	public UnityEngine.GameObject playlabel;

	public UnityEngine.GameObject buttonSomeShit;

	public UnityEngine.UI.Image[] FilledCrowns;

	public bool ButtonClick;

	public void OnOpen()
	{
		base.gameObject.SetActive(true);
		HotSplitsInfo.updateWnd += HandleupdateWnd;
		ItemBuyHelper._instance.boughtProduct += HandleboughtProduct;
		FilledSeltenorFinal();
	}

	private void HandleboughtProduct(int obj)
	{
		FilledSeltenorFinal();
	}

	private void HandleupdateWnd()
	{
		FilledSeltenorFinal();
	}

	public void OnClose()
	{
		HotSplitsInfo.updateWnd -= HandleupdateWnd;
		// ItemBuyHelper._instance can be null at close, and the unsubscribe is skipped in that
		// case. The static updateWnd event needs no such check.
		if (ItemBuyHelper._instance != null)
		{
			ItemBuyHelper._instance.boughtProduct -= HandleboughtProduct;
		}
		base.gameObject.SetActive(false);
	}

	public void FilledSeltenorFinal()
	{
		ButtonClick = false;
		manageButtonBuy();
		int num = 0;
		int num2 = 0;
		LeftColon.text = string.Empty;
		RigthColon.text = string.Empty;
		// Four slots, one per difficulty; difficulty d adds into index d-1, so each difficulty
		// must be 1 to 4.
		int[] array = new int[4];
		for (int i = 0; i < ClientSideManager.dailyCash.Length; i++)
		{
			// Null entries in dailyCash are skipped. down_count is read at the same position i, so
			// the two arrays must line up by index.
			if (ClientSideManager.dailyCash[i] == null)
				continue;
			array[ClientSideManager.dailyCash[i].difficulty - 1] += HotSplitsInfo.statCached.down_count[i];
			num += HotSplitsInfo.statCached.down_count[i] * Managers.ConfigManager.SMG_SPLIT_PRIZE_MONEY1[ClientSideManager.dailyCash[i].difficulty - 1];
		}
		AllTime.text = Managers.PlayerManager.getChips().ToString();
		RigthColon.text = array[0].ToString() + System.Environment.NewLine + array[1].ToString() + System.Environment.NewLine + array[2].ToString() + System.Environment.NewLine + array[3].ToString();
		// Covers waves 1 to 4. For each wave it counts the splits whose state is set, adds that
		// wave's prize to num2 for each of them, and appends the count to LeftColon.
		for (int j = 0; j < 4; j++)
		{
			int num3 = ClientSideManager.countDown(HotSplitsInfo.statCached.downSplitId, j + 1);
			int num4 = 0;
			foreach (SplitWithState item in HotSplitsInfo.splitInfo.findAllWaveSplits(j + 1))
			{
				if (item.state)
				{
					num4++;
					num2 += Managers.ConfigManager.SMG_SPLIT_PRIZE_MONEY1[j];
				}
			}
			// The fourth wave gets no trailing newline, so LeftColon ends on the last count.
			if (j == 3)
			{
				LeftColon.text += num4.ToString();
			}
			else
			{
				UnityEngine.UI.Text leftColon = LeftColon;
				leftColon.text = leftColon.text + num4.ToString() + System.Environment.NewLine;
			}
			int allSplits = ClientSideManager.getAllSplits(j + 1);
			// A crown fills by splits knocked down over all splits of the wave, e.g. 3 of 12 gives
			// 0.25; updateTimeBar clamps the value.
			float curVal = (float)num3 / (float)allSplits;
			updateTimeBar(FilledCrowns[j].gameObject, curVal, 1f);
		}
		Session.text = num2.ToString();
	}

	private void updateTimeBar(UnityEngine.GameObject indicator, float curVal, float maxVal)
	{
		UnityEngine.UI.Image component = indicator.GetComponent<UnityEngine.UI.Image>();
		// Clamps curVal into 0..maxVal before dividing, so with a positive maxVal the fill stays
		// between 0 and 1.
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

	public void manageButtonBuy()
	{
		// buttonBuy visibility depends on authorization alone; the labels and button text below
		// are set either way.
		if (Managers.PlayerManager.isPlayerAuthorized)
		{
			buttonBuy.SetActive(true);
		}
		else
		{
			buttonBuy.SetActive(false);
		}
		GameModes gameMode = GameParams.getGameMode();
		// The checks run in order: hot-splits mode or a paused split shows resume, then free games
		// show play free, then paid games show play. The buy price appears only when none of these
		// applies.
		if (gameMode == GameModes.HOTSPLITS)
		{
			buylabel.SetActive(false);
			playlabel.SetActive(true);
			buttonSomeShit.GetComponent<UnityEngine.UI.Text>().text = SpriteTextHelper.GetTextFromXMLByKey("floating_menu_sp_resume");
		}
		else if (ClientGetMoneyManager.pausedSplit)
		{
			buylabel.SetActive(false);
			playlabel.SetActive(true);
			buttonSomeShit.GetComponent<UnityEngine.UI.Text>().text = SpriteTextHelper.GetTextFromXMLByKey("floating_menu_sp_resume");
		}
		else if (ClientGetMoneyManager.hasSplitGamesFree)
		{
			buylabel.SetActive(false);
			playlabel.SetActive(true);
			buttonSomeShit.GetComponent<UnityEngine.UI.Text>().text = SpriteTextHelper.GetTextFromXMLByKey("floating_menu_sp_play_free");
		}
		else if (ClientGetMoneyManager.hasSplitGamesPaid)
		{
			buylabel.SetActive(false);
			playlabel.SetActive(true);
			buttonSomeShit.GetComponent<UnityEngine.UI.Text>().text = SpriteTextHelper.GetTextFromXMLByKey("floating_menu_sp_play");
		}
		else
		{
			// The price comes from the first SIT_SMP shop item's cost_count_g, so that list must
			// hold at least one item.
			Models.mdl_Shop_Item mdl_Shop_Item = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SMP, true)[0];
			buylabel.SetActive(true);
			playlabel.SetActive(false);
			buttonSomeShit.GetComponent<UnityEngine.UI.Text>().text = SpriteTextHelper.GetTextFromXMLByKey("floating_menu_sp_buy") + " " + mdl_Shop_Item.cost_count_g + " coin";
		}
	}
}
