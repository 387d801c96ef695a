/*
 * Shows a connection and login popup whose panels (no connection, connecting, login, online,
 * offline) are picked from the static state each time Init runs. Init subscribes to avatar,
 * authentication, reconnect, config and Facebook events, and Hide removes the same handlers and
 * cancels the pending timeout, so updateWindow (Hide then Init) can redraw after each state change
 * without adding handlers twice. A timed showDisconnect moves connecting states to disconnected
 * ones, while serverConnected, the enabled-methods reply and the auth-check reply move toward
 * login. Facebook login runs LoginWithFacebook, then CheckAuthenticationMethod, then authCheckMsg,
 * which either logs the player in or calls continueFacebookLogin to link the account, fetch the
 * avatar and open the main lobby.
 */
using Bowling.GUI;
using ExitGames.Client.Photon;
using Facebook.Unity;
using Managers;
using Receiver;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class PopupOffline : FloatinMenuWnd
    {
        /// <summary>
        /// Credentials sent by LoginButton; only the other-user branch of authCheckMsg fills them,
        /// so before that the strings are null and authType has its default value.
        /// </summary>
        private string email, pass;
        private sAuthenticationType authType;

        /// <summary>
        /// Static, so the state outlives any one window instance; Init reads it to choose which
        /// panels to show.
        /// </summary>
        public static ConnectingWindowState state;
        public GameObject NoConnection;
        public GameObject Connection, Login;
        /// <summary>
        /// Seconds until showDisconnect fires after a connecting state is shown.
        /// </summary>
        public static float time2ShowConnection = 15.0f;
        public GameObject online;
        public GameObject offline;
        /// <summary>
        /// Set once the server reports Facebook as linked or the auth check has run;
        /// serverConnected and getFacebookData read it.
        /// </summary>
        public static bool fbAttached = false;
        /// <summary>
        /// Stops a second GetEnableAuthenticationMethod request while one is pending;
        /// HandleplayerEnableAuthResiver clears it.
        /// </summary>
        public static bool authenticationOrdered = false;
        public Text noNetwork;

        /// <summary>
        /// Starts at -100 so the first PlayAsAGuest press always passes: realtimeSinceStartup is at
        /// least 0, which exceeds -100 + 5 = -95.
        /// </summary>
        private float _lstPress = -100.0f;
        private float _pressTimeout = 5.0f;
        public PopupOffline() { }

        public override void Refresh()
        {

        }

        /// <summary>
        /// This subscription lasts for the object's lifetime, apart from the Init/Hide pairs;
        /// OnDestroy removes it.
        /// </summary>
        public void Start()
        {
            Connector.serverStatusChanged += Connector_serverStatusChanged;
        }

        public void OnDestroy()
        {
            Connector.serverStatusChanged -= Connector_serverStatusChanged;
        }

        string timeout = "No Network";
        string serversDown = "Servers Unavailable";
        /// <summary>
        /// Every handler added here is removed in Hide; calling Init twice without Hide in between
        /// would run each handler twice per event.
        /// </summary>
        public override void Init()
        {
            NetworkAvatarManager.avaUpLoadSuccessMsg += avaUpLoadSuccessMsg;
            NetworkAvatarManager.avaUpLoadErrorMsg += avaUpLoadErrorMsg;
            PlayerReceiver.playerEnableAuthResiver += HandleplayerEnableAuthResiver;
            PlayerReceiver.actionAuthenticationMsg += authCheckMsg;
            ReconnectManager.reconnectComplite += HandleplyLoginSuccessfully;
            PlayerReceiver.plyLoginUnSuccessfully += HandleplyLoginUnSuccessfully;
            ConfigManager.isAllConfigParse += serverConnected;
            FacebookTools.FacebookResultEvent += FacebookTools_FacebookResultEvent;

            // All panels are switched off first so only the ones chosen below stay visible.
            NoConnection.SetActive(false);
            Connection.SetActive(false);
            Login.SetActive(false);
            online.SetActive(false);
            offline.SetActive(false);
            Debug.Log("SHOWING DISCONNECT WINDOW");
            switch (state)
            {
                case ConnectingWindowState.Connecting:
                    // Outside compete mode and with no pending reconnect request the connecting
                    // panel shows; otherwise the offline panel shows.
                    if (GameParams.getGameMode() != GameModes.COMPETE && ReconnectManager.request == null)
                    {
                        Connection.SetActive(true);
                    }
                    else
                    {
                        offline.SetActive(true);
                    }
                    // Cancelling before arming keeps a single pending timeout when Init runs
                    // again.
                    this.BetterCancelInvoke(showDisconnect);
                    this.BetterInvoke(showDisconnect, time2ShowConnection);
                    Debug.Log("Connecting");
                    break;
                case ConnectingWindowState.ConnectingFirst:
                    Debug.Log("Connecting first " + ClientSideManager.userId);
                    Analytics.CustomEvent("CONNECT_SCREEN");
                    Connection.SetActive(true);
                    // The timeout is armed only when a user id is known; with -1 the first-run
                    // connecting screen stays up without one.
                    if (ClientSideManager.userId != -1)
                    {
                        this.BetterInvoke(showDisconnect, time2ShowConnection);
                    }
                    break;
                case ConnectingWindowState.Disconnected:
                    Debug.Log("Disconnected");
                    NoConnection.SetActive(true);
                    break;
                case ConnectingWindowState.DisconnectedFirst:
                    Debug.Log("Disconnected first");
                    NoConnection.SetActive(true);
                    break;
                case ConnectingWindowState.Login:
                case ConnectingWindowState.FacebookLogin:
                    // With a known user id, ask the server which methods are enabled (the answer
                    // reaches HandleplayerEnableAuthResiver); without one, show the login panel,
                    // or go straight to Facebook if an SDK session already exists.
                    if (ClientSideManager.userId != -1)
                    {
                        if (!authenticationOrdered)
                        {
                            authenticationOrdered = true;
                            PlayerManager.GetEnableAuthenticationMethod(ClientSideManager.userId);
                        }

                    }
                    else if (!FB.IsLoggedIn)
                    {
                        Login.SetActive(true);
                    }
                    else
                    {
                        LoginWithFacebook();
                    }
                    break;
            }
        }

        /// <summary>
        /// Photon client and transport codes set "No Network", the three server-side disconnect
        /// codes set "Servers Unavailable", and any other code leaves the text unchanged.
        /// </summary>
        void Connector_serverStatusChanged(Connector.ConnectState ps, StatusCode sc)
        {
            switch (sc)
            {
                case StatusCode.SecurityExceptionOnConnect:
                case StatusCode.ExceptionOnConnect:
                case StatusCode.Connect:
                case StatusCode.Disconnect:
                case StatusCode.Exception:
                case StatusCode.QueueOutgoingReliableWarning:
                case StatusCode.QueueOutgoingUnreliableWarning:
                case StatusCode.SendError:
                case StatusCode.QueueOutgoingAcksWarning:
                case StatusCode.QueueIncomingReliableWarning:
                case StatusCode.QueueIncomingUnreliableWarning:
                case StatusCode.QueueSentWarning:
                case StatusCode.ExceptionOnReceive:
                case StatusCode.TimeoutDisconnect:
                case StatusCode.EncryptionEstablished:
                case StatusCode.EncryptionFailedToEstablish:
                    noNetwork.text = timeout;
                    break;
                case StatusCode.DisconnectByServerTimeout:
                case StatusCode.DisconnectByServerUserLimit:
                case StatusCode.DisconnectByServerLogic:
                    noNetwork.text = serversDown;
                    break;
            }
        }

        void FacebookTools_FacebookResultEvent(List<string> obj)
        {
            PlayerManager.SendFriends(obj);
        }

        /// <summary>
        /// Runs when config parsing finishes. In Connecting or Disconnected, compete mode or a
        /// pending reconnect first switches to the online panel; the player is then logged in
        /// unless a Facebook session exists without a linked account, in which case auth methods
        /// are queried or Facebook login starts. Login states only redraw, and the first-run states
        /// are ignored.
        /// </summary>
        public void serverConnected()
        {
            switch (state)
            {
                case ConnectingWindowState.Connecting:
                case ConnectingWindowState.Disconnected:
                    if (GameParams.getGameMode() == GameModes.COMPETE || ReconnectManager.request != null)
                    {
                        NoConnection.SetActive(false);
                        Connection.SetActive(false);
                        online.SetActive(true);
                    }
                    if (!FB.IsLoggedIn)
                    {
                        ClientSideManager._instance.LoginPlayer();
                        // The timeout is cancelled because a login is now under way.
                        this.BetterCancelInvoke(showDisconnect);
                    }
                    else if (!fbAttached)
                    {
                        NoConnection.SetActive(false);
                        Connection.SetActive(false);
                        if (ClientSideManager.userId != -1)
                        {
                            if (!authenticationOrdered)
                            {
                                authenticationOrdered = true;
                                PlayerManager.GetEnableAuthenticationMethod(ClientSideManager.userId);
                            }
                        }
                        else
                        {
                            LoginWithFacebook();
                        }
                    }
                    else
                    {
                        ClientSideManager._instance.LoginPlayer();
                        this.BetterCancelInvoke(showDisconnect);

                    }
                    break;
                case ConnectingWindowState.Login:
                case ConnectingWindowState.FacebookLogin:
                    updateWindow();
                    break;
            }
        }

        /// <summary>
        /// Reply to GetEnableAuthenticationMethod. fb == 0 leads to the login panel, or to Facebook
        /// login if a session exists; any other value marks Facebook attached, sets Login and logs
        /// the player in.
        /// </summary>
        private void HandleplayerEnableAuthResiver(byte fb, byte google, byte email)
        {
            Debug.Log("FB " + fb + " google " + google + " email " + email);
            authenticationOrdered = false;
            if (fb == 0)
            {
                if (!FB.IsLoggedIn)
                {
                    Login.SetActive(true);
                }
                else
                {
                    LoginWithFacebook();
                }
            }
            else
            {
                fbAttached = true;
                state = ConnectingWindowState.Login;
                ClientSideManager._instance.LoginPlayer();
            }
        }

        /// <summary>
        /// DisconnectedFirst becomes ConnectingFirst and every other state becomes Connecting; the
        /// window then redraws for the new state.
        /// </summary>
        void showConnecting()
        {
            switch (state)
            {
                case ConnectingWindowState.DisconnectedFirst:
                    state = ConnectingWindowState.ConnectingFirst;
                    break;
                default:
                    state = ConnectingWindowState.Connecting;
                    break;
            }
            Hide();
            Init();
        }

        /// <summary>
        /// Timeout handler. ConnectingFirst becomes DisconnectedFirst. Otherwise, if the socket is
        /// up but the player is not authorized, login is retried and the state is kept; for
        /// Connecting the redraw arms a fresh 15 s timer. In all other cases the state becomes
        /// Disconnected.
        /// </summary>
        void showDisconnect()
        {
            switch (state)
            {
                case ConnectingWindowState.ConnectingFirst:
                    state = ConnectingWindowState.DisconnectedFirst;
                    break;
                default:
                    if (Connector.IsConnected && !PlayerManager.isPlayerAuthorized)
                    {
                        ClientSideManager._instance.LoginPlayer();
                    }
                    else
                    {
                        state = ConnectingWindowState.Disconnected;
                    }
                    break;
            }
            updateWindow();
        }
        internal void updateWindow()
        {
            Hide();
            Init();
        }
        /// <summary>
        /// Cancelling showDisconnect here stops a hidden window from changing state later.
        /// </summary>
        public override void Hide()
        {
            NetworkAvatarManager.avaUpLoadSuccessMsg -= avaUpLoadSuccessMsg;
            NetworkAvatarManager.avaUpLoadErrorMsg -= avaUpLoadErrorMsg;
            PlayerReceiver.playerEnableAuthResiver -= HandleplayerEnableAuthResiver;
            PlayerReceiver.actionAuthenticationMsg -= authCheckMsg;
            ReconnectManager.reconnectComplite -= HandleplyLoginSuccessfully;
            PlayerReceiver.plyLoginUnSuccessfully -= HandleplyLoginUnSuccessfully;
            ConfigManager.isAllConfigParse -= serverConnected;
            FacebookTools.FacebookResultEvent -= FacebookTools_FacebookResultEvent;
            this.BetterCancelInvoke(showDisconnect);
        }

        public override void connectionStateChange()
        {
        }

        /// <summary>
        /// Sets FacebookLogin so that HandleplyLoginSuccessfully sends a later successful login on
        /// to continueFacebookLogin. With an existing session the token's user id is checked at
        /// once; otherwise read permissions are requested and the flow continues in
        /// gotFacebookProfile.
        /// </summary>
        public void LoginWithFacebook()
        {
            Dictionary<TypeData, object> m = new Dictionary<TypeData, object>();
            m.Add(TypeData.CC_LOGIN_FACEBOOK, null);
            InfoManager.SendEvent(LOG_EVENTS.LOGIN, m);

            state = ConnectingWindowState.FacebookLogin;
            if (FB.IsLoggedIn)
            {
                var accessToken = AccessToken.CurrentAccessToken;
                PlayerManager.CheckAuthenticationMethod(accessToken.UserId, sAuthenticationType.AT_FB, string.Empty);
            }
            else
            {
                FB.LogInWithReadPermissions(new string[] { "public_profile", "email", "user_friends", "user_hometown", "user_location" }, gotFacebookProfile);
            }
        }

        /// <summary>
        /// Acts only on A_CHECK answers for AT_FB. An answer of 1 ("Has user") with the same player
        /// id logs in, and a different id stores the Facebook credentials and fetches that player.
        /// Any other answer logs in when unauthorized and links the account when authorized. After
        /// any of these, the account is marked attached, the game mode resets to NONE/MODE1 and the
        /// inventory re-initializes.
        /// </summary>
        private void authCheckMsg(sAuthenticationMethod metod, int answer, sAuthenticationType type, int ret_p_id, string a_id)
        {

            if (metod == sAuthenticationMethod.A_CHECK)
            {
                if (type == sAuthenticationType.AT_FB)
                {
                    if (answer == 1)
                    {
                        Debug.Log("Has user");
                        if (ret_p_id == ClientSideManager.userId)
                        {
                            ClientSideManager._instance.LoginPlayer();
                        }
                        else
                        {
                            Debug.Log("Other user");
                            email = AccessToken.CurrentAccessToken.UserId;
                            authType = sAuthenticationType.AT_FB;
                            pass = string.Empty;
                            ClientSideManager._instance.placeAuthorisationListeners();
                            PlayerManager.GetPlayerFromAuthenticationMethod(email, authType, pass, Application.platform.ToString());

                        }
                    }
                    else if (!PlayerManager.isPlayerAuthorized)
                    {
                        ClientSideManager._instance.LoginPlayer();
                    }
                    else
                    {
                        continueFacebookLogin();
                    }
                    fbAttached = true;
                    GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);
                    ItemManager.player_inventory.Init();
                }

            }
        }

        /// <summary>
        /// Links the Facebook id to the current player, requests profile info and the avatar, then
        /// sets Connecting and opens the main lobby.
        /// </summary>
        public void continueFacebookLogin()
        {
            PlayerManager.SetAuthenticationMethod(AccessToken.CurrentAccessToken.UserId, sAuthenticationType.AT_FB, string.Empty);
            FacebookManager.instance.GetInformation();
            SocialNetworkHelper.fetchProfileImageForUserId(AccessToken.CurrentAccessToken.UserId, avatarRecived, SocialNetworkHelper.AVATAR_WIDTH, SocialNetworkHelper.AVATAR_HEIGHT);
            state = ConnectingWindowState.Connecting;
            floatingMenu.showWindow(typeof(MainLobbyManager));
        }

        /// <summary>
        /// Relies on email, authType and pass having been stored by authCheckMsg.
        /// </summary>
        public void LoginButton()
        {
            ClientSideManager._instance.placeAuthorisationListeners();
            PlayerManager.GetPlayerFromAuthenticationMethod(email, authType, pass, Application.platform.ToString());
            state = ConnectingWindowState.Connecting;
        }

        /// <summary>
        /// A non-null texture is used only if the player is authorized: it is scaled in place to
        /// the size from calcNewAwatarDimentions, cached as the local avatar and uploaded.
        /// </summary>
        void avatarRecived(string userID, Texture2D tex)
        {
            if (tex != null)
            {
                if (PlayerManager.isPlayerAuthorized)
                {
                    DebugOnScreen.Log("Ava height " + tex.height + " Ava width " + tex.width);
                    Vector2 newdim = SocialNetworkHelper.calcNewAwatarDimentions(tex.width, tex.height);
                    TextureScale.Bilinear(tex, (int)newdim.x, (int)newdim.y);
                    Connector.ava_worker.AddMyAvatar(tex);
                    Connector.ava_worker.UploadAvatarToServer(PlayerManager.PlayerIdentifier(), PlayerManager.HESH_PASS, tex);
                }
            }
            else
            {
                DebugOnScreen.Log("No avatar recived from facebook");
            }
        }

        public void showOnline()
        {
            NoConnection.SetActive(false);
            Connection.SetActive(false);
            Login.SetActive(false);
            offline.SetActive(false);
            online.SetActive(true);
        }

        void avaUpLoadSuccessMsg(int id)
        {
            DebugOnScreen.Log("Avatar upload success");
        }

        void avaUpLoadErrorMsg(Avatar_Error err, int id)
        {
            DebugOnScreen.Log("Avatar upload ERROR " + err.ToString());
        }

        /// <summary>
        /// An error shows a tech popup and a cancel returns quietly; both go back to the Login
        /// state and redraw. On success the login panel closes and the token's user id is checked,
        /// and a null token leaves the window as it is.
        /// </summary>
        void gotFacebookProfile(ILoginResult result)
        {
            if (result.Error != null)
            {
                Singleton<PopupController>.Instance.CreateTech(result.Error);
                state = ConnectingWindowState.Login;
                updateWindow();
            }
            else
            {
                if (result.Cancelled)
                {
                    state = ConnectingWindowState.Login;
                    updateWindow();
                }
                else
                {
                    Login.SetActive(false);
                    var accessToken = AccessToken.CurrentAccessToken;
                    if (accessToken != null)
                    {
                        PlayerManager.CheckAuthenticationMethod(accessToken.UserId, sAuthenticationType.AT_FB, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Any failed login restarts the game with argument true, whatever the error code.
        /// </summary>
        private void HandleplyLoginUnSuccessfully(int error)
        {
            floatingMenu.dataObject.restartGame(true);
        }

        public void getFacebookData()
        {
            // Needs a live session, a linked account and a token, because the avatar request reads
            // the token's user id.
            if (FB.IsLoggedIn && fbAttached && AccessToken.CurrentAccessToken != null)
            {
                FacebookManager.instance.GetInformation();
                SocialNetworkHelper.fetchProfileImageForUserId(AccessToken.CurrentAccessToken.UserId, avatarRecived, SocialNetworkHelper.AVATAR_WIDTH, SocialNetworkHelper.AVATAR_HEIGHT);
            }
        }

        /// <summary>
        /// Runs when a reconnect completes. During Facebook login it continues linking; otherwise
        /// the state becomes Connecting, and Facebook data is fetched when no reconnect request is
        /// pending, while the online panel shows when one is.
        /// </summary>
        void HandleplyLoginSuccessfully()
        {
            if (state != ConnectingWindowState.FacebookLogin)
            {
                state = ConnectingWindowState.Connecting;
                if (ReconnectManager.request == null)
                {
                    getFacebookData();
                }
                else if (GameParams.getGameMode() == GameModes.COMPETE || ReconnectManager.request != null)
                {
                    showOnline();
                }
            }
            else
            {
                continueFacebookLogin();
            }
        }

        public void PlayAsAGuest()
        {
            // Presses within 5 s of the last accepted one are ignored: after an accepted press at
            // 10.0 s, one at 14.0 is dropped and one at 15.1 goes through.
            if (Time.realtimeSinceStartup > _lstPress + _pressTimeout)
            {
                Dictionary<TypeData, object> m = new Dictionary<TypeData, object>();
                m.Add(TypeData.CC_LOGIN_GUEST, null);
                InfoManager.SendEvent(LOG_EVENTS.LOGIN, m);
                _lstPress = Time.realtimeSinceStartup;
                ClientSideManager._instance.LoginPlayer();
            }
        }
        public void Reconnect()
        {
            // The connector sequence is reset before the connecting screen is shown again.
            Connector.resetSequence();
            showConnecting();
        }
    }
}
