/*
 * Numbers the core loop's states explicitly, from Init at 0 to ApplicationQuit at 5.
 */
namespace Client.CoreLoop
{
    public enum CoreLoopState
    {
        Init = 0,
        Loading = 1,
        MainMenu = 2,
        Authorization = 3,
        MetaServerConnect = 4,
        ApplicationQuit = 5,
    }
}
