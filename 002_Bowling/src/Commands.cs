/// <summary>
/// Operation codes of command-style requests, whose command goes in ParameterCode.COMMAND.
/// </summary>
public enum Commands : byte
{
    CHALLENGE_COMMAND = OperationCodes.CC_CHALLENGE
}
