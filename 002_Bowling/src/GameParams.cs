/*
 * Holds the bowling game's shared static configuration and fills it once, in the static
 * constructor, the first time GameParams is used. It loads the game mode and per-mode settings
 * from CrossPrefs, and builds split definitions, oil patterns and per-ball-type friction tables
 * from text assets supplied by Director.Instance.DataObject. Callers read and change the mode and
 * settings through GameParams, which saves each change and raises gameModeChanged or
 * locationChange for listeners. Throw trajectories are cached in memory by trajectory type and
 * ball id, and can be written to and restored from PlayerPrefs. SplitWithState and
 * SplitSessionInfo record which splits were played in a session and pack the session, with player
 * name, avatar and frames, into one byte array stored under Application.persistentDataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System;
using System.Globalization;
using Client.Core;

/// <summary>
/// Every member is static, so these values are shared by the whole program; the static constructor
/// fills most of them before the first access.
/// </summary>
public static class GameParams
{
    /// <summary>
    /// Cache of saved throws with at most one entry per pair of trajectory type and ball id;
    /// saveTrajectory keeps that pairing unique and loadTrajectoryPrefs replaces the whole list.
    /// </summary>
    private static List<BallTrajectory> trajectoryTraj = new List<BallTrajectory>();

    public const int MAX_RACKSPOT_SLOT_COUNT = 10;
    public const int MIN_RACKSPOT_SLOT_COUNT = 5;
    public static float MAX_TILT = 90;
    /// <summary>
    /// Starts equal to MAX_RACKSPOT_SLOT_COUNT, so 10, but as a static field it can be changed at
    /// run time.
    /// </summary>
    public static int MAX_STATS = MAX_RACKSPOT_SLOT_COUNT;
    public static float MAX_ANGLE = 90f;
    public static float MAX_RPM = 2000f;

    public static GameType gameTypePl = GameType.ONE_PLAYER;

    public static string startMovie = "bowling_tutorial_v2.mp4";

    public static float roadLenght = 19.05489f;

    /// <summary>
    /// Raised only by the playerLocation setter.
    /// </summary>
    public static event System.Action locationChange;
    public static Quaternion adjustTexture = Quaternion.Euler(0, 90, 0);
    public static Quaternion adjustTextureAfter = Quaternion.Euler(90, 0, 0);

    private static PLAYER_STATE _playerLocation = PLAYER_STATE.AIMING;

    /// <summary>
    /// Each assignment raises locationChange, even when the new value equals the old one, so
    /// listeners must tolerate repeats.
    /// </summary>
    public static PLAYER_STATE playerLocation
    {
        get
        {
            return _playerLocation;
        }
        set
        {
            _playerLocation = value;

            if (locationChange != null)
                locationChange();
        }
    }

    /// <summary>
    /// Raised only by setGameModeSubmode; setSubmode does not raise it.
    /// </summary>
    public static event System.Action gameModeChanged;

    public static float LENGHT_INFLUENCE = 2f;
    public static float HOOK_INFLUENCE = 2f;

    public static float MIN_LENGHT = 1f;
    public static float MAX_LENGHT = 10f;

    public static float MAX_HOOK = 10f;
    public static float MIN_HOOK = 1f;

    public static float MAX_BOUNCE_BALL = 1f;
    public static float MIN_BOUNCE_BALL = 0.5f;

    public static float MAX_BOUNCE_PIN = 1f;
    public static float MIN_BOUNCE_PIN = 0.5f;

    public static float MIN_VELOCITY = 15f; // mph
    public static float MAX_VELOCITY = 35f; // mph

    public static float FOUL_ALLOWENCE_MIN = 0f; // sm from the line
    public static float FOUL_ALLOWENCE_MAX = 2f;

    public static float MIN_WEIGHT = 8f;
    public static float MAX_WEIGHT = 17f;
    
    public static int FRAME_10 = 12;
    public static int FRAME_5 = 7;
    public static GAME_TYPE gameType = GAME_TYPE.GT_Bowling;

    /// <summary>
    /// The order matters: loadGameMode runs before loadSettings, and oilMaps must be assigned
    /// before loadOilMap walks it. An exception here, such as a missing XML attribute or a
    /// malformed number, makes GameParams unusable for the rest of the run, because a failed static
    /// constructor is not run again.
    /// </summary>
    static GameParams()
    {
        loadGameMode();
        loadSettings();
        ParseSplits();

        oilMaps = loadOilMapsFromXML();
        
        loadOilMap();

        // Indexes 0, 1 and 2 hold REGULAR, REACTIVE and PROACTIVE, and are paired below with the
        // three ball text assets in the same order.
        ballOilMatrix = new BallOilHeight[3];
        ballOilMatrix[0] = new BallOilHeight();
        ballOilMatrix[0].ballType = BallTypes.REGULAR;
        ballOilMatrix[1] = new BallOilHeight();
        ballOilMatrix[1].ballType = BallTypes.REACTIVE;
        ballOilMatrix[2] = new BallOilHeight();
        ballOilMatrix[2].ballType = BallTypes.PROACTIVE;

        regBallsTxt = Director.Instance.DataObject.RegBalls;
        reactBallsTxt = Director.Instance.DataObject.ReactBalls;
        proBallsTxt = Director.Instance.DataObject.ProBalls;

        ParseBallOil(regBallsTxt, ballOilMatrix[0]);
        ParseBallOil(reactBallsTxt, ballOilMatrix[1]);
        ParseBallOil(proBallsTxt, ballOilMatrix[2]);

        // Subscriptions are loaded here only if nothing has loaded them yet.
        if (Subscription.Subscriptions == null)
            Subscription.loadSubscriptions();

        GlobalStatistics.Load();
        isOnlineMode = loadOnlineMode();
    }

    /// <summary>
    /// Sets mode and submode together, saves the mode and only then notifies gameModeChanged
    /// listeners, so listeners already see both new values.
    /// </summary>
    public static void setGameModeSubmode(GameModes mode, GameSubMode mode1)
    {
        gameMode = mode;
        gameSubMode = mode1;

        // Only the mode is saved; after a restart gameSubMode is back at its field default of
        // MODE1.
        saveGameMode();

        if (gameModeChanged != null)
            gameModeChanged();
    }

    /// <summary>
    /// Unlike setGameModeSubmode this raises no gameModeChanged event, and saveGameMode again
    /// stores only the mode, not the submode.
    /// </summary>
    public static void setSubmode(GameSubMode mode1)
    {
        gameSubMode = mode1;
        saveGameMode();
    }

    private static void saveGameMode()
    {
        CrossPrefs.SetInt("bowling_game_mode", (int)gameMode);
    }

    private static void loadGameMode()
    {
        // When the key is absent, the default integer 4 is cast to GameModes.
        gameMode = (GameModes)CrossPrefs.GetInt("bowling_game_mode", 4);
    }

    public static GameModes getGameMode()
    {
        return gameMode;
    }

    public static GameModes getPrevGameMode()
    {
        return prevGameMode;
    }

    /// <summary>
    /// NONE is ignored, so prevGameMode always holds a real mode and can stand in for gameMode
    /// while gameMode is NONE.
    /// </summary>
    public static void setPrevGameMode(GameModes g)
    {
        if (g != GameModes.NONE)
            prevGameMode = g;
    }

    public static GameSubMode getGameSubMode()
    {
        return gameSubMode;
    }

    /// <summary>
    /// While gameMode is NONE, the value comes from prevGameMode's table. Enum values are used
    /// directly as array indexes, so GameModes must run from 0 upward without gaps, because
    /// loadSettings sizes allSettings by the enum's count.
    /// </summary>
    public static int GetSetting(SettingType type)
    {
        if (gameMode == GameModes.NONE)
            return allSettings[(int)prevGameMode].settings[(int)type];
        else
            return allSettings[(int)gameMode].settings[(int)type];
    }

    public static void SetSetting(SettingType type, int val)
    {
        // Settings whose enum name begins with G_ are global: the value is written into every
        // mode's table and each table is saved, so G_SOUNDS changes for FUN, TRAIN and all other
        // modes at once. Other settings touch only the current mode, or prevGameMode while the
        // mode is NONE.
        if (type.ToString().StartsWith("G_"))
        {
            for (int i = 0; i < allSettings.Length; ++i)
            {
                allSettings[i].settings[(int)type] = val;
                allSettings[i].saveState((GameModes)i);
            }
        }
        else
        {          
            if (gameMode == GameModes.NONE)
            {
                allSettings[(int)prevGameMode].settings[(int)type] = val;
                allSettings[(int)prevGameMode].saveState(prevGameMode);
            }
            else
            {
                allSettings[(int)gameMode].settings[(int)type] = val;
                allSettings[(int)gameMode].saveState(gameMode);
            }
        }
    }

    /// <summary>
    /// Returns at most count characters from the start of src; for example, count 3 and "Bowler 1"
    /// give "Bow". A null src comes back as null, and a negative count makes Substring throw for
    /// any non-null src.
    /// </summary>
    public static string trimStringTo(int count, string src)
    {
        if (src != null)
        {
            if (src.Length > count)
                return src.Substring(0, count);
            else
                return src;
        }
        return src;

    }



    /// <summary>
    /// Reads every oil element of the OilDescription XML. Each element must carry all six
    /// attributes, because Value is read on each and a missing one ends in a
    /// NullReferenceException. The query is deferred and runs in the foreach below.
    /// </summary>
    static OilMapClass[] loadOilMapsFromXML()
    {
        TextAsset ta = Director.Instance.DataObject.OilDescription;

        TextReader tr = new StringReader(ta.text);
        XDocument xdoc = XDocument.Load(tr);
        var result = from lv1 in xdoc.Descendants("oil")
                     select new
                     {
                         name = lv1.Attribute("name").Value,
                         lenght = lv1.Attribute("lenght").Value,
                         longOilName = lv1.Attribute("longOilName").Value,
                         oilDescription = lv1.Attribute("oilDescription").Value,
                         volume = lv1.Attribute("volume").Value,
                         oilMatrix = lv1.Attribute("oilMatrix").Value
                     };


        List<OilMapClass> oilMapsXML = new List<OilMapClass>();
        foreach (var item in result)
        {
            OilMapClass map = new OilMapClass();
            map.name = item.name;
            // float.Parse uses the invariant culture, so the data must use '.' as the decimal
            // separator.
            map.lenght = float.Parse(item.lenght, CultureInfo.InvariantCulture);
            map.longOilName = item.longOilName;
            map.oilDescription = item.oilDescription;
            map.volume = float.Parse(item.volume, CultureInfo.InvariantCulture);

            // The oilMatrix attribute is matched against OilName in DataObject.OilDatas. If
            // several match, the last one wins; if none match, map.oilMatrix stays null and is
            // passed on as null to the parser called from loadOilMap.
            var oilMatrixList = Director.Instance.DataObject.OilDatas;
            TextAsset ta1 = null;
            for (int i = 0; i < oilMatrixList.Count; i++)
            {
                if (oilMatrixList[i].OilName == item.oilMatrix)
                {
                    ta1 = oilMatrixList[i].TextAsset;
                }
            }
            map.oilMatrix = ta1;
            oilMapsXML.Add(map);
        }
        return oilMapsXML.ToArray();
    }

    static void loadSettings()
    {
        // One GameSettings per GameModes value, indexed by the enum's integer value; defaults are
        // applied first, then loadState overrides them with whatever was saved for that mode.
        allSettings = new GameSettings[System.Enum.GetValues(typeof(GameModes)).Length];
        for (int i = 0; i < allSettings.Length; i++)
        {
            allSettings[i] = new GameSettings();
            allSettings[i].defaultsFor((GameModes)i);
            allSettings[i].loadState((GameModes)i);
        }
    }

    /// <summary>
    /// Answers whether a setting may be changed in the current mode, using prevGameMode while the
    /// mode is NONE. G_SOUNDS, SHOW_OIL_PATTERN and the listed G_ display settings are allowed in
    /// every mode. Any setting or mode without a case, and any case that breaks out of its switch,
    /// reaches the final return false.
    /// </summary>
    public static bool allowedSettingChange(SettingType setting)
    {
        GameModes mode = getGameMode();
        if (mode == GameModes.NONE)
            mode = getPrevGameMode();


      

        switch (setting)
        {
            case SettingType.G_SOUNDS:
                {
                    return true;
                }
            case SettingType.CHANGE_LANE:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                // In FUN and TUTORIAL the lane can be changed only in a one-player
                                // game; a GameType other than these two breaks out and ends as
                                // false.
                                switch (GameParams.gameTypePl)
                                {
                                    case GameType.ONE_PLAYER:
                                        return true;
                                    case GameType.TWO_PLAYER:
                                        return false;
                                }
                            }
                            break;
                        case GameModes.TRAIN:
                            {
                                return true;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return true;
                            }
                    }
                }
                break;

            case SettingType.LIFT_BUMPERS:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                return true;
                            }
                        case GameModes.TRAIN:
                            {
                                return true;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return false;
                            }
                    }
                }
                break;

            case SettingType.CHANGE_OIL:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                return true;
                            }
                        case GameModes.TRAIN:
                            {
                                return true;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return true;
                            }
                    }
                }
                break;
            case SettingType.OFF_CROSSOVER:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                return true;
                            }
                        case GameModes.TRAIN:
                            {
                                return true;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return false;
                            }
                    }
                }
                break;
            // Of the listed modes, only TRAIN allows this.
            case SettingType.CORE_STATE:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                return false;
                            }
                        case GameModes.TRAIN:
                            {
                                return true;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return false;
                            }
                    }
                }
                break;
            case SettingType.SHOW_OIL_PATTERN:
                {
                    return true;
                }
            // Of the listed modes, only FUN and TUTORIAL allow this.
            case SettingType.FRAME_COUNT:
                {
                    switch (mode)
                    {
                        case GameModes.FUN:
                        case GameModes.TUTORIAL:
                            {
                                return true;
                            }
                        case GameModes.TRAIN:
                            {
                                return false;
                            }
                        case GameModes.COMPETE:
                            {
                                return false;
                            }
                        case GameModes.HOTSPLITS:
                            {
                                return false;
                            }
                    }
                }
                break;

                case SettingType.G_SHOW_TRAJECTORY:
                {
                    return true;
                }

            case SettingType.G_SHOW_BALLINFO:
                {
                    return true;
                }

            case SettingType.G_SCORE_TYPE:
                {
                    return true;
                }

            case SettingType.G_LEFT_HAND:
                {
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Public and indexed by (int)GameModes; writing to it directly skips the saveState calls that
    /// SetSetting makes.
    /// </summary>
    public static GameSettings[] allSettings;

    /// <summary>
    /// Builds or restores every oil map in order; oilMaps must already be assigned.
    /// </summary>
    public static void loadOilMap()
    {
        for (int i = 0; i < oilMaps.Length; i++)
        {
            loadOilMap(i);
        }
    }

    /// <summary>
    /// Passes the map's own m_oil_map_oil by ref, so the parser can allocate it on the first call
    /// and refill it from the backup on later calls.
    /// </summary>
    public static void loadOilMap(int i)
    {
        ParseOilMapJalmeria(oilMaps[i].oilMatrix, ref oilMaps[i].m_oil_map_oil, oilMaps[i]);
    }

    /// <summary>
    /// First and second dimension of every oil map array, and of its backup.
    /// </summary>
    public static int OIL_MAP_WIDTH = 39;
    public static int OIL_MAP_LENGTH = 240;

    public static int loadOnlineMode()
    {
        // Returns 1 when no value has been stored yet.
        return CrossPrefs.GetInt("online_mode", 1);
    }

    public static void saveOnlineMode()
    {
        CrossPrefs.SetInt("online_mode", GameParams.isOnlineMode);
    }

    static GameModes gameMode = GameModes.FUN;
    static GameSubMode gameSubMode = GameSubMode.MODE1;
    static GameModes prevGameMode = GameModes.FUN;

    public static string hotSpPositions = "DailyCash_matrix";

    static TextAsset regBallsTxt;
    static TextAsset reactBallsTxt;
    static TextAsset proBallsTxt;
    static TextAsset splitsTxt;
    static TextAsset hotSpTxt;

    /// <summary>
    /// Fills one ball type's friction table from ';'-separated rows in invariant-culture format.
    /// There is one row per friction slot, and each row needs one value per oilToFriction entry.
    /// Row i is written to index 20 - i, so the file is stored in reverse: the first line lands in
    /// friction[20] and the 21st line in friction[0].
    /// </summary>
    static void ParseBallOil(TextAsset file, BallOilHeight ballOil)
    {
        string[] lines = file.text.Split('\n');

        for (int i = 0; i < ballOil.oilToFriction[0].friction.Length; i++)
        {
            string[] values = lines[i].Split(';');

            for (int j = 0; j < ballOil.oilToFriction.Length; j++)
            {
                float val = float.Parse(values[j], CultureInfo.InvariantCulture);
                ballOil.oilToFriction[j].friction[20 - i] = val;
            }
        }
    }

    /// <summary>
    /// On the first call for a map, this parses the text into the array and copies the result to
    /// the map's backup. On later calls it skips parsing and resets the array from the backup.
    /// </summary>
    public static void ParseOilMap(TextAsset oilMatrix, ref float[,] m_oil_map, OilMapClass oilMap)
    {
        if (oilMap.m_oil_map_oil_backup == null)
        {
            m_oil_map = new float[OIL_MAP_WIDTH, OIL_MAP_LENGTH];
            oilMap.m_oil_map_oil_backup = new float[OIL_MAP_WIDTH, OIL_MAP_LENGTH];

            string[] lines = oilMatrix.text.Split('\n');

            for (int j = 0; j < OIL_MAP_WIDTH; j++)
            {
                string[] values = lines[j].Split(';');
                int counter = 0;

                // Each row is a sequence of length;value pairs. A pair fills round(length / 0.25)
                // consecutive cells, so 2.5;0.3 fills 10 cells with 0.3 and advances counter by
                // 10; an empty field ends the row. The lengths in a row must add up to no more
                // than 60, because 240 cells of 0.25 span 60 units.
                for (int i = 0; i < values.Length; i += 2)
                {
                    if (values[i] == string.Empty)
                        break;


                    float lenght = float.Parse(values[i]);
                    float val = float.Parse(values[i + 1]);

                    int count = Mathf.RoundToInt(lenght / 0.25f);

                    for (int z = 0; z < count; z++)
                    {
                        m_oil_map[j, counter + z] = val;
                    }


                    counter += count;
                }
            }

            // Array.Copy treats both two-dimensional arrays as one flat row-major run of values,
            // which matches element for element because both have the same dimensions.
            Array.Copy(m_oil_map, 0, oilMap.m_oil_map_oil_backup, 0, m_oil_map.Length);
        }
        else
        {
            // On this branch nothing allocates m_oil_map, so the array passed in must already
            // exist with the same size.
            Array.Copy(oilMap.m_oil_map_oil_backup, 0, m_oil_map, 0, m_oil_map.Length);
        }
    }

    /// <summary>
    /// Uses the same build-once, restore-later scheme as ParseOilMap, but takes its values from
    /// Jalmeria.Drawer.Units after drawFromFile has processed the asset.
    /// </summary>
    public static void ParseOilMapJalmeria(TextAsset oilMatrix, ref float[,] m_oil_map, OilMapClass oilMap)
    {

        // A scale factor of 1, so values are copied unchanged.
        float dMax = 1;
        if (oilMap.m_oil_map_oil_backup == null)
        {
            m_oil_map = new float[OIL_MAP_WIDTH, OIL_MAP_LENGTH];
            oilMap.m_oil_map_oil_backup = new float[OIL_MAP_WIDTH, OIL_MAP_LENGTH];

            Jalmeria.Drawer.drawFromFile(oilMatrix);

            for (int j = 0; j < OIL_MAP_WIDTH; j++)
            {
                for (int i = 0; i < OIL_MAP_LENGTH; i++)
                {

                    // Map row j reads row j + 1 of Units and is stored mirrored, so j = 0 fills
                    // map row 38. Each Units column feeds four consecutive cells: i = 0..3 read
                    // column 0 and i = 236..239 read column 59, so Units needs at least 40 rows
                    // and 60 columns.
                    m_oil_map[OIL_MAP_WIDTH - j - 1, i] = Jalmeria.Drawer.Units[j + 1, i / 4] * dMax;

                }
            }

            Array.Copy(m_oil_map, 0, oilMap.m_oil_map_oil_backup, 0, m_oil_map.Length);
        }
        else
        {
            Array.Copy(oilMap.m_oil_map_oil_backup, 0, m_oil_map, 0, m_oil_map.Length);
        }
    }

    public static string[] defPlayerNames = new string[2] { "Bowler 1", "Bowler 2" };

    /// <summary>
    /// Each non-empty line of the split matrix becomes a TrajectoryDefinition at the same index,
    /// and empty lines leave null entries. The first field needs at least MAX_RACKSPOT_SLOT_COUNT
    /// characters, where each '1' marks a set position; startX and endX are stored negated.
    /// </summary>
    static void ParseTrajectory()
    {
        splitsTxt = Director.Instance.DataObject.SplitMatrix;
        string[] lines = splitsTxt.text.Split('\n');

        trajectoryDef = new TrajectoryDefinition[lines.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i] != string.Empty)
            {
                string[] values = lines[i].Split(';');

                if (values.Length > 0)
                {
                    TrajectoryDefinition d = new TrajectoryDefinition();
                    d.position = new bool[MAX_RACKSPOT_SLOT_COUNT];

                    for (int j = 0; j < MAX_RACKSPOT_SLOT_COUNT; j++)
                    {
                        d.position[j] = (values[0][j] == '1');
                    }
                    d.startX = -float.Parse(values[1]);
                    d.endX = -float.Parse(values[2]);
                    d.endY = float.Parse(values[3]);

                    trajectoryDef[i] = d;
                }
            }
        }

    }

    /// <summary>
    /// Builds splits with one slot per line of the split matrix, so splits[i].number equals its
    /// line index. Empty lines, such as the one after a trailing newline, stay null. The leading
    /// kegs.Length fields hold 1-based pin numbers: "7;10;;" sets kegs[6] and kegs[9], and fields
    /// that do not parse as integers are skipped. Field 10 holds the difficulty and field 11 the
    /// name, so each line needs at least 12 fields.
    /// </summary>
    static void ParseSplits()
    {
        splitsTxt = Director.Instance.DataObject.SplitMatrix;
        string[] lines = splitsTxt.text.Split('\n');

        splits = new KegsAwailable[lines.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i] != string.Empty)
            {
                string[] values = lines[i].Split(';');

                if (values.Length > 0)
                {
                    KegsAwailable k = new KegsAwailable();
                    k.entered = true;
                    for (int j = 0; j < k.kegs.Length; j++)
                    {
                        values[j].Trim();
                        int x = 0;
                        if (int.TryParse(values[j], out x))
                        {
                            // A pin number must lie between 1 and kegs.Length, otherwise this
                            // index is out of range.
                            k.kegs[x - 1] = true;
                        }
                    }

                    k.difficulty = int.Parse(values[10].Trim());
                    k.name = values[11].Trim();
                    k.number = i;
                    splits[i] = k;
                }
            }
        }
    }



    /// <summary>
    /// Indexed by line of the split matrix; entries for empty lines are null.
    /// </summary>
    public static KegsAwailable[] splits;

    public static TrajectoryDefinition[] trajectoryDef;

    public static int OIL_SELECTED = 1;

    public static OilMapClass[] oilMaps;

    public static BallOilHeight[] ballOilMatrix;

    /// <summary>
    /// Read from CrossPrefs key "online_mode" at start-up and written back only by saveOnlineMode.
    /// </summary>
    public static int isOnlineMode = 1;

    public static float keg_first_dist = 18.263f;
    public static float keg_centers_dist = 0.3048f;
    public static float one_desc = 0.0270282f;
    public static float one_foot = 0.3048f;
    public static float m_road_width = 1.0541f;
    public static float m_aim_points = 2.19456f;
    public static float m_keg_radius = 0.05f;
    public static float ms_mph = 2.237f;
    public static float trajStart = -3.192f;
    public static float show_line_number_distance = -3f;

    /// <summary>
    /// Scales value by the durability factor; for example, value 10 at durability 1 stays 10, and
    /// at durability 0.5 it becomes about 7.
    /// </summary>
    internal static float getBallValueDurability(float value, float durability)
    {
        return value * getDurabilityInfl(durability);
    }

    /// <summary>
    /// From 0.15 upward the factor is log10(durability) + 1, so 1 gives 1 and 0.5 gives about 0.70.
    /// Below 0.15 it falls linearly to 0 at durability 0, and 0.17609125 is the log branch's value
    /// at 0.15, so the two pieces meet; for example, 0.075 gives about 0.088. Durabilities above 1
    /// give factors above 1.
    /// </summary>
    public static float getDurabilityInfl(float durability)
    {
        if (durability >= 0.15f)
        {
            return Mathf.Log10(durability) + 1f;
        }
        else
        {
            return 0.17609125f * durability / 0.15f;
        }
    }

    /// <summary>
    /// Inserts or updates by type and ball id. An existing entry's list is cleared and refilled in
    /// place, so a list handed out earlier by loadTrajectory sees the new points. A new entry gets
    /// its own copy of the caller's list.
    /// </summary>
    internal static void saveTrajectory(List<Vector3> throughtTrajectory, TRAJECTORY_TYPE type, int selectedBallID)
    {
        foreach (var v in trajectoryTraj)
        {
            if (v.type == type && v.selectedBallID == selectedBallID)
            {
                v.throughtTrajectory.Clear();
                v.throughtTrajectory.AddRange(throughtTrajectory);
                return;
            }
        }
        BallTrajectory bt = new BallTrajectory();
        bt.selectedBallID = selectedBallID;
        bt.throughtTrajectory = new List<Vector3>(throughtTrajectory);
        bt.type = type;
        trajectoryTraj.Add(bt);
    }

    /// <summary>
    /// Writes entries under TRAJECTORY_TYPE_0, TRAJECTORY_TYPE_1 and so on, in list order; it only
    /// sets the keys and does not call PlayerPrefs.Save.
    /// </summary>
    internal static void saveTrajectoryPrefs()
    {
        int id = 0;
        foreach (var v in trajectoryTraj)
        {
            PlayerPrefs.SetString("TRAJECTORY_TYPE_"+id, FSerialize.FastSerialize.SerializeToStr(v));
            id++;
        }
    }



    /// <summary>
    /// Returns the cached list itself rather than a copy, or null when nothing is stored for that
    /// type and ball id.
    /// </summary>
    internal static List<Vector3> loadTrajectory(TRAJECTORY_TYPE type, int selectedBallID)
    {
        foreach (var v in trajectoryTraj)
        {
            if (v.type == type && v.selectedBallID == selectedBallID)
            {
                return v.throughtTrajectory;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces the cache, then reads keys TRAJECTORY_TYPE_0, TRAJECTORY_TYPE_1 and so on until the
    /// first missing or empty one, so the numbering must run without gaps from 0.
    /// </summary>
    internal static void loadTrajectoryPrefs()
    {
        trajectoryTraj = new List<BallTrajectory>();
        int id = 0;
        while(true)
        {
            string s=PlayerPrefs.GetString("TRAJECTORY_TYPE_"+id, string.Empty);
            if(!string.IsNullOrEmpty(s))
            {
                BallTrajectory d=new BallTrajectory();
                d = (BallTrajectory)FSerialize.FastSerialize.DeserializeFomStr<BallTrajectory>(s);
                trajectoryTraj.Add(d);
            }
            else
                break;
            id++;
        }
    }
}

/// <summary>
/// One split result in a session: id links it to a frame's frameNumber, wave_id groups it into a
/// wave, state decides whether calcScore counts it, and played controls whether updateSplit may
/// overwrite it.
/// </summary>
[System.Serializable]
public class SplitWithState
{
    public bool state;
    public bool played;
    public int id;
    public int wave_id;

    public SplitWithState(int id, bool state, bool _played, int _wave_id)
    {
        this.id = id;
        this.state = state;
        this.played = _played;
        this.wave_id = _wave_id;
    }

    /// <summary>
    /// Inverse of ToString, expecting exactly the form "state;played;id;wave_id", for example
    /// "True;False;3;1"; bool.Parse accepts the True/False text that ToString writes.
    /// </summary>
    public SplitWithState(string str)
    {
        string[] tmpInit = str.Split(';');
        this.state = bool.Parse(tmpInit[0]);
        this.played = bool.Parse(tmpInit[1]);
        this.id = int.Parse(tmpInit[2]);
        this.wave_id = int.Parse(tmpInit[3]);
    }

    public override string ToString()
    {
        return this.state + ";" + this.played + ";" + this.id + ";" + this.wave_id;
    }
}

/// <summary>
/// Session record kept in one binary file whose name is splitSessionStore, relative to
/// Application.persistentDataPath.
/// </summary>
[System.Serializable]
public class SplitSessionInfo
{
    public System.Collections.Generic.List<SplitWithState> allSplitsPlayed = new System.Collections.Generic.List<SplitWithState>();

    public string splitSessionStore;
    public System.Collections.Generic.List<FrameClass> frameClass = new System.Collections.Generic.List<FrameClass>();

    public SplitSessionInfo(string path)
    {
        splitSessionStore = path;
    }

    /// <summary>
    /// Stays -1 until fromByteArray reads a stored value.
    /// </summary>
    public int gameID = -1;
    public string playerName;

    public byte[] avatarPNGBytes;

    /// <summary>
    /// Linear search by frameModel.frameNumber; the first match wins, and the result is null when
    /// there is none.
    /// </summary>
    public FrameClass getFrameByID(int id)
    {
        foreach (var frame in frameClass)
        {
            if (frame.frameModel.frameNumber == id)
                return frame;
        }

        return null;
    }


    /// <summary>
    /// Running total up to a given throw. It finds the split at position throught within the wave,
    /// then walks allSplitsPlayed in insertion order, adding the frame score of each split whose
    /// state is true, and stops after that split. With A (true, 9), B (false) and C (true, 7), and
    /// k = B, the result is 9. If no split exists at that position, k is null and every counted
    /// split is added.
    /// </summary>
    public int calcScore(int wave, int throught)
    {
        SplitWithState k = getThrought(wave, throught);
        int res = 0;
        foreach (var spl in allSplitsPlayed)
        {

            if (spl.state)
            {
                FrameClass frame = getFrameByID(spl.id);
                res += frame.frameModel.score;
            }

            if (spl == k)
                break;

        }

        return res;
    }

    /// <summary>
    /// The position counts within the wave in insertion order; an index past the end gives null.
    /// </summary>
    public SplitWithState getThrought(int wave, int throught)
    {
        List<SplitWithState> allSplitsWave = findAllWaveSplits(wave);
        if (allSplitsWave.Count > throught)
            return allSplitsWave[throught];
        else
            return null;
    }

    public System.Collections.Generic.List<SplitWithState> findAllWaveSplits(int wave)
    {
        System.Collections.Generic.List<SplitWithState> res = new List<SplitWithState>();
        foreach (var item in allSplitsPlayed)
        {
            if (item.wave_id == wave)
                res.Add(item);
        }

        return res;
    }

    /// <summary>
    /// Clears each frame's replays before the list is dropped, deletes the stored file, and resets
    /// splits, frames, name and avatar; gameID keeps its value.
    /// </summary>
    public void clearCashed()
    {
        foreach (FrameClass frClass in frameClass)
        {
            frClass.clearReplays();
        }
        GameSession.deleteFile(splitSessionStore);
        allSplitsPlayed = new System.Collections.Generic.List<SplitWithState>();
        frameClass = new System.Collections.Generic.List<FrameClass>();
        playerName = string.Empty;
        avatarPNGBytes = null;
    }

    public void setPlayerNameAvatar(string plName, byte[] ava)
    {
        playerName = plName;
        avatarPNGBytes = ava;
    }

    public byte[] shareOneFrame(int wave_id, int id)
    {
        return null;
    }

    public byte[] shareOneWave(int wave_id)
    {
        return null;
    }

    public byte[] shareWholeGame()
    {
        return null;
    }

    /// <summary>
    /// Reads the layout that ToByteArray writes: five 4-byte ints (gameID, frame count, splits
    /// length, name length, avatar length), then name bytes, avatar bytes, the splits string and
    /// one FrameClass.getSize() block per frame. The header lists the splits length before the name
    /// length, but the payload holds name, avatar and then splits. BitConverter uses the machine's
    /// byte order on both sides.
    /// </summary>
    public void fromByteArray(byte[] data)
    {
        byte[] tmp = new byte[sizeof(int)];
        byte[] tmp1 = new byte[sizeof(int)];
        byte[] tmp2 = new byte[sizeof(int)];
        byte[] tmp3 = new byte[sizeof(int)];
        byte[] tmp4 = new byte[sizeof(int)];

        System.Array.Copy(data, 0, tmp, 0, tmp.Length);
        System.Array.Copy(data, sizeof(int), tmp1, 0, tmp1.Length);
        System.Array.Copy(data, sizeof(int) * 2, tmp2, 0, tmp2.Length);
        System.Array.Copy(data, sizeof(int) * 3, tmp3, 0, tmp3.Length);
        System.Array.Copy(data, sizeof(int) * 4, tmp4, 0, tmp4.Length);

        gameID = System.BitConverter.ToInt32(tmp, 0);
        int frameCount = System.BitConverter.ToInt32(tmp1, 0);
        int splitsLenght = System.BitConverter.ToInt32(tmp2, 0);
        int nameByteLenght = System.BitConverter.ToInt32(tmp3, 0);
        int avatarLenght = System.BitConverter.ToInt32(tmp4, 0);

        byte[] tmpStr = new byte[nameByteLenght];
        byte[] tmpStrSplits = new byte[splitsLenght];

        // A zero avatar length gives a null avatar, matching how ToByteArray writes a null avatar
        // as length 0.
        if (avatarLenght > 0)
            avatarPNGBytes = new byte[avatarLenght];
        else
            avatarPNGBytes = null;

        System.Array.Copy(data, sizeof(int) * 5, tmpStr, 0, tmpStr.Length);
        if (avatarPNGBytes != null)
            System.Array.Copy(data, sizeof(int) * 5 + tmpStr.Length, avatarPNGBytes, 0, avatarPNGBytes.Length);
        System.Array.Copy(data, sizeof(int) * 5 + tmpStr.Length + avatarLenght, tmpStrSplits, 0, tmpStrSplits.Length);


        this.playerName = System.Text.Encoding.UTF8.GetString(tmpStr);

        string allSplitsStr = System.Text.Encoding.UTF8.GetString(tmpStrSplits);

        this.allSplitsPlayed = loadSplits(allSplitsStr);

        // The same buffer is refilled for each frame before it is passed to f.fromByteArray.
        byte[] frameData = new byte[FrameClass.getSize()];


        frameClass = new System.Collections.Generic.List<FrameClass>();

        // Offset of the first frame; for example, a 3-byte name, no avatar and 10 split bytes give
        // 20 + 3 + 0 + 10 = 33.
        int delta = sizeof(int) * 5 + tmpStr.Length + avatarLenght + tmpStrSplits.Length;
        for (int i = 0; i < frameCount; i++)
        {
            FrameClass f = new FrameClass(FrameType.ONE_THROUGHT, 0);
            System.Array.Copy(data, i * FrameClass.getSize() + delta, frameData, 0, FrameClass.getSize());
            f.fromByteArray(frameData);
            frameClass.Add(f);
        }
    }

    /// <summary>
    /// Writes the layout that fromByteArray reads back. size counts the name, avatar and split
    /// bytes plus the 20-byte header, and frames start at that offset. For name "Bob", no avatar,
    /// 10 split bytes and 2 frames of S bytes, size is 33, the array is 33 + 2S long and frame 1
    /// starts at 33 + S.
    /// </summary>
    public byte[] ToByteArray()
    {
        // A null name is replaced by the empty string in the object itself, so it is stored with
        // length 0.
        if (this.playerName == null)
            this.playerName = string.Empty;

        byte[] nameByte = System.Text.Encoding.UTF8.GetBytes(this.playerName);
        int size = nameByte.Length;
        if (avatarPNGBytes != null)
            size += avatarPNGBytes.Length;

        byte[] allSplits = System.Text.Encoding.UTF8.GetBytes(splitsToString());
        size += allSplits.Length;

        byte[] ba = System.BitConverter.GetBytes(gameID);
        byte[] ba1 = System.BitConverter.GetBytes(frameClass.Count);
        byte[] ba2 = System.BitConverter.GetBytes(allSplits.Length);
        byte[] ba3 = System.BitConverter.GetBytes(nameByte.Length);
        int avatarLenght = 0;
        if (avatarPNGBytes != null)
            avatarLenght = avatarPNGBytes.Length;
        byte[] ba4 = System.BitConverter.GetBytes(avatarLenght);
        size += sizeof(int) * 5; // 5 ba

        byte[] bRes = new byte[frameClass.Count * FrameClass.getSize() + size];
        System.Array.Copy(ba, 0, bRes, 0, ba.Length);
        System.Array.Copy(ba1, 0, bRes, sizeof(int), ba1.Length);
        System.Array.Copy(ba2, 0, bRes, sizeof(int) * 2, ba2.Length);
        System.Array.Copy(ba3, 0, bRes, sizeof(int) * 3, ba3.Length);
        System.Array.Copy(ba4, 0, bRes, sizeof(int) * 4, ba4.Length);
        System.Array.Copy(nameByte, 0, bRes, sizeof(int) * 5, nameByte.Length);
        if (avatarPNGBytes != null)
            System.Array.Copy(avatarPNGBytes, 0, bRes, sizeof(int) * 5 + nameByte.Length, avatarPNGBytes.Length);
        System.Array.Copy(allSplits, 0, bRes, sizeof(int) * 5 + nameByte.Length + avatarLenght, allSplits.Length);


        for (int i = 0; i < frameClass.Count; i++)
        {
            // Exactly FrameClass.getSize() bytes are copied from each frame's ToByteArray result,
            // so each result must be at least that long.
            System.Array.Copy(frameClass[i].ToByteArray(), 0, bRes, i * FrameClass.getSize() + size, FrameClass.getSize());
        }

        return bRes;
    }

    public void save()
    {
        byte[] ba2 = this.ToByteArray();
        this.saveInfo(this.splitSessionStore, ba2);
    }

    /// <summary>
    /// Writes under Application.persistentDataPath and overwrites any existing file.
    /// </summary>
    public void saveInfo(string file, byte[] data)
    {
        string path = Application.persistentDataPath + "/" + file;
        System.IO.File.WriteAllBytes(path, data);

    }

    public void load()
    {
        load(this.splitSessionStore);
    }

    /// <summary>
    /// A missing file leaves the current state untouched; an existing file replaces gameID, name,
    /// avatar, splits and frames.
    /// </summary>
    public void load(string fileName)
    {

        string path = Application.persistentDataPath + "/" + fileName;
        if (System.IO.File.Exists(path))
        {
            byte[] defFile = System.IO.File.ReadAllBytes(path);
            fromByteArray(defFile);
        }
    }


    /// <summary>
    /// Each split's text is followed by '!', for example "True;True;3;1!False;True;4;1!";
    /// loadSplits splits on '!' and drops the empty piece after the last split.
    /// </summary>
    public string splitsToString()
    {
        string res = string.Empty;

        foreach (var spl in allSplitsPlayed)
        {
            res += spl.ToString() + "!";
        }
        return res;
    }

    /// <summary>
    /// Matches by id. An existing split is overwritten only when it was not played and the incoming
    /// one is, so the first played result is kept and later ones are ignored. An unknown id adds
    /// the passed object itself, so later changes to that object show up in the list.
    /// </summary>
    public void updateSplit(SplitWithState s)
    {
        bool found = false;
        foreach (var spl in allSplitsPlayed)
        {
            if (spl.id == s.id)
            {
                found = true;
                if (!spl.played && s.played) // update
                {
                    spl.played = s.played;
                    spl.state = s.state;
                    spl.wave_id = s.wave_id;
                }
            }
        }

        if (!found)
        {
            this.allSplitsPlayed.Add(s);
        }
    }

    /// <summary>
    /// Inverse of splitsToString: an empty string gives an empty list, and each non-empty trimmed
    /// piece is parsed by the SplitWithState string constructor.
    /// </summary>
    List<SplitWithState> loadSplits(string str)
    {

        List<SplitWithState> allSplits = new List<SplitWithState>();
        if (str != string.Empty)
        {
            string[] strSplits = str.Split('!');

            foreach (var item in strSplits)
            {
                string spl = item.Trim();
                if (spl != string.Empty)
                {
                    allSplits.Add(new SplitWithState(spl));
                }
            }
        }
        return allSplits;
    }
}
