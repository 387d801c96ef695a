/// <summary>
/// Lets a state receive a TContext parameter object through SetParameters.
/// </summary>
public interface IParametrizedState<TContext>
{
	void SetParameters(TContext parameters);
}
