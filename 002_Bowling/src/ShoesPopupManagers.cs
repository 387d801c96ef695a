/// <summary>
/// DisablePopup hides root and resets the static FoulCount to zero; OnEnable stores this component
/// in the static _instance.
/// </summary>
public class ShoesPopupManagers : UnityEngine.MonoBehaviour
{
	public static ShoesPopupManagers _instance;

	public static int FoulCount;

	public UnityEngine.GameObject root;

	public void DisablePopup()
	{
		FoulCount = 0;
		root.SetActive(false);
	}

	public void OnEnable()
	{
		_instance = this;
	}
}
