/*
 * Sends game analytics to Unity Analytics, AppMetrica, Facebook, AppsFlyer and Firebase through
 * one lazily created instance, whose LogEvent passes each event to every provider. The static
 * match, session and conversion methods report only to Unity Analytics. A purchase goes from
 * LogPurchase(int) to a store-priced report, a per-price event, value-bucket events and
 * lifetime-total milestones, and its cost is added to the shop visit that is open.
 * RegisterForShopping/UnregisterForShopping or EnterShop/ExitShop open and close shop visits, and
 * closing a visit sends a purchase or no-purchase event. PlayerPrefs keeps login dates, reached
 * milestones, and the conversion and first-launch flags across launches.
 */
using Client;
using Client.Quality;
using Firebase.Analytics;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Receiver;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Facebook.Unity;
using Parameter = Firebase.Analytics.Parameter;
using Managers;

public class ClientAnalitics
{
    #region Events text
    /// <summary>
    /// Controls whether PrintInfo echoes events to the Unity console.
    /// </summary>
    private bool LogAnalytics = true;
    /// <summary>
    /// PlayerPrefs key for the login timestamps, joined by ';'.
    /// </summary>
    private string LOGIN_DATES = "LoginDates";
    /// <summary>
    /// PlayerPrefs key for the LTV milestone names already sent, each stored as "; name " so a
    /// lookup can match on the trailing space.
    /// </summary>
    private string PLAYER_PREFS_CONST_LTV = "LTV_EVENTS";

    /// <summary>
    /// Starts a new session by resetting the per-session match counters and stamping startTime;
    /// checkSessionStart also calls it after a long pause.
    /// </summary>
    public static void appStart()
    {
        clearOnSessionStart();
        startTime = DateTime.Now;
    }

    /// <summary>
    /// Length of a pause, in minutes, after which checkSessionStart treats resuming as a new
    /// session.
    /// </summary>
    const int minutes = 10;

    public static DateTime startTime;
    public static DateTime pauseTime;

    /// <summary>
    /// Set by matchStarted; matchAbandoned and matchCompleted subtract it from the current time to
    /// get game_time in seconds.
    /// </summary>
    public static DateTime matchStartedTime;

    /// <summary>
    /// Per-session counters that clearOnSessionStart resets; each is incremented before it is sent,
    /// so the first match of a session reports chain 1.
    /// </summary>
    public static int funMatchesInSession;
    public static int practiceMatchesInSession;
    public static int competeMatchesInSession;
    public static int matchesCompleted;

    /// <summary>
    /// Cached by logFirstLoad and 0 while this run is the first launch; on later launches the
    /// loading and first-screen events stay silent.
    /// </summary>
    public static int first_load;


    public static int last_challenge_roomID = 0;
    public static int totalPotions = 5;
    public static int totalCoins = 100;

    public static string weaponID = "Weapon_102";
    #endregion

    private static ClientAnalitics _instance;

    private AppsFlayerTracker _appsFlayer;

    /// <summary>
    /// Each construction adds another login subscription; Instance creates the object once, on
    /// first access.
    /// </summary>
    public ClientAnalitics()
    {
        PlayerReceiver.plyLoginSuccessfully += PlayerReceiver_plyLoginSuccessfully;
    }

    public static ClientAnalitics Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ClientAnalitics();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Uses the player ID as the analytics user ID and reports the current payment total. Removing
    /// the payment handler before adding it keeps repeated logins from stacking duplicate handlers.
    /// </summary>
    private void PlayerReceiver_plyLoginSuccessfully(int p_id, string pass)
    {
        SetUserID(p_id.ToString());
        LogLTV(Managers.PlayerManager.paymantData);
        Managers.PlayerManager.PaymentDataUpdated -= PlayerManager_PaymentDataUpdated;
        Managers.PlayerManager.PaymentDataUpdated += PlayerManager_PaymentDataUpdated;
    }

