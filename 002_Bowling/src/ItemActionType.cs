/// <summary>
/// Item actions; AT_REMOVE is explicitly -1, AT_CHANGE zero, AT_ADD one.
/// </summary>
public enum ItemActionType
{
	AT_CHANGE,
	AT_ADD,
	AT_REMOVE = -1
}
