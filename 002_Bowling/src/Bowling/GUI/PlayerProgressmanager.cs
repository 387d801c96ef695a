/*
 * Keeps the player header (name, level, experience bar, avatar, subscription star and stat-point
 * alert) in step with player data. Start subscribes to many static events from PlayerReceiver,
 * NetworkAvatarManager, ItemManager and ItemBuyHelper. All but the two avatar handlers simply call
 * UpdateData, which reads everything fresh from PlayerManager, and OnDestroy removes the same
 * handlers. Avatar textures arrive later: UpdateData requests one, and avaLoadComplit applies it
 * only when it is for the stored player id.
 */
using Managers;
using Receiver;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI {
public class PlayerProgressmanager : MonoBehaviour
{
    public Image progressbar;
    public Text progress, username;
	public RawImage UserPic;
	public Texture defaultTex;
	/// <summary>
	/// Id for which UpdateData last requested an avatar; avaLoadComplit ignores textures for any
	/// other id.
	/// </summary>
	private int thisPlayerId;

	public UserPicStarManager picStar;

	public GameObject Alert;
	public GameObject shining;

	
   	public int count = -1;

	/// <summary>
	/// Shared handler for the gender, location and name change events; all three just refresh.
	/// </summary>
	private void PlayerReceiver_GenderCheng()
	{
		UpdateData();
	}

    public void Start () {

		Receiver.PlayerReceiver.updateLevel += PlayerReceiver_UpdateLevel;
		Receiver.PlayerReceiver.updateExperience += PlayerReceiver_UpdateExperience;
		Receiver.PlayerReceiver.plyLoginSuccessfully += PlayerReceiver_LoginSuccessfully;
		Receiver.PlayerReceiver.plyRegistrSuccessfully += PlayerReceiver_LoginSuccessfully;
		Managers.NetworkAvatarManager.avaLoadComplit += avaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg += avaLoadErrorMsg;
		Receiver.PlayerReceiver.genderCheng +=PlayerReceiver_GenderCheng;
		Receiver.PlayerReceiver.locationCheng += PlayerReceiver_GenderCheng;
		Receiver.PlayerReceiver.nameCheng += PlayerReceiver_GenderCheng;
		NetworkAvatarManager.avaUpLoadSuccessMsg += HandleAction;
		PlayerReceiver.plyStatChanged += PlayerReceiver_plyStatChanged;
		// Hooked only if the ItemBuyHelper singleton exists at this moment; OnDestroy repeats the
		// null check before unhooking.
		if (ItemBuyHelper._instance != null)
		{
			ItemBuyHelper._instance.boughtProduct += ItemBuyHelper__instance_boughtProduct;
		}

		// Shows the fallback picture until avaLoadComplit delivers a texture for this player.
		UserPic.texture = defaultTex;

		ItemManager.itemWorkMsg += ItemManager_itemWorkMsg;

		Receiver.PlayerReceiver.goldDayCardReceived += PlayerReceiver_GoldDayCardReceived;

		// Hands UpdateData to BetterInvoke with a 2-second delay so the data is read again after
		// startup. Unity runs OnEnable before Start on first activation, so that first
		// BetterCancelInvoke does not affect this call.
		this.BetterInvoke(UpdateData, 2f);
	}

	private void ItemManager_itemWorkMsg(TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_is)
	{
		UpdateData();
	}

	

	void PlayerReceiver_plyStatChanged()
	{
		UpdateData();
	}

	

	/// <summary>
	/// Unhooks every handler Start added; the events are static, so a handler left attached would
	/// keep calling into a destroyed component.
	/// </summary>
	public void OnDestroy()
	{
		ItemManager.itemWorkMsg -= ItemManager_itemWorkMsg;
		NetworkAvatarManager.avaUpLoadSuccessMsg -= HandleAction;
		Receiver.PlayerReceiver.updateLevel -= PlayerReceiver_UpdateLevel;
		Receiver.PlayerReceiver.updateExperience -= PlayerReceiver_UpdateExperience;
		Receiver.PlayerReceiver.plyLoginSuccessfully -= PlayerReceiver_LoginSuccessfully;
		Receiver.PlayerReceiver.plyRegistrSuccessfully -= PlayerReceiver_LoginSuccessfully;
		Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
		Receiver.PlayerReceiver.genderCheng -= PlayerReceiver_GenderCheng;
		Receiver.PlayerReceiver.locationCheng -= PlayerReceiver_GenderCheng;
		Receiver.PlayerReceiver.nameCheng -= PlayerReceiver_GenderCheng;
		if (ItemBuyHelper._instance != null)
			ItemBuyHelper._instance.boughtProduct -= ItemBuyHelper__instance_boughtProduct;
		PlayerReceiver.goldDayCardReceived -= PlayerReceiver_GoldDayCardReceived;
		PlayerReceiver.plyStatChanged -= PlayerReceiver_plyStatChanged;
	}


	

    /// <summary>
    /// Refreshes at once each time the object is shown, dropping any pending delayed refresh first.
    /// </summary>
    public void OnEnable()
    {
	    this.BetterCancelInvoke(UpdateData);
        UpdateData();
    }

	void PlayerReceiver_GoldDayCardReceived()
	{
		UpdateData();
	}

    void ItemBuyHelper__instance_boughtProduct(int obj)
    {
        UpdateData();
    }

    void PlayerReceiver_UpdateLevel()
    {
        UpdateData();
    }

    /// <summary>
    /// Falls back to the default picture on a load error, but only for the current PlayerManager
    /// id, not for thisPlayerId.
    /// </summary>
    private void avaLoadErrorMsg(Avatar_Error err, int id)
    {
        if (id == PlayerManager.PlayerIdentifier())
        {
            UserPic.texture = defaultTex;
        }
    }
    

    private void HandleAction(int obj)
    {
        UpdateData();
    }

    void PlayerReceiver_UpdateExperience(int obj)
    {
        UpdateData();
    }

    void PlayerReceiver_LoginSuccessfully(int arg1, string arg2)
    {
        UpdateData();
    }


	
	

	private void avaLoadComplit(Texture2D tex, int id)
	{
        if (id == thisPlayerId)
            UserPic.texture = tex;
	}

    /// <summary>
    /// Does nothing when the player isn't authorized, leaving earlier values on screen.
    /// </summary>
    private void UpdateData()
    {
        if (Managers.PlayerManager.isPlayerAuthorized)
        {
			thisPlayerId = PlayerManager.PlayerIdentifier();
			Connector.ava_worker.GetAvatarFromId(PlayerManager.PlayerIdentifier());
			username.text = GameParams.trimStringTo(10, PlayerManager.getAlias());
			progress.text = PlayerManager.GetPlayerLevel().ToString();
			// Fraction of the way through the current level: with exp 150, level start 100 and
			// next level 200, this gives (150-100)/(200-100) = 0.5.
			progressbar.fillAmount = ((float)(PlayerManager.getCurExp() - PlayerManager.getCurLevelExp())/(float)(PlayerManager.getNextLevelExp() - PlayerManager.getCurLevelExp()));

			Models.mdl_Services s = null;

			// Reset to 0 first so a lapsed subscription clears the star; the checks below may
			// raise it.
			picStar.SetColor(0);

			// The adaptive corridor stays on only while the level is below
			// DragManager.ADAPTIVE_CORRIDOR_DISABLED_LEVEL.
			DragManager.UseAdaptiveCorridor = PlayerManager.GetPlayerLevel() < DragManager.ADAPTIVE_CORRIDOR_DISABLED_LEVEL;

			if (ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription, out s))
			{
				Models.mdl_Item_Service serv = null;
				if (s.service != null)
				{
					if (s.service.TryGetValue(ServiceType.CombinedGold, out serv))
					{
						picStar.SetColor(2);
					}

					// Checked after gold, so a player holding both services ends with color 1.
					if (s.service.TryGetValue(ServiceType.CombinedSilver, out serv))
					{
						picStar.SetColor(1);
					}
				}
			}
			// The alert blinks when strength, speed or smartness is under 10 and unspent stat
			// points remain; otherwise it is hidden and the blinking stops.
			if (PlayerManager.getCurrentStrength () < 10 || PlayerManager.getCurrentSpeed () < 10 || PlayerManager.getCurrentSmartness () < 10) {
				if (PlayerManager.getStatPoints () > 0) {
					// Cancels any earlier repeat first; otherwise each UpdateData call would stack
					// another 0.3-second ShowHide repeat.
					CancelInvoke ("ShowHide");
					Alert.SetActive (true);
					InvokeRepeating ("ShowHide", 0.0f, 0.3f);
					return;
				}
			}
			Alert.SetActive (false);
			CancelInvoke ("ShowHide");
		}
	}

	/// <summary>
	/// Flips the shining object on or off; InvokeRepeating runs it every 0.3 s while the alert is
	/// up.
	/// </summary>
	public void ShowHide()
	{
		if (shining.activeSelf) {
			shining.SetActive (false);
		} else {
			shining.SetActive (true);
		}
	}
}
}
