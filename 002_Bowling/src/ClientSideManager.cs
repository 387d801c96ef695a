/*
 * Drives the client's startup and account flow and holds the parsed daily level table. Start
 * parses the table, then waits for the Connector instance before it runs the connect sequence with
 * the stored id and password. LoginPlayer either logs in or registers a guest. The authorisation
 * handlers it adds fire once: on success they store the new credentials and start the post-login
 * requests, and on failure they clear PlayerPrefs and retry. Player and inventory state load in
 * the awake hook and are saved on pause and on quit. The static table dailyCash is filled lazily
 * from the server config, a saved PlayerPrefs copy or a bundled text asset.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using Client;
using Client.Core;
using Managers;
using Receiver;
using System;
using Models;


public class ClientSideManager : MonoBehaviour 
{
    /// <summary>
    /// trySendDeviceToken sends this only when it is non-empty; nothing in this class assigns it.
    /// </summary>
    public static string deviceToken = string.Empty;

    /// <summary>
    /// Repeat interval that placeListenersOnLogin passes to BetterInvokeRepeating for
    /// TryToSendPurchase.
    /// </summary>
    public const float InvokeTime = 5f;

    private static KegsAwailable[] dailyCash_ = null;

    /// <summary>
    /// The first read parses the table while the backing array is still null. ParsePositions
    /// assigns through the setter, so later reads reuse that array until the next parse replaces
    /// it.
    /// </summary>
    public static KegsAwailable[] dailyCash
    {
        get
        {
            if (dailyCash_ == null)
            {
                ParsePositions();
            }
            return dailyCash_;
        }
        set
        {
            dailyCash_ = value;
        }
    }

    private static bool firstLogin = true;
    public static ClientSideManager _instance = null;

    public static event Action currencyBalanceChange;
    public static event Action playerLoggedIn;

    /// <summary>
    /// Counts the rows whose difficulty equals level; null rows left by blank config lines are
    /// skipped.
    /// </summary>
    public static int getAllSplits(int level)
    {
        int res = 0;
        foreach (KegsAwailable kw in dailyCash)
        {
            if (kw != null && kw.difficulty == level)
            {
                res++;
            }
        }

        return res;
    }

    /// <summary>
    /// Returns row indices rather than rows, so they line up with the row-indexed flags countDown
    /// takes. Example: rows at indices 0 and 3 with difficulty 2 give [0, 3] for level 2.
    /// </summary>
    public static List<int> getAllSplitsList(int level)
    {
        List<int> res = new List<int>();
        for (int i = 0; i < dailyCash.Length; i++)
        {
            if (dailyCash[i] != null && dailyCash[i].difficulty == level)
            {
                res.Add(i);
            }
        }

        return res;
    }

    /// <summary>
    /// Counts the rows at level whose flag in downSplitId equals 1, where the flag is looked up by
    /// row index. downSplitId must be at least as long as dailyCash, or the indexing throws.
    /// </summary>
    public static int countDown(List<int> downSplitId, int level)
    {
        int res = 0;
        for (int i = 0; i < dailyCash.Length; i++)
        {
            // Rows left null for blank lines in the config are skipped, as in the two methods
            // above.
            if (dailyCash[i] != null && dailyCash[i].difficulty == level && downSplitId[i] == 1)
            {
                res++;
            }
        }

        return res;
    }
    
    //USER SAVE AND LOAD STUFF
    public static int userId
    {
        get
        {
            return CrossPrefs.GetInt("player_id", -1);
        }
        set
        {
            CrossPrefs.SetInt("player_id", value);
        }
    }

    private string userPsw
    {
        get
        {
            return CrossPrefs.GetString("player_psw", string.Empty);
        }
        set
        {
            CrossPrefs.SetString("player_psw", value);
        }
    }

    /// <summary>
    /// The getter reconciles the saved flag with PlayerManager's flag, and a true on either side
    /// wins. Saved 0 with PlayerManager true writes 1 and returns true. Saved 1 with PlayerManager
    /// false sets PlayerManager, pushes the flag through UpdateTutorialFlag and returns true.
    /// </summary>
    public static bool tutorialComplete
    {
        get
        {
            int value_to_save = CrossPrefs.GetInt("TutorialComplete", 0);
            bool ret = Convert.ToBoolean(value_to_save);

            if (ret != PlayerManager.tutorialComplete)
            {
                if (PlayerManager.tutorialComplete)
                {
                    CrossPrefs.SetInt("TutorialComplete", Convert.ToInt32(PlayerManager.tutorialComplete));
                    ret = PlayerManager.tutorialComplete;
                }
                else
                {
                    PlayerManager.tutorialComplete = true;
                    PlayerManager.UpdateTutorialFlag(true);
                }
            }

            return ret;
        }

        // The setter writes all three places, so the getter afterwards finds them in agreement.
        set
        {
            CrossPrefs.SetInt("TutorialComplete", Convert.ToInt32(value));
            PlayerManager.tutorialComplete = value;

            PlayerManager.UpdateTutorialFlag(value);
        }
    }

    /// <summary>
    /// Picks its source in this order: the server config string, which is also copied to
    /// PlayerPrefs for later runs; then that saved copy; then the bundled text asset. Each
    /// newline-separated row becomes one entry at the same index, and empty rows stay null.
    /// </summary>
    public static void ParsePositions()
    {
        TextAsset pf;

        string[] rows;

        if (ConfigManager.SplitGameCFG != null && ConfigManager.SplitGameCFG != string.Empty)
        {
            PlayerPrefs.SetString("getmoney_cfg_cfg", ConfigManager.SplitGameCFG);
            rows = ConfigManager.SplitGameCFG.Split('\n');
        }
        else
        {
            string cashedSplitGameCFG = PlayerPrefs.GetString("getmoney_cfg_cfg", string.Empty);
            if (cashedSplitGameCFG != string.Empty)
            {
                rows = cashedSplitGameCFG.Split('\n');
            }
            else
            {
                pf = Director.Instance.DataObject.DaylyCash;
                rows = pf.text.Split('\n');
            }
        }

        dailyCash = new KegsAwailable[rows.Length];

        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i] != string.Empty)
            {
                // Cells are split on ';'. The first kegs.Length cells hold 1-based keg numbers, so
                // a row whose cells include 1 and 3 sets kegs[0] and kegs[2]; non-numeric cells
                // are skipped. Cell 10 holds the difficulty and cell 11 the name.
                string[] cols = rows[i].Split(';');
                if (cols.Length > 0)
                {
                    KegsAwailable ka = new KegsAwailable();
                    ka.entered = true;
                    for (int j = 0; j < ka.kegs.Length; j++)
                    {
                        cols[j].Trim();
                        int res;
                        if (Int32.TryParse(cols[j], out res))
                        {
                            ka.kegs[res - 1] = true;
                        }
                    }

                    ka.difficulty = Int32.Parse(cols[10].Trim());
                    ka.name = cols[11].Trim();

                    // number keeps the row index, the same position that getAllSplitsList and
                    // countDown work with.
                    ka.number = i;

                    dailyCash[i] = ka;
                }
            }
        }
    }

    void updateCashedValues()
    {
        if (currencyBalanceChange != null)
        {
            currencyBalanceChange();
        }
    }

    /// <summary>
    /// The first instance survives scene loads and restores player and inventory state from prefs.
    /// Any later copy destroys its own GameObject, so _instance keeps pointing at the first one.
    /// </summary>
    public void OnClientSideManagerAwake()
    {
        // On Mobile platforms, we save the state of our game when the app is closed or paused.
        // We'll use this data the next time the player starts the app to continue where they left off
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
            PlayerManager.LoadPlayerFromPrefs(); // Saved data to load
            ItemManager.LoadInvFromPrefs();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        ParsePositions();

        // If the Connector already exists, the connect sequence runs now; otherwise it runs when
        // instanceCreated fires.
        if (Connector._instance != null)
        {
            startConnectionSequence();   
        }
        else
        {
            Connector.instanceCreated += startConnectionSequence;   
        }
    }

    void OnApplicationPause(bool p)
    {
        // Saves only when the app is pausing (p true), not when it resumes.
        if (p)
        {
            PlayerManager.SavePlayerToPrefs();
            ItemManager.SaveInvToPrefs();
        }
    }

    void OnApplicationQuit()
    {
        PlayerManager.SavePlayerToPrefs();
        ItemManager.SaveInvToPrefs();
    }

    /// <summary>
    /// Removes the handlers added in startConnectionSequence and placeListenersOnLogin, so the
    /// static events keep no reference to a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        FacebookTools.FacebookResultEvent -= FacebookTools_FacebookResultEvent;
        ConfigManager.isAllConfigParse -= connectedToServer;
        PlayerReceiver.plyBalanceChenge -= balanceChange;
    }

    void startConnectionSequence()
    {
        // Unsubscribes itself first, so the sequence runs only once even if instanceCreated fires
        // again.
        Connector.instanceCreated -= startConnectionSequence;

        FacebookTools.FacebookResultEvent += FacebookTools_FacebookResultEvent;
        ConfigManager.isAllConfigParse += connectedToServer;
        Connector._instance.RunConnectSequence(userId, userPsw);

    }

    /// <summary>
    /// On login success it drops all four authorisation handlers so that only this response is
    /// acted on. It then saves the credentials, notifies balance listeners and starts the
    /// post-login requests.
    /// </summary>
    private void plyLoginSuccessfully(int n, string p)
    {
        removeAuthorisationListeners();
        userId = n;
        userPsw = p;
        Debug.Log("Logged in success user id " + n);
        updateCashedValues();
        placeListenersOnLogin();       
    }

    /// <summary>
    /// The requests run in the numbered order, and ItemBuyHelper._instance must already exist when
    /// this is reached.
    /// </summary>
    private void placeListenersOnLogin()
    {
        if (playerLoggedIn != null)
        {
            playerLoggedIn();
        }

        PlayerReceiver.plyBalanceChenge += balanceChange;
        //4 get user friends
        FacebookTools.GetFacebook();

        FriendsManager.GetMyFriendsList();
        MessengerManager.GetMsg();

        //5 Get enabled DLC
        DLCManager.GetEnabledDLC();

        //6 Get active items
        ItemManager.GetItem(ITEM_GET_TYPE.IGT_GET_ALL);

        //7 check friend requests
        FriendsManager.GetMyInvite(PlayerManager.PlayerIdentifier());
        
        ItemBuyHelper._instance.InitializePurchasing(ConfigManager.GetProductList());

        //11 Send last purchase

        this.BetterCancelInvoke(TryToSendPurchase);
        this.BetterInvokeRepeating(TryToSendPurchase, 0f, ClientSideManager.InvokeTime);
    }

    /// <summary>
    /// Runs on every repeat tick and does nothing while the player is not authorized.
    /// </summary>
    public void TryToSendPurchase()
    {
        if (PlayerManager.isPlayerAuthorized)
        {
            ItemBuyHelper._instance.submitCashedToServer();
        }
    }

    public static void trySendDeviceToken()
    {
        if (deviceToken != string.Empty && PlayerManager.isPlayerAuthorized)
        {
            Debug.Log("Sending device token " + deviceToken);
            PlayerManager.SendAndroidToken(deviceToken);
        }
    
    }

    private void plyRegistrSuccessfully(int n, string p)
    {
        removeAuthorisationListeners();
        userId = n;
        userPsw = p;

        Debug.Log("Register success user id " + n);

        updateCashedValues();
        
        placeListenersOnLogin();
    }

    /// <summary>
    /// The arguments are ignored; any balance change is forwarded as a plain currencyBalanceChange.
    /// </summary>
    private void balanceChange(PlayerBalance type_trance, int curent_trans, BalanceType bt)
    {
        if (currencyBalanceChange != null)
        {
            currencyBalanceChange();
        }
    }

    /// <summary>
    /// On failure the whole PlayerPrefs store is cleared, including the saved config copy, and
    /// authorisation starts over through LoginPlayer.
    /// </summary>
    private void plyLoginUnSuccessfully(int error)
    {
        removeAuthorisationListeners();

        Debug.LogError("Authorisation failed");

        PlayerPrefs.DeleteAll();

        LoginPlayer();
    }

    private void plyRegistrUnSuccessfully(int error)
    {
        removeAuthorisationListeners();

        Debug.LogError("Register failed");

        PlayerPrefs.DeleteAll();

        LoginPlayer();
    }

    /// <summary>
    /// Adds one handler for each outcome. Each handler removes all four, so every new attempt must
    /// call this again, as LoginPlayer does.
    /// </summary>
    public void placeAuthorisationListeners()
    {
        PlayerReceiver.plyRegistrSuccessfully += plyRegistrSuccessfully;
        PlayerReceiver.plyLoginSuccessfully += plyLoginSuccessfully;
        PlayerReceiver.plyLoginUnSuccessfully += plyLoginUnSuccessfully;
        PlayerReceiver.plyRegistrUnSuccessfully += plyRegistrUnSuccessfully;
    }

    private void FacebookTools_FacebookResultEvent(List<string> obj)
    {
        Logger.Global.LogInfo("FacebookTools_FacebookResultEvent");
        PlayerManager.SendFriends(obj);
    }

    private void removeAuthorisationListeners()
    {
        PlayerReceiver.plyRegistrSuccessfully -= plyRegistrSuccessfully;
        PlayerReceiver.plyLoginSuccessfully -= plyLoginSuccessfully;
        PlayerReceiver.plyLoginUnSuccessfully -= plyLoginUnSuccessfully;
        PlayerReceiver.plyRegistrUnSuccessfully -= plyRegistrUnSuccessfully;
    }

    /// <summary>
    /// Runs when ConfigManager reports that all config has been parsed; startConnectionSequence
    /// subscribes it.
    /// </summary>
    public void connectedToServer()
    {
        SystemManager.GetServerDateTime();
        Debug.Log("Getting SERVER time");
    }

    /// <summary>
    /// Does nothing once the player is authorized. A saved id leads to login with the stored
    /// password and device identifier; otherwise a guest is registered. balanceChange is
    /// unsubscribed here so that the success path adds it back exactly once.
    /// </summary>
    public void LoginPlayer() //player auth
    {
        if (!PlayerManager.isPlayerAuthorized)
        {
            placeAuthorisationListeners();
            //ask about authorisation
            if (userId != -1)
            {
                PlayerManager.LoginLocalPlayer(userId, userPsw, SystemInfo.deviceUniqueIdentifier, Application.platform.ToString());
            }
            else
            {
                PlayerManager.RegistrLocalPlayerGuest(Application.platform.ToString());
            }
            ParsePositions();
            PlayerReceiver.plyBalanceChenge -= balanceChange;            
        }
    }

    /// <summary>
    /// Looks up two levels in the inventory services. Returns null when the services map, its entry
    /// for type, that entry's service map or the act key is missing.
    /// </summary>
    public static mdl_Item_Service getSubscription(OfferType type, ServiceType act)
    {
        if (ItemManager.player_inventory.services!=null &&   ItemManager.player_inventory.services.ContainsKey(type))
        {
            mdl_Services subscriptions = ItemManager.player_inventory.services[type];
            if (subscriptions != null && subscriptions.service != null && subscriptions.service.ContainsKey(act))
            {
                return subscriptions.service[act];
            }
        }
        
        return null;
    }
}
