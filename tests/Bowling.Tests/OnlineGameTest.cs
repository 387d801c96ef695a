using System.Collections.Generic;
using FSerialize;
using Managers;
using Models;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the online job tests: the game connected to the server stand-in, the config sections it needs cached
/// as an earlier session left them, and the player signed in by the server's login reply.
/// </summary>
public abstract class OnlineGameTest : ClientGameTest
{
    protected mdl_Player_Data Profile;

    // The tournament and split-game classes hook the connection and sign-in events once, in their static constructors.
    protected OnlineGameTest() : base(clearEvents: false)
    {
        // The achievements config, as cached by an earlier session (login fills the profile from it).
        Config(PARSER_WORK.P_ACHIV, new Dictionary<int, mdl_Achievement_Date>());
    }

    /// <summary>A config section as the game caches it after a download (past the one-time cache wipe); read when the game starts.</summary>
    protected static void Config(PARSER_WORK section, object data)
    {
        PlayerPrefs.SetInt("DO_RESET_CONFIG", 1);
        PlayerPrefs.SetString("confdata_t_" + (int)Connector.curent_game_type + "_v_" + (int)section, FastSerialize.SerializeToStr(data));
    }

    /// <summary>Connects if not yet connected, then the server sends its login reply with this player's profile.</summary>
    protected void SignIn(int id = 7, float coins = 1000, float chips = 100)
    {
        if (Server == null) StartConnected();
        Profile = new mdl_Player_Data { p_ID = id, p_Alias = "me", p_Pass = "pw", p_Balance = coins, p_Balance1 = chips };
        Send(LoggedIn((byte)SERIAL_NUMBERS.PLAYER_LOGIN, Profile));
        Assert.True(PlayerManager.isPlayerAuthorized);
    }
}
