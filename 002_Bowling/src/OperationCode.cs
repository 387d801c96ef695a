/// <summary>
/// Operation codes of the managers that send through an enum; the same values as OperationCodes.
/// </summary>
public enum OperationCode
{
    TUR = OperationCodes.CC_TURNAMENT,
    SPLIT_GAME = OperationCodes.CC_SPLIT_MONEY_GAME,
    VOTING = OperationCodes.CC_VOTING,
    QUEST = OperationCodes.QUEST,
    SYSTEM = OperationCodes.CC_SYSTEM
}
