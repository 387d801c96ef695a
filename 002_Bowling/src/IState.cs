/// <summary>
/// State contract: owning machine, reinit, enter, per-frame Execute defaulting deltaTime 0f, exit.
/// </summary>
public interface IState<T>
{
	FiniteStateMachine<T> StateMachine { get; set; }

	void ReInit();

	void OnEnter();

	void Execute(float deltaTime = 0f);

	void OnExit();
}
