/*
 * A message popup: SetMessage fills the label, and each SetCallback call adds another handler to
 * the accept button.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;

public class PopupSimpleCongrats : IPopup {
    [SerializeField] private Text _lblMessage;
    [SerializeField] private UIButton _btnAccept;

	public PopupSimpleCongrats() { }

    public void SetMessage(string message)
    {
        _lblMessage.text = message;
    }

    public void SetCallback(System.Action callback)
    {
        _btnAccept.OnClick += callback;
    }

}
