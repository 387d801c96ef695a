/// <summary>
/// Spinner request commands starting at 1, result codes, and action kinds numbered implicitly from
/// 0.
/// </summary>
public enum SpinnerCommand
{
    SPINNER_INFO = 1,
    SPINNER_ROLL = 2
}

public enum SpinnerCommandResult
{
    RESULT_OK,
    SPINNER_NO_TICKETS,
    SPINNER_ERROR
}

public enum SpinnerActionType
{
    NONE,
    UPD_STATE,
    ROLL,
    REWARD,
    FREE_TICKET_ADDED,
    PAID_TICKET_ADDED,
    FREE_TICKETS_EXHAUSTED,
    PAID_TICKETS_EXHAUSTED
}
