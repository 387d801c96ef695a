/// <summary>
/// Floating title bar: callers set the label keys and Display flags, then call SetPanel to apply
/// them. OnEnable writes this component into the static instance, so the most recently enabled bar
/// is the one other code reaches.
/// </summary>
public class FloatingNavigationManager : UnityEngine.MonoBehaviour
{
	public string currentLabel;

	public string previosLabel;

	public UnityEngine.UI.Text Title;

	public UnityEngine.UI.Text Previos;

	public UnityEngine.GameObject back;

	public UnityEngine.GameObject close;

	public bool DisplayBack;

	public bool DisplayAll;

	public bool DisplayClose;

	public bool ShowIcon;

	public static FloatingNavigationManager instance;

	public UnityEngine.UI.Button infoclick;

	public void OnEnable()
	{
		instance = this;
	}

	public void SetupInfoButtonListener(UnityEngine.Events.UnityAction evnt)
	{
		// Replaces any existing handler rather than adding one, so the info button runs only this
		// handler.
		infoclick.onClick.RemoveAllListeners();
		infoclick.onClick.AddListener(evnt);
	}

	public void SetPanel()
	{
		Title.text = SpriteTextHelper.GetTextFromXMLByKey(currentLabel);
		if (ShowIcon)
		{
			Title.text += "#Icon";
		}
		Previos.text = SpriteTextHelper.GetTextFromXMLByKey(previosLabel);
		// SetPanel drops every info-button listener, so SetupInfoButtonListener has to be called
		// after SetPanel for a handler to stay.
		infoclick.onClick.RemoveAllListeners();
		if (DisplayBack)
		{
			back.SetActive(true);
		}
		else
		{
			back.SetActive(false);
		}
		if (DisplayAll)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
		if (DisplayClose)
		{
			close.SetActive(true);
		}
		else
		{
			close.SetActive(false);
		}
		// Tutorial mode overrides DisplayBack and DisplayClose and hides both buttons.
		if (GameParams.getGameMode() == GameModes.TUTORIAL)
		{
			back.SetActive(false);
			close.SetActive(false);
		}
	}
}
