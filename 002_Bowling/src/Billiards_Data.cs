/// <summary>
/// Declares ball kinds, turn-fault codes with None as 0, and numbered message codes for billiards
/// ball, cue and pocket events.
/// </summary>
public enum BallTypes { REGULAR, REACTIVE, PROACTIVE }

public enum Billiards_Turn_Code
{
    None = 0,
    NotHisBall = 1,
    NotTouchBoard = 2,
    NotTouchBall = 3,
}
public enum Billiards_MSG_CODE
{
    /// <summary>
    /// Explicit values run contiguously from 0 to 12.
    /// </summary>
    CallChangeAllBallsIsSleeping = 0,
    CallSetCueBall = 1,
    CallPlayBallAudio = 2,
    CallSelectCueBall = 3,
    CallUnSelectCueBall = 4,
    CallMoveCueBall = 5,
    CallBallMove = 6,
    CallBallSleeping = 7,
    CallControlCue = 8,
    CallShotCueBall = 9,
    CallBallInPocket = 10,
    CallSendBalls = 11,
    CallSendBallsInPocket = 12
}
