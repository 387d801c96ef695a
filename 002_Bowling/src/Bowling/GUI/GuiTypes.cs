/*
 * Shared GUI types: a callback that decides whether a drag handler may drop, the connection
 * window's states, and popup kinds, with NONE placed last at value 3.
 */
namespace Bowling.GUI
{
    public delegate bool CheckAllowDrop(DragHandeler handler);

    public enum ConnectingWindowState
    {
        Connecting = 0,
        Disconnected = 1,
        DisconnectedFirst = 2,
        ConnectingFirst = 3,
        Login = 4,
        FacebookLogin = 5,
    }

    public enum PopupType
    {
        ARE_YOU_SURE_COINS = 0,
        ARE_YOU_SURE_CHIPS = 1,
        GLOVES_DISABLE = 2,
        NONE = 3,
    }
}
