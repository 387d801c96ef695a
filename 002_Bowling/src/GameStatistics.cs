/// <summary>
/// Plain data record of one game's score, frame-result counts, fouls and finished/wall flags.
/// </summary>
public class GameStatistics
{
    public int gameID;
    public int gameScore;
    public int splits;
    public int splitConversion;
    public int openFrames;
    public int spares;
    public int strikes;
    public int fouls;
    public bool gameFinished;
    public bool wallRisen;
}
