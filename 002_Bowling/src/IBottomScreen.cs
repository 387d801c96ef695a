/// <summary>
/// Bottom screen contract: parameterless OnOpen and OnClose calls, both void.
/// </summary>
public interface IBottomScreen
{
	void OnOpen();

	void OnClose();
}
