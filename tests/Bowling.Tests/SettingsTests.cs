/*
 * Tests the settings window through its switch handlers, its promo-code flow and its log-out.
 * Window builds a SettingsManager by hand inside the signed-in scene and ties it to the scene's
 * FloatingMenu. The first test writes settings with VibrationLogic, LeftRightLogic and SoundsLogic
 * and reads them back from PlayerPrefs per mode. The second feeds promo answers and checks the
 * texts and panels. The third checks that LogOut clears the cached profile and settings, resets
 * the mode, and disconnects.
 */
using System.Linq;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SignedInGameTest
{
    /// <summary>
    /// The object stays inactive while the component is added and its slider and texts are set.
    /// Unity then defers the component's Awake and OnEnable until SetActive(true), when the fields
    /// are already filled.
    /// </summary>
    static SettingsSlider Switch(GameObject parent)
    {
        var go = new GameObject("switch");
        go.SetActive(false);
        go.transform.SetParent(parent.transform);
        var s = go.AddComponent<SettingsSlider>();
        s.slider = Make<Slider>(go); s.onf = Make<Text>(go); s.off = Make<Text>(go);
        go.SetActive(true);
        return s;
    }

    /// <summary>The settings window of the menu, with the parts its prefab holds.</summary>
    static SettingsManager Window()
    {
        var menu = Object.FindObjectOfType<FloatingMenu>();
        menu.dataObject = Object.FindObjectOfType<RunPsycsTest>();
        var w = Make<SettingsManager>();
        w.floatingMenu = menu;
        w.versionText = Make<Text>(w.gameObject);
        w.sound = Switch(w.gameObject); w.vibration = Switch(w.gameObject); w.LeftRight = Switch(w.gameObject);
        w.everybody = Make<Toggle>(w.gameObject); w.allowfriends = Make<Toggle>(w.gameObject); w.notification = Make<Toggle>(w.gameObject);
        w.restore = MakeButton(w.gameObject); w.facebook = MakeButton(w.gameObject); w.logout = MakeButton(w.gameObject);
        w.Result = new GameObject(); w.resultText = Make<Text>(w.gameObject);
        w.PromoStart = new GameObject(); w.promo = Make<InputField>(w.gameObject); w.PromoBorder = Make<Image>(w.gameObject);
        return w;
    }

    /// <summary>
    /// Reads the per-mode key: COMPETE with VIBRATION reads "COMPETE_VIBRATION". A missing key
    /// gives -1, so a setting that was never written is not mistaken for a stored 0.
    /// </summary>
    static int Stored(GameModes mode, SettingType s) => PlayerPrefs.GetInt(mode + "_" + s, -1);

    [Fact]
    public void SettingSwitchesStoreGlobalSettingsForEveryModeAndTheOthersForTheCurrentMode()
    {
        StartSignedIn();
        var w = Window();
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        w.VibrationLogic(0f);
        GameParams.setGameModeSubmode(GameModes.COMPETE, GameSubMode.MODE1);
        w.VibrationLogic(1f);
        w.LeftRightLogic(1f);   // the switch shows "right": left hand off
        w.SoundsLogic(0f);
        Assert.Equal((int)GameModes.COMPETE, PlayerPrefs.GetInt("bowling_game_mode"));
        // Vibration is kept per mode, so the COMPETE write does not overwrite the FUN value
        // written first.
        Assert.Equal((1, 0), (Stored(GameModes.COMPETE, SettingType.VIBRATION), Stored(GameModes.FUN, SettingType.VIBRATION)));
        // Handedness and sound are global: one call wrote the same value under every mode, 0 for
        // both here.
        foreach (GameModes m in System.Enum.GetValues(typeof(GameModes)))
            Assert.Equal((0, 0), (Stored(m, SettingType.G_LEFT_HAND), Stored(m, SettingType.G_SOUNDS)));
        Assert.Equal(0f, AudioListener.volume);

        // Outside a mode the previous mode's settings are read and written.
        GameParams.setPrevGameMode(GameModes.COMPETE);
        GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);
        Assert.Equal(1, GameParams.GetSetting(SettingType.VIBRATION));
        // The 0.6 slider position is stored as 0, not rounded up to 1. It lands under COMPETE
        // because the current mode is NONE.
        w.VibrationLogic(0.6f);
        Assert.Equal((0, 0), (Stored(GameModes.COMPETE, SettingType.VIBRATION), GameParams.GetSetting(SettingType.VIBRATION)));

        // Opening the window shows the stored values; handedness is shown inverted.
        w.SoundsLogic(1f);
        // Expected values: sound 1 from the call just above, and vibration 0 from the NONE-mode
        // write. Handedness is 1 because G_LEFT_HAND holds 0 and is shown inverted.
        w.Init();
        Assert.Equal((1f, 0f, 1f), (w.sound.slider.value, w.vibration.slider.value, w.LeftRight.slider.value));
        // 77 is the id of the guest that StartSignedIn registers through NewPlayer.
        Assert.Contains(Connector.Client_API_Version + " 127 77", w.versionText.text);
        w.Hide();
    }

    [Fact]
    public void PromoCodeGoesToTheServerAndTheWindowShowsItsResult()
    {
        StartSignedIn();
        var w = Window();
        w.Init();
        w.promo.text = "BOWL10";
        w.SendPromo();
        // After three frames, exactly one request with operation code 37 must have gone out. It
        // carries the promo kind, the typed code and the player id.
        PlayerHost.Frames(3);
        var req = Sent(37).Single().Parameters;
        Assert.Equal(new object[] { ITEM_WORK.IW_PROMO, "BOWL10", 77 }, new object[] { req[1], req[2], req[3] });

        // A rejected code: the text says so, the entry panel stays open, the result panel stays
        // hidden, and the input is cleared.
        Feed((byte)SERIAL_NUMBERS.PROMO_W, (1, ITEM_WORK.IW_PROMO), (2, "BOWL10"), (3, TRANS_ERROR_TYPE.PROMO_EXPIRED), (4, 0), (5, 77));
        Assert.Equal(("Not valid", true, false, ""), (w.resultText.text, w.PromoStart.activeSelf, w.Result.activeSelf, w.promo.text));
        Feed((byte)SERIAL_NUMBERS.PROMO_W, (1, ITEM_WORK.IW_PROMO), (2, "BOWL10"), (3, TRANS_ERROR_TYPE.PROMO_OWNER), (4, 0), (5, 77));
        Assert.Equal("Already activated", w.resultText.text);
        // An accepted code swaps the panels: the entry panel closes and the result panel opens.
        Feed((byte)SERIAL_NUMBERS.PROMO_W, (1, ITEM_WORK.IW_PROMO), (2, "BOWL10"), (3, TRANS_ERROR_TYPE.TET_OK_BUY), (4, 9), (5, 77));
        Assert.Equal(("Activated successfully", false, true), (w.resultText.text, w.PromoStart.activeSelf, w.Result.activeSelf));

        // Once hidden, the window no longer handles promo results.
        w.Hide();
        Feed((byte)SERIAL_NUMBERS.PROMO_W, (1, ITEM_WORK.IW_PROMO), (2, "X"), (3, TRANS_ERROR_TYPE.PROMO_EXPIRED), (4, 0), (5, 77));
        Assert.Equal("Activated successfully", w.resultText.text);
    }

    [Fact]
    public void LogOutWipesThePrefsDisconnectsAndShowsTheConnectWindow()
    {
        StartSignedIn();
        var w = Window();
        var offline = Make<PopupOffline>();
        offline.NoConnection = new GameObject(); offline.Connection = new GameObject(); offline.Login = new GameObject();
        offline.online = new GameObject(); offline.offline = new GameObject();
        // The offline popup is one of the menu's windows, and after LogOut its connection panel is
        // expected to be active.
        w.floatingMenu.windows = new System.Collections.Generic.List<FloatinMenuWnd> { w, offline };
        // The flag is preset to true and the mode to FUN, so the resets that LogOut makes show in
        // the asserts.
        PopupOffline.fbAttached = true;
        FloatingMenu.isShow = false;   // the menu's navigation bar is not built: it stays hidden, so the window is only refreshed
        GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        Assert.True(PlayerPrefs.HasKey(Managers.PlayerManager.cashed_player));

        w.LogOut();
        Assert.False(PlayerPrefs.HasKey(Managers.PlayerManager.cashed_player));
        Assert.False(PlayerPrefs.HasKey("FUN_G_SOUNDS"));
        Assert.Equal((GameModes.NONE, false, ConnectingWindowState.ConnectingFirst), (GameParams.getGameMode(), PopupOffline.fbAttached, PopupOffline.state));
        Assert.True(offline.Connection.activeSelf);
        Assert.True(RunUntil(() => !Connector.IsConnected, 60));
    }
}
