/// <summary>
/// Quest actions, from NONE at zero through UPD_STATE at four.
/// </summary>
public enum QuestActionType
{
	NONE,
	ACCEPT,
	REDEEM,
	CANCEL,
	UPD_STATE
}
