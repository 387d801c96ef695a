/*
 * Keeps a list of bowling games alongside a list of save IDs, where entry i names the file that
 * game i is saved to. Both are persisted as one index file plus one file per game under
 * Application.persistentDataPath. Every add or remove updates both lists together, and the save,
 * load and delete paths rely on that. The class also packs one game, or one frame, from one or two
 * players into a share buffer with a 10-byte header, and unpacks such a buffer into new sessions.
 * overwriteFrame replaces a frame in the last game and resets every frame after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameSession {
    /// <summary>
    /// Holds the session average, which is written to and read from bytes 4 to 7 of the index file;
    /// nothing shown here computes it.
    /// </summary>
    public int averadge;
    List<Game> games = new List<Game>();
    /// <summary>
    /// Parallel to games: the ID at each index names, through generateFileName, the file of the
    /// game at that index.
    /// </summary>
    List<uint> gameSaveID = new List<uint>();

    public int Count()
    {
        return games.Count;
    }

    /// <summary>
    /// Replaces the frame numbered cc.frameModel.frameNumber (counted from 1) in the last game with
    /// cc, but keeps the replay IDs already stored for that slot, so cc's own replayIDs are
    /// overwritten. Assumes the session has a game. If a throw the old frame had already marked
    /// done has a different result in cc, the mismatch is logged and sent as a FRAME_SCORE_ERROR
    /// event carrying the throw index, and the overwrite still proceeds.
    /// </summary>
    public void overwriteFrame(FrameClass cc, bool end, bool overrideThrought)
    {
        //check if for thorught and replay data exists
        Game g = getLastGame();
        g.endOfGame = end;

        uint[] repIDs = g.frames[cc.frameModel.frameNumber - 1].frameModel.replayIDs;

        if (g.frames[cc.frameModel.frameNumber - 1].frameModel.isThrough[0] &&
            g.frames[cc.frameModel.frameNumber - 1].frameModel.throught_num[0] != cc.frameModel.throught_num[0])
        {
            Debug.LogError("First throught result error");

            System.Collections.Generic.Dictionary<TypeData, object> dict = new System.Collections.Generic.Dictionary<TypeData, object>();
            dict.Add(TypeData.FRAME_SCORE_ERROR, 0);
            InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dict);
        }
        if (g.frames[cc.frameModel.frameNumber - 1].frameModel.isThrough[1] &&
            g.frames[cc.frameModel.frameNumber - 1].frameModel.throught_num[1] != cc.frameModel.throught_num[1])
        {
            Debug.LogError("Second throught result error");

            System.Collections.Generic.Dictionary<TypeData, object> dict = new System.Collections.Generic.Dictionary<TypeData, object>();
            dict.Add(TypeData.FRAME_SCORE_ERROR, 1);
            InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, dict);
        }

        g.frames[cc.frameModel.frameNumber - 1] = cc;
        g.frames[cc.frameModel.frameNumber - 1].frameModel.replayIDs = repIDs;

        g.curFrame = cc.frameModel.frameNumber - 1;
        g.storedFrame = g.curFrame;

        // Every frame after the overwritten one is reset, discarding later throws: overwriting
        // frame 3 (index 2) resets index 3 onward.
        for (int i = cc.frameModel.frameNumber; i < g.frames.Length; i++)
        {
            g.frames[i].reset();
        }

        // Play advances to the next frame only when both first throws are done and the game is not
        // over; the score is then recomputed.
        if (g.frames[g.curFrame].frameModel.isThrough[0] && g.frames[g.curFrame].frameModel.isThrough[1] && !g.endOfGame)
            g.curFrame++;

        g.calcScore();
    }

    /// <summary>
    /// Serializes game gameID from s1 and, when s2 is given, the game at the same index from s2,
    /// then wraps them with prepareAllDataShare. playerNumber is 2 only when a second game exists,
    /// and gameCount is always 1.
    /// </summary>
    public static byte[] shareWholeGame(GameSession s1, GameSession s2, int gameID)
    {
        byte[] game1 = null;
        byte[] game2 = null;

        Game g1 = s1.getSessionGames()[gameID];
        game1 = g1.getGameAsByteArray();

        if (s2 != null)
        {
            Game g2 = s2.getSessionGames()[gameID];
            game2 = g2.getGameAsByteArray();
        }

        if (game1 == null)
            return null;

        byte playerNumber = 1;
        if (game2 != null)
            playerNumber = 2;

        byte gameCount = 1;

        return prepareAllDataShare(gameCount, playerNumber, game1, game2);
    }

    /// <summary>
    /// Works like shareWholeGame but packs only frame frameID of each game.
    /// </summary>
    public static byte[] shareOneFrame(GameSession s1, GameSession s2, int gameID, int frameID)
    {
        byte[] game1 = null;
        byte[] game2 = null;

        Game g1 = s1.getSessionGames()[gameID];
        game1 = g1.getGameFrameAsByteArray(frameID);

        if (s2 != null)
        {
            Game g2 = s2.getSessionGames()[gameID];
            game2 = g2.getGameFrameAsByteArray(frameID);
        }

        if (game1 == null)
            return null;

        byte playerNumber = 1;
        if (game2 != null)
            playerNumber = 2;

        byte gameCount = 1;

        return prepareAllDataShare(gameCount, playerNumber, game1, game2);
    }

    /// <summary>
    /// Reads the layout that prepareAllDataShare writes. If the buffer is too short or its lengths
    /// do not fit, it logs an error and returns, leaving s1, s2 and replayData as passed. Otherwise
    /// replayData becomes a new dictionary filled by both game parses, and s1 becomes a new
    /// one-game session. s2 is replaced only when playerNumber is 2 and the second length is
    /// nonzero. Each new session gets a fresh save ID.
    /// </summary>
    public static void parseShareReplayData(ref GameSession s1, ref GameSession s2, ref Dictionary<uint, byte[]> replayData, byte[] data)
    {
        byte gameCount;
        byte playerNumber;
        int game1Length;
        int game2Length;
        byte[] int32bytearray = new byte[4];

        if (data == null || data.Length < 10)
        {
            Debug.LogError("Share data corrupted");
            return;
        }

        gameCount = data[0];
        playerNumber = data[1];

        Array.Copy(data, 2, int32bytearray, 0, int32bytearray.Length);
        game1Length = BitConverter.ToInt32(int32bytearray, 0);
        Array.Copy(data, 2 + int32bytearray.Length, int32bytearray, 0, int32bytearray.Length);
        game2Length = BitConverter.ToInt32(int32bytearray, 0);

        // game1 must fit after the 10-byte header and game2 after game1: with 110 bytes of data
        // and game1Length 100, only game2Length 0 passes.
        if (game1Length < 0 || game1Length > data.Length - 10 ||
            game2Length < 0 || game2Length > data.Length - 10 - game1Length)
        {
            Debug.LogError("Share data corrupted " + data.Length + " game1 " + game1Length + " game2 " + game2Length);
            return;
        }

        replayData = new Dictionary<uint, byte[]>();

        byte[] game1 = new byte[game1Length];
        Array.Copy(data, 10, game1, 0, game1.Length);
        Game game1object = Game.parseShareGameData(ref replayData, game1);
        s1 = new GameSession();
        s1.addGameToSession(game1object);

        if (game2Length != 0 && playerNumber == 2)
        {
            byte[] game2 = new byte[game2Length];
            Array.Copy(data, 10 + game1.Length, game2, 0, game2.Length);
            Game game2object = Game.parseShareGameData(ref replayData, game2);
            s2 = new GameSession();
            s2.addGameToSession(game2object);
        }
    }

    /// <summary>
    /// Byte 0 holds gameCount and byte 1 playerNumber. Bytes 2-5 and 6-9 hold the two lengths as
    /// ints, with the second set to 0 when there is no game2. game1 starts at offset 10 and game2
    /// follows it. A 100-byte game1 alone gives 110 bytes; game1 must not be null.
    /// </summary>
    public static byte[] prepareAllDataShare(byte gameCount, byte playerNumber, byte[] game1, byte[] game2)
    {
        int game2Length = 0;
        if (game2 != null)
            game2Length = game2.Length;

        byte[] wholeData = new byte[2 + game1.Length + game2Length + 8];

        wholeData[0] = gameCount;
        wholeData[1] = playerNumber;
        byte[] game1Length = BitConverter.GetBytes(game1.Length);
        byte[] game2Lengthb;
        if (game2 != null)
            game2Lengthb = BitConverter.GetBytes(game2.Length);
        else
            game2Lengthb = BitConverter.GetBytes(0);

        Array.Copy(game1Length, 0, wholeData, 2, game1Length.Length);
        Array.Copy(game2Lengthb, 0, wholeData, 6, game2Lengthb.Length);
        Array.Copy(game1, 0, wholeData, 10, game1.Length);
        if (game2 != null)
            Array.Copy(game2, 0, wholeData, 10 + game1.Length, game2.Length);

        return wholeData;
    }

    public int getSessionScore()
    {
        int score = 0;

        for (int i = 0; i < games.Count; i++)
            score += games[i].getScore();

        return score;
    }

    public List<Game> getSessionGames()
    {
        return games;
    }

    /// <summary>
    /// Returns null for an empty session, whereas endOfLastGame indexes the list without checking.
    /// </summary>
    public Game getLastGame()
    {
        if (games.Count > 0)
            return games[games.Count - 1];

        return null;
    }

    public bool endOfLastGame()
    {
        return games[games.Count - 1].endOfGame;
    }

    /// <summary>
    /// Uses the same scheme as FrameClass.generateReplayID: the ID is never 0, and it is retried
    /// until Game.existsGame finds no file under the derived name.
    /// </summary>
    public static uint generateGameID()
    {
        while (true)
        {
            uint id = (uint)UnityEngine.Random.Range(1, Int32.MaxValue - 1);
            string fName = generateFileName(id);
            if (!Game.existsGame(fName))
                return id;
        }
    }

    public static string generateFileName(uint id)
    {
        return ("game_" + id.ToString() + ".gm");
    }

    /// <summary>
    /// Clears the session, then starts one new game with frameCount frames.
    /// </summary>
    public void restartSession(int frameCount, bool deleteFiles = false)
    {
        clearSession(deleteFiles);
        addGameToSession(frameCount);
    }

    /// <summary>
    /// With deleteFiles set, each game's replay files and each game file are deleted, but the
    /// session index file is left. Both lists are replaced either way.
    /// </summary>
    public void clearSession(bool deleteFiles)
    {
        if (deleteFiles)
        {
            foreach (Game g in games)
                g.clearReplays();

            foreach (uint id in gameSaveID)
                deleteFile(generateFileName(id));            
        }

        games = new List<Game>();
        gameSaveID = new List<uint>();
    }

    /// <summary>
    /// A missing file is skipped without error.
    /// </summary>
    public static void deleteFile(string file)
    {
        string fname = Application.persistentDataPath + "/" + file;
        if (File.Exists(fname))
            File.Delete(fname);
    }

    public static bool exists(string file)
    {
        string fname = Application.persistentDataPath + "/" + file;
        return File.Exists(fname);
    }

    /// <summary>
    /// Each added game gets a fresh save ID, so the two lists stay the same length.
    /// </summary>
    public void addGameToSession(int frameCount)
    {
        games.Add(new Game(frameCount));
        gameSaveID.Add(generateGameID());
    }

    public void addGameToSession(Game g)
    {
        games.Add(g);
        gameSaveID.Add(generateGameID());
    }

    /// <summary>
    /// Stores a duplicate made by Game.makeDuplicate rather than g itself, under a new save ID.
    /// </summary>
    public void copyGameToSession(Game g)
    {
        Game g1 = Game.makeDuplicate(g);
        games.Add(g1);
        gameSaveID.Add(generateGameID());
    }

    //not to memory, to file
    public void saveSessionFull(string fileName)
    {
        saveSessionNotGames(fileName);
        saveSessionGames();
    }

    /// <summary>
    /// Covers 4 bytes of game count, 4 of average and 4 per save ID: 3 games give 4 + 12 + 4 = 20
    /// bytes, exactly what saveSessionNotGames fills.
    /// </summary>
    public int getSize()
    {
        return 4 + 4*games.Count + 4;
    }

    /// <summary>
    /// Loading into a temporary session recovers the game IDs, which clearSession(true) needs in
    /// order to delete the game and replay files before the index file is removed.
    /// </summary>
    public static void deleteSessionAndAllDerivedData(string fileName)
    {
        if (exists(fileName))
        {
            GameSession temp = new GameSession();
            temp.loadSessionFull(fileName);
            temp.clearSession(true); //delete all game files
            deleteFile(fileName);   //delete session data file
        }
    }

    /// <summary>
    /// g must belong to this session, because its index locates the save ID. g's replays and its
    /// game file are deleted.
    /// </summary>
    public void removeOneGame(Game g)
    {
        int gameID = games.IndexOf(g);
        games.Remove(g);
        uint fileID = gameSaveID[gameID];
        gameSaveID.Remove(fileID);
        g.clearReplays();
        deleteFile(generateFileName(fileID));
    }

    /// <summary>
    /// Writes only the index file (count, average and save IDs); saveSessionGames writes the game
    /// data.
    /// </summary>
    public void saveSessionNotGames(string fileName)
    {
        int ncount = games.Count;
        byte[] sessionData = new byte[getSize()];

        byte[] data0 = BitConverter.GetBytes(ncount);
        byte[] data1 = BitConverter.GetBytes(averadge);

        Array.Copy(data0, 0, sessionData, 0, data0.Length);
        Array.Copy(data1, 0, sessionData, 4, data1.Length);

        for (int i = 0; i < games.Count; i++)
        {
            byte[] data = BitConverter.GetBytes(gameSaveID[i]);

            Array.Copy(data, 0, sessionData, 8 + i * 4, data.Length);
        }
        string filePath = Application.persistentDataPath + "/" + fileName;
        File.WriteAllBytes(filePath, sessionData);
    }

    public void saveSessionGames()
    {
        for (int i = 0; i < games.Count; i++)
        {
            string file = generateFileName(gameSaveID[i]);
            games[i].saveGame(file);
        }
    }

    /// <summary>
    /// Saves only the last game under its own save ID and assumes the session has at least one
    /// game.
    /// </summary>
    public void saveLastGame()
    {
        string file = generateFileName(gameSaveID[games.Count - 1]);
        games[games.Count - 1].saveGame(file);
    }

    /// <summary>
    /// Starts with clearSession(true), so the games currently in this session have their game and
    /// replay files deleted before the file is read. A missing file leaves the session empty, as
    /// does a file too short for its header or its ID list, which is also logged. Otherwise each
    /// listed ID is added along with a Game loaded from that ID's file.
    /// </summary>
    public void loadSessionFull(string fileName)
    {
        clearSession(true);

        string filePath = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(filePath))
            return;

        byte[] sessionData = File.ReadAllBytes(filePath);
        byte[] data0 = new byte[4];
        byte[] data1 = new byte[4];

        if (sessionData.Length >= 8)
        {   
            Array.Copy(sessionData, 0, data0, 0, data0.Length);
            Array.Copy(sessionData, 4, data1, 0, data1.Length);
        }
        else
        {
            Debug.LogError("Session corrupted " + sessionData.Length);
            return; 
        }

        int ncount = BitConverter.ToInt32(data0, 0);
        averadge = BitConverter.ToInt32(data1, 0);

        if (sessionData.Length >= 8+ncount*4)
        {
            for (int i = 0; i < ncount; i++)
            {
                byte[] data = new byte[4];
                Array.Copy(sessionData, 8 + i * 4, data, 0, data.Length);

                uint gameID = BitConverter.ToUInt32(data, 0);
                gameSaveID.Add(gameID);
                Game g = new Game(12);  //start frame count not important here
                g.loadGame(generateFileName(gameID));
                games.Add(g);
            }
        }
        else
        {
            Debug.LogError("Session corrupted " + sessionData.Length + " count " + ncount);
            return;
        }
    }

    /// <summary>
    /// File.Move throws if file1 is missing or file2 already exists.
    /// </summary>
    public static void renameFile(string file1, string file2)
    {
        string fname1 = Application.persistentDataPath + "/" + file1;
        string fname2 = Application.persistentDataPath + "/" + file2;
        File.Move(fname1, fname2);
    }
}
