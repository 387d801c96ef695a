/// <summary>
/// What the lane triggers saw of the ball in the current throw: where it crossed last, and
/// whether it fouled or went into the gutter.
/// </summary>
public static class GameEndController
{
    public static float ballX;
    public static bool Foul;
    public static bool isCarted;
}
