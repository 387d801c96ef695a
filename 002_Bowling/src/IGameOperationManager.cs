/*
 * Contract for handling Photon operation responses and event data separately.
 */
using ExitGames.Client.Photon;

public interface IGameOperationManager
{
	void SwitchGameOperations(OperationResponse operationResponse);

	void SwitchGameEvent(EventData eventData);
}
