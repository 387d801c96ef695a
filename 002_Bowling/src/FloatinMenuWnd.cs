/*
 * Provides shared open and close steps for floating menu windows. OnOpen shows the parent Canvas
 * and its raycaster, raises OnEnab, subscribes to server connect/disconnect and player
 * login/registration events, places the floating render camera, and finally calls the subclass's
 * Init. OnClose unregisters analytics, hides the canvas, raises OnDis, calls Hide and removes the
 * subscriptions. Every connection or login event ends in the subclass's connectionStateChange. The
 * manage helpers read one stored setting and show the matching state object of a portrait
 * toggleButton.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public abstract class FloatinMenuWnd : MonoBehaviour,ITopScreen {
	public UnityEvent OnEnab;
	public UnityEvent OnDis;

	/// <summary>
	/// When true and RoadChanger reports lane 0, OnOpen shifts the camera's x by
	/// InventaryData.secondShift; for example, a shift of 2 gives the local position (2, -3.6,
	/// 0.74).
	/// </summary>
	public bool addCameraSwitch = false;
	// portrait and landscape
	public Vector3 floatingMenuCameraSettingPos = new Vector3(0,-3.6f,0.74f);
	public Vector3 floatingMenuCameraSettingRotation = new Vector3(-87.79301f,0,-180);
	public GameObject wndPortrait;
	public GameObject wndLandscape;


	public string label;
	/// <summary>
	/// Must be assigned before OnOpen, which moves its floatingRenderCamera, and before the
	/// online-access helpers read onlineModesOn.
	/// </summary>
	[HideInInspector]
	public FloatingMenu floatingMenu;
	// для настройки закрытия
	public bool needClose = true;
	public bool needBack = true;
	public bool needAll = true;
	public bool showicon = true;
	public bool needSave = true;
	// для тогглбуттон**********************************************
	[Serializable]
	public class toggleButton{
		/// <summary>
		/// The state index equals the setting value passed to activateOne, so a setting that can
		/// reach 2 needs at least three entries.
		/// </summary>
		public GameObject[] states;
		public ScreenOrientation orientation;
	}

	public abstract void  Refresh();
	public abstract void Init();
	public abstract void Hide();


    /// <summary>
    /// If the parent has a Canvas, it also needs a GraphicRaycaster, whose enabled flag is set
    /// here; an inactive parent is activated. Init runs last, after the camera is placed.
    /// </summary>
    public void OnOpen()
    {
		if(transform.parent.GetComponent<Canvas>() != null){
			transform.parent.GetComponent<Canvas>().enabled = true;
			transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
			if (!transform.parent.gameObject.activeSelf) {
				transform.parent.gameObject.SetActive (true);
			}
		}
		OnEnab.Invoke ();
		// Handlers are added on every open and removed only in OnClose, so opens and closes must
		// alternate, or each event calls connectionStateChange more than once.
		Connector.serverConnected += manageConectionState;
		Connector.serverDisconnected += manageConectionState;
		Receiver.PlayerReceiver.plyLoginSuccessfully += manageConectionStateL;
		Receiver.PlayerReceiver.plyRegistrSuccessfully+=manageConectionStateL;
		if (addCameraSwitch && RoadChanger.getCurrentLaneGame () == 0) {
			floatingMenu.floatingRenderCamera.transform.localPosition = floatingMenuCameraSettingPos + new Vector3(InventaryData.secondShift, 0, 0);
		} else {
			floatingMenu.floatingRenderCamera.transform.localPosition = floatingMenuCameraSettingPos;
		}
		floatingMenu.floatingRenderCamera.transform.localRotation = Quaternion.Euler(floatingMenuCameraSettingRotation);
		
		switch (FloatingMenu.cOrientation)
		{
		case ScreenOrientation.LandscapeLeft:
			break;
		case ScreenOrientation.Portrait:
			break;
		}
        Init();
    }

	/// <summary>
	/// Adapts the (int, string) signature of the login and registration events; both arguments are
	/// ignored.
	/// </summary>
	void manageConectionStateL (int p_is, string pass)
	{
		manageConectionState ();
	}
    void manageConectionState()
    {
        connectionStateChange();
    }
    public abstract void connectionStateChange();
    public void OnClose()
    {
		ClientAnalitics.Instance.UnregisterForShopping (this.GetType ());
		if(transform.parent.GetComponent<Canvas>() != null){
			transform.parent.GetComponent<Canvas>().enabled = false;
			transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		}
		OnDis.Invoke ();
        Hide();
		if (wndLandscape)
		{
		}
		if (wndPortrait)
		{
		}
        Connector.serverConnected -= manageConectionState;
		Connector.serverDisconnected -= manageConectionState;
		Receiver.PlayerReceiver.plyLoginSuccessfully -= manageConectionStateL;
		Receiver.PlayerReceiver.plyRegistrSuccessfully-=manageConectionStateL;
    }
    /// <summary>
    /// Returns the first Portrait entry whatever the screen's actual orientation, or null when
    /// there is none. The helpers below read its states, so each array needs a Portrait entry.
    /// </summary>
    protected toggleButton getActualToggleButton(toggleButton[] btns)
    {
        foreach (toggleButton _toggle in btns)
        {
			if(_toggle.orientation == ScreenOrientation.Portrait)
            {
                return _toggle;
            }
        }
        return null;
    }
    /// <summary>
    /// Activates only the element at id and deactivates the rest; for example, id 1 over three
    /// objects gives off, on, off. An id outside the array, such as -1, turns them all off.
    /// </summary>
    protected void activateOne(GameObject[] g, int id)
    {
        for (int i =0; i < g.Length;i++)
        {
            if(i == id)
            {
                g[i].SetActive (true);
            }else
            {
                g[i].SetActive(false);
            }
        }
    }
    protected void manageSound(toggleButton[] sound) {
        toggleButton tgl = getActualToggleButton(sound);
        int actualSettingSound  = GameParams.GetSetting(SettingType.G_SOUNDS);
        activateOne(tgl.states, actualSettingSound);
    }
    protected void manageFoul(toggleButton[] foul)
    {
        toggleButton tgl = getActualToggleButton(foul);
        int actualSettingFoul = GameParams.GetSetting(SettingType.OFF_CROSSOVER);
        activateOne(tgl.states, actualSettingFoul);
    }
    protected void manageOil(toggleButton[] oil)
    {
        toggleButton tgl = getActualToggleButton(oil);
        int actualSettingFoul = GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN);
        activateOne(tgl.states, actualSettingFoul);
    }

	/// <summary>
	/// Shifts the index by ID; for example, a setting of 1 with an ID of 2 activates state 3.
	/// </summary>
	protected void manageOil(toggleButton[] oil, int ID)
	{
		toggleButton tgl = getActualToggleButton(oil);
		int actualSettingFoul = GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN);
		activateOne(tgl.states, actualSettingFoul+ID);
	}

    protected  void manageBumpers(toggleButton[] bumpers)
    {
        toggleButton tgl = getActualToggleButton(bumpers);
       int actualSettingBumper = GameParams.GetSetting(SettingType.LIFT_BUMPERS);
        activateOne(tgl.states, actualSettingBumper);
    }
    protected void manageCore(toggleButton[] core)
    {
        toggleButton tgl = getActualToggleButton(core);
        int actualSettingCore =GameParams.GetSetting(SettingType.CORE_STATE);
        activateOne(tgl.states, actualSettingCore);

    }
    protected void manageLane(toggleButton[] lane)
    {
        toggleButton tgl = getActualToggleButton(lane);
        int actualSettingLane = GameParams.GetSetting(SettingType.CHANGE_LANE);
        activateOne(tgl.states, actualSettingLane);
    }
    /// <summary>
    /// CHANGE_OIL is treated as 1-based. A value of 2 puts the second group in state 1 and the
    /// others in state 0, so each group needs two states; a value of 0 leaves all three in state 0.
    /// </summary>
    protected void manageOilSelection(toggleButton[] oil1, toggleButton[] oil2, toggleButton[] oil3)
    {
        toggleButton[] oilToggle = new toggleButton[3];
        oilToggle[0] = getActualToggleButton(oil1);
        oilToggle[1] = getActualToggleButton(oil2);
        oilToggle[2] = getActualToggleButton(oil3);
        int actualSettingOil = GameParams.GetSetting(SettingType.CHANGE_OIL);
        for (int g = 0; g < 3; g++)
        {
            if (g+1 == actualSettingOil)
            {
                activateOne(oilToggle[g].states, 1);
            } else
            {
                activateOne(oilToggle[g].states, 0);
            }
        }
    }

	protected void managePlayers(toggleButton[] players)
	{
		toggleButton tgl = getActualToggleButton(players);
		int actSetting = (int)GameParams.gameTypePl;
		
		activateOne(tgl.states, actSetting);
	}

	protected void manageOnlineOfflineAccess(toggleButton[] offlineOnline)
	{
		toggleButton tgl = getActualToggleButton(offlineOnline);
		if (Managers.PlayerManager.isPlayerAuthorized && floatingMenu.onlineModesOn) {
			activateOne (tgl.states, 1);
		} else {
			activateOne (tgl.states, 0);
		}
	}
	/// <summary>
	/// Shows state 1 when the player is authorized and online modes are on, otherwise state 0.
	/// </summary>
	protected void manageHotSplitsGame(toggleButton[] hotSplitsState)
	{
		toggleButton tgl = getActualToggleButton(hotSplitsState);

		int actSetting;
		if (Managers.PlayerManager.isPlayerAuthorized && floatingMenu.onlineModesOn) {
			if(ClientGetMoneyManager.pausedSplit)
			{
				actSetting =2;
			}else if(ClientGetMoneyManager.hasSplitGamesFree || ClientGetMoneyManager.hasSplitGamesPaid )
			{
				actSetting =1;
			}else
			{
				actSetting =0;
			}
			actSetting = 1;
		} else {
			actSetting =0;
		}
		activateOne(tgl.states, actSetting);
	}

	}