    /// <summary>
    /// Until this is called, AppsFlyer tracking and user-ID calls are skipped, and purchases log an
    /// error in their place.
    /// </summary>
    public void SetAppsFlayer(AppsFlayerTracker appsFlayer)
    {
        _appsFlayer = appsFlayer;
    }

    /// <summary>
    /// Tracks logins on consecutive days in PlayerPrefs. While fewer than seven dates are stored, a
    /// login on the day after the last one appends the date, and reaching 3, 5 or 7 entries sends
    /// users_3day, users_5day or users_7day. Example: two stored dates and a next-day login give
    /// days = 3, so users_3day is sent. A login on any other day changes nothing, and once seven
    /// dates are stored nothing more is recorded. With test set, the comparison uses the last login
    /// plus 10 seconds in place of one day.
    /// </summary>
    public void LogMainMenuOpen(bool test)
    {
        string savedDatesString = PlayerPrefs.GetString(LOGIN_DATES);
        DateTime nowDateTime = DateTime.UtcNow;

        if (!string.IsNullOrEmpty(savedDatesString))
        {
            string[] savedDates = savedDatesString.Split(';');
            if (savedDates.Length < 7)
            {
                DateTime lastLogin = DateTime.Parse(savedDates[savedDates.Length - 1]);
                DateTime lastLoginNextDay = lastLogin.AddDays(1);
                if (test)
                {
                    lastLoginNextDay = lastLogin.AddSeconds(10);
                }

                if (lastLoginNextDay.DayOfYear == nowDateTime.DayOfYear)
                {
                    // The new login brings the stored count to Length + 1.
                    int days = savedDates.Length + 1;
                    if (days == 3 || days == 5 || days == 7)
                    {
                        string eventName = string.Format("users_{0}day", days);
                        LogEvent(eventName, null);
                    }

                    savedDatesString = string.Join(";", new string[] { savedDatesString, nowDateTime.ToString() });
                    PlayerPrefs.SetString(LOGIN_DATES, savedDatesString);
                    PlayerPrefs.Save();
                }
            }
        }
        else
        {
            // The first call only seeds the list with the current UTC time and sends no event.
            PlayerPrefs.SetString(LOGIN_DATES, nowDateTime.ToString());
        }
    }

