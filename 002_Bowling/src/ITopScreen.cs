/// <summary>
/// Top screen contract: parameterless OnOpen and OnClose calls, both void.
/// </summary>
public interface ITopScreen
{
	void OnOpen();

	void OnClose();
}