    public void ErrorOnConnect(string photonError, bool isNewUser)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object> { { "photonError", photonError }, {"isNewUser", isNewUser } };
        LogEvent("ErrorOnConnect", eventValues);
    }

    /// <summary>
    /// Main purchase path. It finds the shop item, reports the store-priced purchase, then sends
    /// purch_&lt;cost&gt;, the value buckets and the lifetime milestones from cost_count_r and
    /// PlayerManager.paymantData. It also records the cost in the open shop visit, if there is one,
    /// for the users_shop_purch event.
    /// </summary>
    public void LogPurchase(int itemID)
    {
        var itm = Managers.ConfigManager.getShopItemById(itemID);
        if (itm != null)
        {
            LogPurchase(itm);
            LogPurchase(itm.cost_count_r);
            LogLTVLimit(itm.cost_count_r);
            LogLTV(Managers.PlayerManager.paymantData);
            if (_lastShopping != null)
            {
                _lastShopping.Products.Add(itm.cost_count_r);
            }
        }
        else
        {
            Debug.LogError("Can't log purchase with id " + itemID + " can't find shop item");
        }
    }

    /// <summary>
    /// Uses the Android store link on Android and the iOS link on every other platform, then looks
    /// the link up in the IAP store controller's catalog.
    /// </summary>
    private void LogPurchase(mdl_Shop_Item itm)
    {
        var platform = Application.platform;
        var purchaseLink = platform == RuntimePlatform.Android ? itm.google_link : itm.ios_link;
        var storeProduct = ItemBuyHelper.m_StoreController.products.WithID(purchaseLink);
        if (storeProduct != null)
        {
            LogPurchase(storeProduct, purchaseLink);
        }
        else
        {
            Debug.LogError("Can't log purchase because can't find store product link: " + purchaseLink);
        }
    }

    private void PlayerManager_PaymentDataUpdated(float obj)
    {
        LogLTV(obj);
    }

    /// <summary>
    /// Reports the store's localized price and currency to AppMetrica, Facebook and AppsFlyer. The
    /// AppMetrica payload uses the currency code itself as the key, e.g. { "USD": "0.99" }. If
    /// Facebook or AppsFlyer isn't ready, that provider is skipped and an error is logged.
    /// </summary>
    private void LogPurchase(UnityEngine.Purchasing.Product storeProduct, string purchaseLink)
    {
        float revenue = (float)storeProduct.metadata.localizedPrice;
        string currency = storeProduct.metadata.isoCurrencyCode;

        Dictionary<string, object> eventValues;

        eventValues = new Dictionary<string, object> { { currency, revenue.ToString() } };
        AppMetrica.Instance.ReportEvent("Purchase", eventValues);

        if (FB.IsInitialized)
        {
            Dictionary<string, object> fbparams = new Dictionary<string, object>();
            fbparams.Add("mygame_packagename", purchaseLink);
            FB.LogPurchase(revenue, currency, fbparams);
        }
        else
        {
            Debug.LogError("fb does not initialized!!! Cann't log purchase " + purchaseLink);
        }

        var appsFlyerEventValues = new Dictionary<string, string>
          {
            { "af_currency" , currency },
            { "af_revenue" , revenue.ToString() },
            { "af_quantity" , "1" }
          };
        if (_appsFlayer != null)
        {
            _appsFlayer.TrackEvent("af_purchase", appsFlyerEventValues);
        }
        else
        {
            Debug.LogError("appsFlyer does not initialized!!! Cann't log purchase " + purchaseLink);
        }

        PrintInfo("purchase", eventValues);
    }
    /// <summary>
    /// Sets the same ID in AppsFlyer (when attached), AppMetrica, Unity Analytics and Firebase.
    /// </summary>
    public void SetUserID(string userID)
    {
        if (_appsFlayer != null)
        {
            _appsFlayer.SetUserID(userID);
        }
        AppMetrica.Instance.SetUserProfileID(userID);
        Analytics.SetUserId(userID);
        FirebaseAnalytics.SetUserId(userID);
    }
    /// <summary>
    /// Sends one event to Unity Analytics, AppMetrica, Facebook (when initialized), AppsFlyer (when
    /// attached) and Firebase, then echoes it to the console. An exception from any provider ends
    /// the call at that point, so providers later in the order miss the event and only a generic
    /// error is logged.
    /// </summary>
    public void LogEvent(string eventName, Dictionary<string, object> dct)
    {
        try
        {
            Analytics.CustomEvent(eventName, dct);
            AppMetrica.Instance.ReportEvent(eventName, dct);
            if (FB.IsInitialized)
            {
                FB.LogAppEvent(eventName, null, dct);
            }

            // AppsFlyer takes string values, so null values become empty strings, and a missing or
            // empty dictionary is replaced by a single placeholder pair.
            if (_appsFlayer != null)
            {
                var eventValues = new Dictionary<string, string>
                {
                    { "empty" , "0" }
                };
                if (dct != null && dct.Count > 0)
                {
                    eventValues = dct.ToDictionary(k => k.Key, k => k.Value == null ? string.Empty : k.Value.ToString());
                }
                _appsFlayer.TrackEvent(eventName, eventValues);
            }

            if (dct != null)
            {
                // Firebase receives each value as a string parameter, in the dictionary's
                // enumeration order.
                var parameters = new Parameter[dct.Count];
                int i = 0;
                foreach (KeyValuePair<string, object> kvp in dct)
                {
                    parameters[i] = new Parameter(kvp.Key, kvp.Value.ToString());
                    i++;
                }
                FirebaseAnalytics.LogEvent(eventName, parameters);
            }
            else
            {
                FirebaseAnalytics.LogEvent(eventName);
            }

            PrintInfo(eventName, dct);
        }
        catch
        {
            Debug.LogError("Exeption during log event");
        }
    }

    /// <summary>
    /// Builds one bold header followed by every key/value pair and prints it as a warning, which
    /// makes it stand out in the Unity console.
    /// </summary>
    private void PrintInfo(string eventName, Dictionary<string, object> dct)
    {
        if (LogAnalytics)
        {
            string stg = string.Format("<b>ClientAnalitics: Log event with name {0}</b>", eventName);

            if (dct != null)
            {
                foreach (var d in dct)
                {
                    stg = string.Format("{0} param name {1} and value: {2} ", stg, d.Key, d.Value);
                }
            }
            Debug.LogWarning(stg);
        }
    }

    /// <summary>
    /// The event name carries the price itself, e.g. 4.99 gives purch_4.99, and the price is
    /// repeated under VALUE.
    /// </summary>
    private void LogPurchase(float price)
    {
        string ltvName = string.Format("purch_{0}", price);
        var values = new Dictionary<string, object>() { { "VALUE", price.ToString() } };
        LogEvent(ltvName, values);
    }
    /// <summary>
    /// Lifetime-spend milestones. The loop walks 100, 50, 20, 10, 5 from the top, logs only the
    /// largest one reached that isn't already recorded, then stops, so each call sends at most one
    /// event. Example: an amount of 23 with nothing recorded logs user_purchtotal_20, and a later
    /// call with 23 skips 20 and logs user_purchtotal_10. Amounts under 5 log nothing.
    /// </summary>
    public void LogLTV(float amount)
    {
        if (amount >= 5f)
        {
            int[] sublimits = { 100, 50, 20, 10, 5 };

            for (int i = 0; i < sublimits.Length; i++)
            {
                if (amount >= sublimits[i])
                {
                    string events = PlayerPrefs.GetString(PLAYER_PREFS_CONST_LTV);
                    string ltvName = string.Format("user_purchtotal_{0}", sublimits[i]);

                    // The trailing space in the lookup keeps user_purchtotal_5 from matching
                    // inside user_purchtotal_50.
                    if ((!string.IsNullOrEmpty(events) && !events.Contains(ltvName + " ")) || string.IsNullOrEmpty(events))
                    {
                        var values = new Dictionary<string, object>() { { "VALUE", amount.ToString() } };
                        LogEvent(ltvName, values);
                        events += string.Format("; {0} ", ltvName);
                        PlayerPrefs.SetString(PLAYER_PREFS_CONST_LTV, events);

                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits one purchase into 50/20/10/5 buckets, largest first, and logs one user_purchvalue_N
    /// event for each bucket used, each carrying the full cost. Example: 37 gives no 50, one 20 (17
    /// left), one 10 (7 left) and one 5 (2 left), so three events are sent. A remainder under 5 is
    /// dropped, and costs under 5 log nothing.
    /// </summary>
    private void LogLTVLimit(float realCost)
    {
        float cost = realCost;
        int[] limits = { 50, 20, 10, 5 };

        if(cost >= 5f)
        {
            for(int i = 0; i < limits.Length; i++)
            {
                int count = Mathf.FloorToInt(cost / limits[i]);
                for(int j = 0; j < count; j++)
                {
                    string ltvLimitName = string.Format("user_purchvalue_{0}", limits[i]);
                    var values = new Dictionary<string, object>() { { "VALUE", realCost.ToString() } };
                    LogEvent(ltvLimitName, values);
                }

                cost -= limits[i] * count;
            }
        }
    }

    /// <summary>
    /// Sends player_converted to Unity Analytics once, guarded by a PlayerPrefs flag that persists
    /// across launches.
    /// </summary>
    public static void purchaiseSuccesfull(string productIdentifier)
    {
        if (PlayerPrefs.GetInt("player_converted", 0) == 0)
        {
            PlayerPrefs.SetInt("player_converted", 1); ;

            Dictionary<string, object> eventValues = new Dictionary<string, object>() { { "tier id", productIdentifier } };
            Analytics.CustomEvent("player_converted", eventValues);
        }
    }

    /// <summary>
    /// Call on resume after wasPaused; a pause of 10 minutes or more starts a new session.
    /// pauseTime defaults to DateTime.MinValue, so a call before any pause also restarts the
    /// session.
    /// </summary>
    public static void checkSessionStart()
    {
        if ((DateTime.Now - pauseTime).TotalMinutes >= minutes)
        {
            appStart();
        }
    }

    public static void wasPaused()
    {
        pauseTime = DateTime.Now;
    }

    public static void clearOnSessionStart()
    {
        funMatchesInSession = 0;
        practiceMatchesInSession = 0;
        competeMatchesInSession = 0;
        matchesCompleted = 0;
    }

    public enum Result
    {
        win,
        fail,
        na
    }
    public enum Reason
    {
        manual_exit,
        internet_maulfunction,
        suspend
    }

    /// <summary>
    /// Counts compete matches; matchCompleted reports this counter as its chain value.
    /// </summary>
    public static void competeMatchCompleted(Result res, int score)
    {
        competeMatchesInSession++;
        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
        {"result" , res.ToString()},
        {"score" , score.ToString()},
        {"chain" , competeMatchesInSession.ToString()}
        };
    }

    /// <summary>
    /// Stamps matchStartedTime for the later abandon and complete events, and sends the local start
    /// time as HH:mm with the competitor count.
    /// </summary>
    public static void matchStarted(int competitors)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        matchStartedTime = DateTime.Now;
        eventValues.Add("time", DateTime.Now.ToString("HH:mm"));
        eventValues.Add("competitors", competitors.ToString());

        Analytics.CustomEvent("match_stared", eventValues);
    }

    public static void matchAbandoned(Reason rsn, int score, int competitors)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
            {"reason" , rsn.ToString()},
            {"score" , score.ToString()},
            {"competitors" , competitors.ToString()},
            {"game_time" , (DateTime.Now - matchStartedTime).TotalSeconds.ToString()}
        };
        Analytics.CustomEvent("match_abandoned", eventValues);
    }

    public static void matchCompleted(Result res, int score, int competitors)
    {
        matchesCompleted++;
        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
        {"result" , res.ToString() },
        {"score" , score.ToString()},
        {"chain", competeMatchesInSession.ToString()},
        {"competitors" , competitors.ToString()},
        {"game_time" , (DateTime.Now - matchStartedTime).TotalSeconds.ToString()}
        };
        Analytics.CustomEvent("match_completed", eventValues);

    }
    public static void practicePositionsCompleted(Result res, int score)
    {
        practiceMatchesInSession++;
        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
        {"result" , res.ToString() },
        {"score" , score.ToString()},
        {"chain" , practiceMatchesInSession.ToString()}
        };
        Analytics.CustomEvent("practice_match_completed", eventValues);
    }

    public static void funMatchCompleted(Result res, int score)
    {
        funMatchesInSession++;
        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
        {"result" , res.ToString() },
        {"score" , score.ToString()},
        {"chain" , funMatchesInSession.ToString()}
        };
        Analytics.CustomEvent("fun_match_completed", eventValues);
    }

    /// <summary>
    /// Reads the persistent first-launch flag into first_load. On the first launch only, it sends
    /// first_app_launch with date, language and system-language fields, then sets the flag; the
    /// cached value stays 0 for the rest of that run.
    /// </summary>
    public static void logFirstLoad()
    {
        first_load = PlayerPrefs.GetInt("first_load_application", 0);
        if (first_load == 0)
        {
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("date", DateTime.Now.ToString("yy:MM:dd"));
            eventValues.Add("language", "en");
            eventValues.Add("locale", Application.systemLanguage.ToString());

            Analytics.CustomEvent("first_app_launch", eventValues);

            PlayerPrefs.SetInt("first_load_application", 1);
        }
    }

    /// <summary>
    /// Fires only during the first launch's run. logFirstLoad must run earlier, because first_load
    /// starts at 0 and this would otherwise fire on every launch.
    /// </summary>
    public static void logLoadingScreen()
    {
        if (first_load == 0)
        {
            Analytics.CustomEvent("loading_screen_seen");
        }
    }

    public static void logFirstScreenSeen()
    {
        if (first_load == 0)
        {
            Analytics.CustomEvent("first_screen_seen");
        }
    }

    /// <summary>
    /// Multiplies time by 0.001 before sending, e.g. 2500 becomes 2.5, under the event
    /// LoadingTime_&lt;place&gt;.
    /// </summary>
    public void LoadingTime(string place, float time)
    {
        var values = new Dictionary<string, object>() { { "time", time * 0.001f } };
        LogEvent("LoadingTime_" + place, values);
    }

    public void TestCDN(bool result)
    {
        // A bool formats as True or False, giving test_CDN_True or test_CDN_False.
        string eventname = string.Format("test_CDN_{0}", result);
        LogEvent(eventname, null);
    }

    public void MainMenuChallenge()
    {
        LogEvent("Main_menu_tourneys", null);
    }

    /// <summary>
    /// The tournament events put the room ID in the event name, so each room has its own event
    /// name.
    /// </summary>
    public void ChallengeEnter(string roomID)
    {
        string eventname = "tourneys_entry_" + roomID;
        LogEvent(eventname, null);
    }

    public void ChallengeLeaderbord(string roomID)
    {
        string eventname = "tourneys_leaderboard_" + roomID;
        LogEvent(eventname, null);
    }

    public void ChallengePrize(string roomID)
    {
        string eventname = "tourneys_prizes_" + roomID;
        LogEvent(eventname, null);
    }

    public void ChallengeReentry(string roomID)
    {
        string eventname = "tourneys_reentry_" + roomID;
        LogEvent(eventname, null);
    }

    public void ChallengePrematch(string roomID)
    {
        string eventname = string.Format("tourney_{0}_prematch", roomID);
        LogEvent(eventname, null);
    }

    public void ChallengePrematchLeave(string roomID)
    {
        string eventname = string.Format("tourney_{0}_prematch_leave", roomID);
        LogEvent(eventname, null);
    }

    public void ChallengePostmatch(string roomID)
    {
        string eventname = string.Format("tourney_{0}_postmatch", roomID);
        LogEvent(eventname, null);
    }

    public void ChallengePostmatchNext(string roomID)
    {
        string eventname = string.Format("tourney_{0}_postmatch_next", roomID);
        LogEvent(eventname, null);
    }

    public void ChallengePostmatchNextCoins(string roomID)
    {
        string eventname = string.Format("tourney_{0}_postmatch_nextcoins", roomID);
        LogEvent(eventname, null);
    }

    public void MainMenuQuests()
    {
        LogEvent("main_menu_quests", null);
    }

    public enum ShopPlaces
    {
        None,
        MainMenuChips,
        MainMenuCoins,
        ProshopChips,
        ProshopCoins,
        ProshopPromo,
        MainMenuPromo,
        MainMenuSpin,
        NotEnoughChips,
        NotEnoughCoins,
        EventPromo,
        EventSpin
    }

    /// <summary>
    /// One open shop visit: the place where it was opened and the cost of each purchase made during
    /// it.
    /// </summary>
    private class LastShopping
    {
        public ShopPlaces Shop;
        public List<float> Products = new List<float>();
    }

    public enum QualityAccording
    {
        None,
        Accord,
        Better,
        Worse
    }

    /// <summary>
    /// The shop window currently registered; Empty (no type and ShopPlaces.None) means no window is
    /// registered.
    /// </summary>
    struct RegisteredWindow
    {
        public Type WindowType;
        public ShopPlaces PlaceType;

        public static RegisteredWindow Empty
        {
            get
            {
                return _empty;
            }
        }

        public bool IsEmpty()
        {
            return WindowType == null && PlaceType == ShopPlaces.None;
        }

        private static readonly RegisteredWindow _empty = new RegisteredWindow { WindowType = null, PlaceType = ShopPlaces.None };
    }

    /// <summary>
    /// At most one window registration and one shop visit are tracked at a time.
    /// </summary>
    private RegisteredWindow _currentWindow = RegisteredWindow.Empty;
    private LastShopping _lastShopping;

    /// <summary>
    /// Registering a window closes the previous window's visit, if any, and opens a visit for the
    /// new place.
    /// </summary>
    public void RegisterForShopping(Type windowType, ShopPlaces placeType)
    {
        if (!_currentWindow.IsEmpty())
        {
            ExitShop(_currentWindow.PlaceType);
        }

        _currentWindow.WindowType = windowType;
        _currentWindow.PlaceType = placeType;

        EnterShop(_currentWindow.PlaceType);
    }

    /// <summary>
    /// Only the window type that registered can close the visit; calls from other window types are
    /// ignored.
    /// </summary>
    public void UnregisterForShopping(Type windowType)
    {
        if (!_currentWindow.IsEmpty() && _currentWindow.WindowType == windowType)
        {
            ExitShop(_currentWindow.PlaceType);
            _currentWindow = RegisteredWindow.Empty;
        }
    }

    /// <summary>
    /// Opening a visit first closes any visit still open, so that visit's purchase or no-purchase
    /// event is sent before the new visit starts.
    /// </summary>
    public void EnterShop(ShopPlaces place)
    {
        if (_lastShopping != null)
        {
            ExitShop(_lastShopping);
        }
        _lastShopping = new LastShopping { Shop = place };
    }

    /// <summary>
    /// If the place matches the open visit, that visit is closed. Otherwise EnterShop closes any
    /// open visit, and an empty visit for this place is created and closed at once, sending a
    /// no-purchase event. In both cases no visit stays open afterwards.
    /// </summary>
    public void ExitShop(ShopPlaces place)
    {
        if (_lastShopping != null && place == _lastShopping.Shop)
        {
            ExitShop(_lastShopping);
        }
        else
        {
            EnterShop(place);
            ExitShop(_lastShopping);
        }
        _lastShopping = null;
    }

    /// <summary>
    /// Event promo and spin places use event-specific names. If the visit had purchases, the costs
    /// go out as VALUE0, VALUE1, ... in purchase order; otherwise a no-purchase event with no
    /// parameters is sent.
    /// </summary>
    private void ExitShop(LastShopping shopping)
    {
        if(shopping != null)
        {
            string eventName;
            var isEvent = shopping.Shop == ShopPlaces.EventPromo ||
                          shopping.Shop == ShopPlaces.EventSpin;
            Dictionary<string, object> values = null;
            if (shopping.Products.Count > 0)
            {
                eventName = isEvent ? "users_event_purch" : "users_shop_purch";
                values = new Dictionary<string, object>();
                for (int productIndex = 0; productIndex < shopping.Products.Count; productIndex++)
                {
                    values.Add("VALUE"+productIndex, shopping.Products[productIndex]);
                }
            }
            else
            {
                eventName = isEvent ? "users_event_nopurch" : "users_shop_nopurch";
            }
            LogEvent(eventName, values);
        }
    }

    public void LogQualityAccording(QualityAccording value)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("value", value.ToString());
        LogEvent("QualityAccording", eventValues);
    }

    public void LogDeviceQuality(LevelOfQuality quality, string deviceModel, string reason)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("quality", quality.ToString());
        eventValues.Add("deviceModel", deviceModel);
        eventValues.Add("reason", reason);
        LogEvent("DeviceQuality", eventValues);
    }

    public void LogQualityProblem(string deviceModel, LevelOfQuality quality)
    {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("quality", quality.ToString());
        eventValues.Add("deviceModel", deviceModel);
        LogEvent("QualityProblem", eventValues);
    }

    /// <summary>
    /// Runs the purchase analytics chain with given numbers in place of a shop item. cost feeds
    /// purch_, the bucket events and the open visit, and all is passed as the lifetime total.
    /// </summary>
    public void TestPurchase(float cost, float all)
    {
        Debug.LogError(PlayerManager.paymantData);
        LogPurchase(cost);
        LogLTVLimit(cost);
        LogLTV(all);
        if (_lastShopping != null)
        {
            _lastShopping.Products.Add(cost);
        }
    }
}
