/*
 * Keeps one player's bowling game as an array of frames and advances it throw by throw. makeThrow
 * writes pins, fouls, splits and an optional replay into the current frame, moves curFrame on or
 * ends the game, and then recomputes cumulative scores. storedFrame is set on every throw and
 * limits the scoring loops to frames up to the last one thrown into. Before FRAME_COUNT - 3,
 * spares and strikes look ahead into later frames; from that index on, a frame adds only its own
 * pins. The same state is flattened by ToByteArray into a fixed header plus fixed-size frame
 * records, read back by loadGame, and wrapped with per-replay blocks for sharing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using System.IO;


public class Game
{
	/// <summary>
	/// Indexed from 0. Each FrameClass carries a frameModel with per-throw flags, pin counts,
	/// replay IDs and a cumulative score.
	/// </summary>
	public FrameClass[] frames;

	/// <summary>
	/// Index of the frame the next throw goes to. makeThrowTenPin moves it past finished frames,
	/// and getFrameNum clamps it into range.
	/// </summary>
	public int curFrame;

	/// <summary>
	/// Set to curFrame at the start of each throw, before curFrame may advance, so it keeps the
	/// index of the frame that throw was written to. Both scoring loops run only up to it. It is
	/// not part of the byte format.
	/// </summary>
	public int storedFrame;

	public bool endOfGame;

	public bool wallsRisen;

	public string playerName;

	public byte[] avatarPNGBytes;

	public bool ourPlayer;

	/// <summary>
	/// The most points a single frame can add. maxScore multiplies it by FRAME_COUNT - 2.
	/// </summary>
	public static int maxScoreFrame = 30;

	[HideInInspector]
	public int FRAME_COUNT = 12;

	public static string foulSign = "F";

	public static string spareSign = "/";

	public static string strikeSign = "X";

	public static string zeroSign = "-";

	public static int PIN_NUMBER = 10;

	/// <summary>
	/// Stored as a 4-byte int in the byte header.
	/// </summary>
	public GameResult win = GameResult.DRAW;

	/// <summary>
	/// A frameCount of zero or less leaves frames null. That suits loadGame, which sizes and builds
	/// the array itself.
	/// </summary>
	public Game(int frameCount)
	{
		FRAME_COUNT = frameCount;
		if (FRAME_COUNT > 0)
		{
			initFramesArray();
		}
		curFrame = 0;
		endOfGame = false;
	}

	/// <summary>
	/// Example: 12 frames give (12 - 2) * 30 = 300.
	/// </summary>
	public int maxScore => (FRAME_COUNT - 2) * maxScoreFrame;

	/// <summary>
	/// Every frame but the last gets two throws, and the last gets one. The frame numbers passed in
	/// are 1-based. FRAME_COUNT must be at least 1, or the last assignment indexes out of range.
	/// </summary>
	public void initFramesArray()
	{
		frames = new FrameClass[FRAME_COUNT];
		for (int i = 0; i < frames.Length - 1; i++)
		{
			frames[i] = new FrameClass(FrameType.TWO_THROUGHT, i + 1);
		}
		frames[FRAME_COUNT - 1] = new FrameClass(FrameType.ONE_THROUGHT, FRAME_COUNT);
	}

	/// <summary>
	/// Returns curFrame, or one past it when every throw of the current frame's type is done, so
	/// callers see the frame the next throw lands in. The result is clamped to 0 and FRAME_COUNT -
	/// 1, and the last index returns without checking throws. Example: curFrame 3, a two-throw
	/// frame with both thrown, gives 4.
	/// </summary>
	public int getFrameNum()
	{
		int num = curFrame;
		if (num < 0)
		{
			return 0;
		}
		if (num >= FRAME_COUNT - 1)
		{
			return FRAME_COUNT - 1;
		}
		switch (frames[num].frameModel.frameType)
		{
		case FrameType.ONE_THROUGHT:
			if (frames[num].frameModel.isThrough[0])
			{
				num++;
			}
			break;
		case FrameType.TWO_THROUGHT:
			if (frames[num].frameModel.isThrough[0] && frames[num].frameModel.isThrough[1])
			{
				num++;
			}
			break;
		case FrameType.THREE_THROUGHT:
			if (frames[num].frameModel.isThrough[0] && frames[num].frameModel.isThrough[1] && frames[num].frameModel.isThrough[2])
			{
				num++;
			}
			break;
		}
		return num;
	}

	/// <summary>
	/// Caps the frame at FRAME_COUNT - 3 so the trailing frames keep that frame's lane. It then
	/// alternates lanes 0 and 1 by frame and player parity. Example with 12 frames: curFrame 10
	/// caps to 9, player 0 gets lane 1 and player 1 gets lane 0.
	/// </summary>
	public int getLaneForLeague(int myPlayerNumber)
	{
		int num = curFrame;
		if (num > FRAME_COUNT - 3)
		{
			num = FRAME_COUNT - 3;
		}
		return (num + myPlayerNumber) % 2;
	}

	/// <summary>
	/// Counts fouled throws, walking frames backward from curFrame and stopping at the first taken
	/// throw without a foul. Throws not yet taken are skipped. Within each frame, throws are read
	/// first to last.
	/// </summary>
	public int getFoulsInRaw()
	{
		int num = 0;
		for (int num2 = curFrame; num2 >= 0; num2--)
		{
			FrameClass frameClass = frames[num2];
			for (int i = 0; i < frameClass.frameModel.isThrough.Count; i++)
			{
				if (frameClass.frameModel.isThrough[i])
				{
					if (frameClass.frameModel.isFoul[i])
					{
						num++;
						continue;
					}
					return num;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Builds a fresh Game of the same size and copies the listed fields. avatarPNGBytes is
	/// assigned by reference, so both games share one array. Frames are filled through makeCopy on
	/// the newly created frames, which relies on both arrays having the same length.
	/// </summary>
	public static Game makeDuplicate(Game g)
	{
		Game game = new Game(g.FRAME_COUNT);
		game.curFrame = g.curFrame;
		game.storedFrame = g.storedFrame;
		game.endOfGame = g.endOfGame;
		game.wallsRisen = g.wallsRisen;
		game.playerName = g.playerName;
		game.avatarPNGBytes = g.avatarPNGBytes;
		game.FRAME_COUNT = g.FRAME_COUNT;
		for (int i = 0; i < game.frames.Length; i++)
		{
			game.frames[i].makeCopy(g.frames[i]);
		}
		return game;
	}

	public void clearReplays()
	{
		foreach (FrameClass frameClass in frames)
		{
			frameClass.clearReplays();
		}
	}

	/// <summary>
	/// Files live directly under Application.persistentDataPath. saveGame and loadGame(string)
	/// build the same path.
	/// </summary>
	public static bool existsGame(string file)
	{
		string path = Application.persistentDataPath + "/" + file;
		return File.Exists(path);
	}

	public void saveGame(string file)
	{
		string path = Application.persistentDataPath + "/" + file;
		// Overwrites any existing file at that path.
		File.WriteAllBytes(path, ToByteArray());
	}

	/// <summary>
	/// Share format: a 4-byte length, the ToByteArray bytes, then every frame's replay blocks from
	/// getFrameAsByteArray. Returns null when no frame yields a replay, even though the game itself
	/// could be serialized.
	/// </summary>
	public byte[] getGameAsByteArray()
	{
		List<byte[]> list = new List<byte[]>();
		byte[] array = ToByteArray();
		byte[] array2 = new byte[array.Length + 4];
		byte[] bytes = BitConverter.GetBytes(array.Length);
		Array.Copy(bytes, 0, array2, 0, bytes.Length);
		Array.Copy(array, 0, array2, 4, array.Length);
		for (int i = 0; i < frames.Length; i++)
		{
			byte[] frameAsByteArray = getFrameAsByteArray(i);
			if (frameAsByteArray != null)
			{
				list.Add(frameAsByteArray);
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		int num = 0;
		foreach (byte[] item in list)
		{
			num += item.Length;
		}
		// The final size is the length-prefixed game plus all replay blocks, appended in frame
		// order.
		byte[] array3 = new byte[num + array2.Length];
		Array.Copy(array2, 0, array3, 0, array2.Length);
		int num2 = array2.Length;
		foreach (byte[] item2 in list)
		{
			Array.Copy(item2, 0, array3, num2, item2.Length);
			num2 += item2.Length;
		}
		return array3;
	}

	// Parses single game data
	public static Game parseShareGameData(ref Dictionary<uint, byte[]> replayData, byte[] game_data)
	{
		// Reverses getGameAsByteArray. It reads the length prefix and loads the game from that
		// slice. It then reads [uint replay ID][int length][data] blocks until the input ends,
		// adding each to replayData. Every length is checked against the bytes left before
		// copying, so truncated input throws ArgumentException. A replay ID already in the
		// dictionary also makes Add throw.
		byte[] array = new byte[4];
		Array.Copy(game_data, 0, array, 0, array.Length);
		int num = BitConverter.ToInt32(array, 0);
		if (num < 0 || num > game_data.Length - 4)
		{
			throw new ArgumentException("Game data length is out of range", "game_data");
		}
		byte[] array2 = new byte[num];
		Array.Copy(game_data, 4, array2, 0, array2.Length);
		// The 12 is provisional, because loadGame recomputes FRAME_COUNT from the data.
		Game game = new Game(12);
		game.loadGame(array2);
		// num2 is the read cursor, first placed right after the game block.
		int num2 = 4 + num;
		while (num2 < game_data.Length)
		{
			uint key = 0u;
			int num3 = 0;
			if (game_data.Length - num2 < 8)
			{
				throw new ArgumentException("Replay header is truncated", "game_data");
			}
			byte[] array3 = new byte[4];
			byte[] array4 = new byte[4];
			Array.Copy(game_data, num2, array3, 0, array3.Length);
			Array.Copy(game_data, num2 + 4, array4, 0, array4.Length);
			key = BitConverter.ToUInt32(array3, 0);
			num3 = BitConverter.ToInt32(array4, 0);
			if (num3 < 0 || num3 > game_data.Length - num2 - 8)
			{
				throw new ArgumentException("Replay data length is out of range", "game_data");
			}
			byte[] array5 = new byte[num3];
			Array.Copy(game_data, num2 + 4 + 4, array5, 0, array5.Length);
			replayData.Add(key, array5);
			num2 += 8 + num3;
		}
		return game;
	}

    /// <summary>
    /// Uses the same layout as getGameAsByteArray but carries the replay blocks of frame frID only.
    /// Returns null when that frame has none.
    /// </summary>
    public byte[] getGameFrameAsByteArray(int frID)
    {
        List<byte[]> list = new List<byte[]>();
        byte[] array = ToByteArray();
        byte[] array2 = new byte[array.Length + 4];
        byte[] bytes = BitConverter.GetBytes(array.Length);
        Array.Copy(bytes, 0, array2, 0, bytes.Length);
        Array.Copy(array, 0, array2, 4, array.Length);

        byte[] frameAsByteArray = getFrameAsByteArray(frID);
        if (frameAsByteArray != null)
        {
            list.Add(frameAsByteArray);
        }
        if (list.Count == 0) { 
            return null;
        }

        int num = 0;
        foreach (byte[] item in list) {
            num += item.Length;
        }
        byte[] array3 = new byte[num + array2.Length];
        Array.Copy(array2, 0, array3, 0, array2.Length);
        int num2 = array2.Length;
        foreach (byte[] item2 in list){
            Array.Copy(item2, 0, array3, num2, item2.Length);
            num2 += item2.Length;
        }
        return array3;
    }

    /// <summary>
    /// Emits one block per nonzero replay ID: a 4-byte ID, a 4-byte length, then the record read by
    /// ReplayManager. Returns null when the first two IDs are zero or no record could be loaded. A
    /// single block is returned as is; several are concatenated.
    /// </summary>
    public byte[] getFrameAsByteArray(int frID)
    {
        FrameClass frameClass = frames[frID];
        if (frameClass.frameModel.replayIDs[0] == 0 && frameClass.frameModel.replayIDs[1] == 0)
        {
            return null;
        }
        List<byte[]> list = new List<byte[]>();
        for (int i = 0; i < frameClass.frameModel.replayIDs.Length; i++) {
            if (frameClass.frameModel.replayIDs[i] == 0) {
                continue;
            }
            string file = FrameClass.generateFileName(frameClass.frameModel.replayIDs[i]);
            // A record that fails to load is skipped, so the result may hold fewer blocks than the
            // frame has IDs.
            byte[] array = ReplayManager.loadRecordToByteArray(file, false);
			if (array != null) {
                byte[] array2 = new byte[array.Length + 4 + 4];
                byte[] bytes = BitConverter.GetBytes(array.Length);
                byte[] bytes2 = BitConverter.GetBytes(frameClass.frameModel.replayIDs[i]);
                Array.Copy(bytes2, 0, array2, 0, bytes2.Length);
                Array.Copy(bytes, 0, array2, 4, bytes.Length);
                Array.Copy(array, 0, array2, 8, array.Length);
                list.Add(array2);
            }
        }
        if (list.Count == 0)
        {
            return null;
        }
        if (list.Count == 1)
        {
            return list[0];
        }
        int num = 0;
        foreach (byte[] item in list)
        {
            num += item.Length;
        }
        byte[] array3 = new byte[num];
        int num2 = 0;
        foreach (byte[] item2 in list)
        {
            Array.Copy(item2, 0, array3, num2, item2.Length);
            num2 += item2.Length;
        }
        return array3;
    }

	/// <summary>
	/// Header layout: curFrame int at 0, endOfGame at 4, wallsRisen at 5, ourPlayer at 6, win int
	/// at 7, name length at 11, avatar length at 15, and the UTF-8 name from 19. The avatar bytes
	/// follow, then each frame's fixed-size record. A null playerName is first replaced by an empty
	/// string. BitConverter writes in the machine's byte order.
	/// </summary>
	public byte[] ToByteArray()
	{
		if (playerName == null)
		{
			playerName = string.Empty;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(playerName);
		// 19 is the fixed header size, so num ends up as the offset where the frame records begin.
		int num = 19 + bytes.Length;
		if (avatarPNGBytes != null)
		{
			num += avatarPNGBytes.Length;
		}
		// Example: a 3-byte name and no avatar put the frame records at 22, with frame i at 22 + i
		// * FrameClass.getSize().
		byte[] array = new byte[FRAME_COUNT * FrameClass.getSize() + num];
		byte[] bytes2 = BitConverter.GetBytes(curFrame);
		byte[] bytes3 = BitConverter.GetBytes(endOfGame);
		byte[] bytes4 = BitConverter.GetBytes(wallsRisen);
		byte[] bytes5 = BitConverter.GetBytes((int)win);
		byte[] bytes6 = BitConverter.GetBytes(ourPlayer);
		byte[] bytes7 = BitConverter.GetBytes(bytes.Length);
		int value = 0;
		if (avatarPNGBytes != null)
		{
			value = avatarPNGBytes.Length;
		}
		byte[] bytes8 = BitConverter.GetBytes(value);
		Array.Copy(bytes2, 0, array, 0, bytes2.Length);
		Array.Copy(bytes3, 0, array, 4, bytes3.Length);
		Array.Copy(bytes4, 0, array, 5, bytes4.Length);
		Array.Copy(bytes6, 0, array, 6, bytes6.Length);
		Array.Copy(bytes5, 0, array, 7, bytes5.Length);
		Array.Copy(bytes7, 0, array, 11, bytes7.Length);
		Array.Copy(bytes8, 0, array, 15, bytes8.Length);
		Array.Copy(bytes, 0, array, 19, bytes.Length);
		if (avatarPNGBytes != null)
		{
			Array.Copy(avatarPNGBytes, 0, array, 19 + bytes.Length, avatarPNGBytes.Length);
		}
		for (int i = 0; i < frames.Length; i++)
		{
			Array.Copy(frames[i].ToByteArray(), 0, array, i * FrameClass.getSize() + num, FrameClass.getSize());
		}
		return array;
	}

	public void loadGame(string fileName)
	{
		string path = Application.persistentDataPath + "/" + fileName;
		if (File.Exists(path))
		{	
			byte[] array = File.ReadAllBytes(path);
			loadGame(array);
		}
	}

	/// <summary>
	/// Reads the header written by ToByteArray, checks that both lengths fit within the data, then
	/// rebuilds the frames. FRAME_COUNT becomes the bytes left after the header, name and avatar,
	/// divided by FrameClass.getSize(); any remainder is ignored. Header fields are assigned before
	/// the length check, so a failed check leaves them changed. The input needs at least 19 bytes,
	/// or the first copies throw.
	/// </summary>
	public void loadGame(byte[] all_array)
	{
		byte[] array = new byte[4];
		byte[] array2 = new byte[1];
		byte[] array3 = new byte[1];
		byte[] array4 = new byte[1];
		byte[] array5 = new byte[4];
		byte[] array6 = new byte[4];
		byte[] array7 = new byte[4];
		Array.Copy(all_array, 0, array, 0, array.Length);
		Array.Copy(all_array, 0 + 4, array2, 0, array2.Length);
		Array.Copy(all_array, 0 + 4 + 1, array3, 0, array3.Length);
		Array.Copy(all_array, 0 + 4 + 2, array4, 0, array4.Length);
		Array.Copy(all_array, 0 + 4 + 3, array5, 0, array5.Length);
		Array.Copy(all_array, 0 + 8 + 3, array6, 0, array6.Length);
		Array.Copy(all_array, 0 + 12 + 3, array7, 0, array7.Length);
		wallsRisen = BitConverter.ToBoolean(array3, 0);
		win = (GameResult)BitConverter.ToInt32(array5, 0);
		ourPlayer = BitConverter.ToBoolean(array4, 0);
		int num = BitConverter.ToInt32(array6, 0);
		int num2 = BitConverter.ToInt32(array7, 0);
		endOfGame = BitConverter.ToBoolean(array2, 0);
		curFrame = BitConverter.ToInt32(array, 0);
		// num is the name length and num2 the avatar length. The checks subtract from the array
		// length rather than adding the two lengths, so large values cannot overflow the
		// comparison.
		if (num < 0 || num2 < 0 || num > all_array.Length - 19 || num2 > all_array.Length - 19 - num)
		{
			throw new ArgumentException("Game data length is out of range", "all_array");
		}
		byte[] array8 = new byte[num];
		Array.Copy(all_array, 0 + 16 + 3, array8, 0, array8.Length);
		playerName = Encoding.UTF8.GetString(array8);
		// A zero avatar length loads as null, matching how ToByteArray writes a null avatar.
		if (num2 > 0)
		{
			avatarPNGBytes = new byte[num2];
			Array.Copy(all_array, 0 + 16 + 3 + num, avatarPNGBytes, 0, avatarPNGBytes.Length);
		}
		else
		{
			avatarPNGBytes = null;
		}
		int num3 = 19 + num + num2;
		byte[] array9 = new byte[FrameClass.getSize()];
		FRAME_COUNT = (all_array.Length - num3 - 0) / FrameClass.getSize();
		// Frames are first rebuilt with default types, then each one is overwritten from its
		// record by fromByteArray.
		initFramesArray();
		for (int i = 0; i < frames.Length; i++)
		{
			Array.Copy(all_array, i * FrameClass.getSize() + num3 + 0, array9, 0, FrameClass.getSize());
			frames[i].fromByteArray(array9);
		}
	}

	/// <summary>
	/// Rebuilds frames the same way initFramesArray does and rewinds curFrame and endOfGame. Other
	/// fields, such as storedFrame, the name and win, keep their values.
	/// </summary>
	public void Reset()
	{
		frames = new FrameClass[FRAME_COUNT];
		for (int i = 0; i < frames.Length - 1; i++)
		{
			frames[i] = new FrameClass(FrameType.TWO_THROUGHT, i + 1);
		}
		frames[FRAME_COUNT - 1] = new FrameClass(FrameType.ONE_THROUGHT, FRAME_COUNT);
		curFrame = 0;
		endOfGame = false;
	}

	/// <summary>
	/// Counts consecutive strike frames going backward from frame, inclusive. Returns 0 if that
	/// frame is not a strike.
	/// </summary>
	public int getStrikesInRow(int frame)
	{
		int num = 0;
		for (int num2 = frame; num2 >= 0; num2--)
		{
			if (frames[num2].frameModel.isStrike)
			{
				num++;
				continue;
			}
			break;
		}
		return num;
	}

	/// <summary>
	/// Turns a per-pin up-flag array into 0/1 values by position. The input needs at least 10
	/// entries.
	/// </summary>
	public static int[] makeUpKegs(bool[] upKegs)
	{
		int[] array = new int[10];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (upKegs[i] ? 1 : 0);
		}
		return array;
	}

	/// <summary>
	/// The input holds 1-based pin numbers, with 0 meaning empty. Example: {1, 0, 7} marks indices
	/// 0 and 6 as up. A value above 10 or below 0 indexes out of range.
	/// </summary>
	public static bool[] makeUpKegs(int[] upKegs)
	{
		bool[] array = new bool[10];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = false;
		}
		for (int j = 0; j < upKegs.Length; j++)
		{
			if (upKegs[j] != 0)
			{
				array[upKegs[j] - 1] = true;
			}
		}
		return array;
	}

	/// <summary>
	/// Returns the first GameParams.splits entry whose kegs match upKegs at every position, or
	/// null. Null entries are skipped.
	/// </summary>
	public KegsAwailable GetSplitId(bool[] upKegs)
	{
		KegsAwailable[] splits = GameParams.splits;
		foreach (KegsAwailable kegsAwailable in splits)
		{
			if (kegsAwailable != null)
			{
				bool flag = true;
				int i = 0;
				for (i = 0; i < upKegs.Length; i++)
				{
					if (upKegs[i] != kegsAwailable.kegs[i])
					{
						flag = false;
					}
				}
				if (flag)
				{
					return kegsAwailable;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Converts pin numbers the same way as makeUpKegs(int[]), then reports whether the resulting
	/// layout equals any entry in GameParams.splits.
	/// </summary>
	public bool checkSplit(int[] upKegs)
	{
		bool[] array = new bool[10];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = false;
		}
		for (int j = 0; j < upKegs.Length; j++)
		{
			if (upKegs[j] != 0)
			{
				array[upKegs[j] - 1] = true;
			}
		}
		KegsAwailable[] splits = GameParams.splits;
		foreach (KegsAwailable kegsAwailable in splits)
		{
			if (kegsAwailable != null)
			{
				bool flag = true;
				for (int k = 0; k < array.Length; k++)
				{
					if (array[k] != kegsAwailable.kegs[k])
					{
						flag = false;
					}
				}
				if (flag)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when no throw of the current frame has been taken yet.
	/// </summary>
	public bool isCurFrameEmpty()
	{
		for (int i = 0; i < frames[curFrame].frameModel.isThrough.Count; i++)
		{
			if (frames[curFrame].frameModel.isThrough[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the same test to any frame index.
	/// </summary>
	public bool isFrameEmpty(int id)
	{
		for (int i = 0; i < frames[id].frameModel.isThrough.Count; i++)
		{
			if (frames[id].frameModel.isThrough[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only for a game marked over before its first throw was taken.
	/// </summary>
	public bool isGameEmpty()
	{
		if (endOfGame && !frames[0].frameModel.isThrough[0])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True if any frame holds a nonzero replay ID.
	/// </summary>
	public bool hasReplays()
	{
		FrameClass[] array = frames;
		foreach (FrameClass frameClass in array)
		{
			uint[] replayIDs = frameClass.frameModel.replayIDs;
			foreach (uint num in replayIDs)
			{
				if (num != 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scores are cumulative, so the last frame with a score other than -1 holds the running total.
	/// Returns 0 when no frame is scored.
	/// </summary>
	public int getScore()
	{
		int result = 0;
		for (int i = 0; i < frames.Length; i++)
		{
			if (frames[i].frameModel.score != -1)
			{
				result = frames[i].frameModel.score;
			}
		}
		return result;
	}

	public Models.mdl_Frame makeThrow(int downPins, bool foul, int[] upKegs, ReplayManager replayData, ref byte[] cashed, ref uint replayID)
	{
		// Both game types, and any other, take the ten-pin throw path.
		switch (GameParams.gameType)
		{
			case GAME_TYPE.GT_Bowling:
			case GAME_TYPE.GT_CandlePin:
				return makeThrowTenPin(downPins, foul, upKegs, replayData, ref cashed, ref replayID);	
			default:
				return makeThrowTenPin(downPins, foul, upKegs, replayData, ref cashed, ref replayID);
		}
	}

	/// <summary>
	/// Applies one throw to the current frame and returns that frame's model, or null once
	/// endOfGame is set. A two-throw frame that is already full is skipped first, and storedFrame
	/// records the target. The branch for the frame's type then writes pins, flags and the replay
	/// and decides whether curFrame advances or the game ends. Scores are recomputed last.
	/// </summary>
	public Models.mdl_Frame makeThrowTenPin(int downPins, bool foul, int[] upKegs, ReplayManager replayData, ref byte[] cashed, ref uint replayID)
	{
		if (!endOfGame)
		{
			if (frames[curFrame].frameModel.isThrough[0] && frames[curFrame].frameModel.isThrough[1])
			{
				curFrame++;
			}
			storedFrame = curFrame;
			Models.mdl_Frame frameModel = frames[curFrame].frameModel;
			if (frameModel.frameType == FrameType.TWO_THROUGHT)
			{
				if (!frameModel.isThrough[0])
				{
					// On a strike, both throws are marked done at once, but only throught_num[0]
					// gets the pins.
					if (downPins == PIN_NUMBER)
					{
						frameModel.isThrough[0] = true;
						frameModel.isThrough[1] = true;
						frameModel.throught_num[0] = downPins;
						frameModel.isStrike = true;
						// Example with 12 frames: indices 0 to 9 advance normally. At index 10, a
						// strike moves on to 11 only if frame 9 was also a strike; otherwise the
						// game ends. At 11 the game ends.
						if (curFrame < FRAME_COUNT - 2)
						{
							curFrame++;
						}
						else if (curFrame < FRAME_COUNT - 1)
						{
							FrameClass frameClass = frames[curFrame - 1];
							if (frameClass.frameModel.isStrike)
							{
								curFrame++;
							}
							else
							{
								endOfGame = true;
							}
						}
						else
						{
							endOfGame = true;
						}
					}
					else
					{
						// The pin layout is stored only for non-strike first throws, and a foul
						// skips the split check.
						frameModel.throught_num[0] = downPins;
						frameModel.kegsUpAfterThrough[0].kegsUp = makeUpKegs(upKegs);
						if (foul)
						{
							frameModel.isFoul[0] = true;
						}
						else
						{
							frameModel.isSplit = checkSplit(upKegs);
						}
					}
					// With a ReplayManager, the throw is tagged with its frame and throw index and
					// the record bytes come back in cashed. Without one, cashed is empty and no
					// replay ID is kept.
					if (replayData != null)
					{
						replayData.setFrameThrought(storedFrame, 0);
						cashed = replayData.saveRecord();
					}
					else
					{
						cashed = new byte[0];
					}
					if (cashed.Length > 0)
					{
						// The new ID names the saved file and is also passed back through
						// replayID.
						frameModel.replayIDs[0] = FrameClass.generateReplayID();
						replayID = frameModel.replayIDs[0];
						ReplayManager.saveRecordArray(FrameClass.generateFileName(frameModel.replayIDs[0]), cashed);
					}
					else
					{	
						frameModel.replayIDs[0] = 0u;
					}
					frameModel.isThrough[0] = true;
				}
				else
				{
					// A spare is when both throws total PIN_NUMBER. A foul is recorded only when
					// the throw is not a spare.
					if (frameModel.throught_num[0] + downPins == PIN_NUMBER)
					{
						frameModel.isSpare = true;
					}
					else if (foul)
					{
						frameModel.isFoul[1] = true;
					}
					frameModel.throught_num[1] = downPins;
					frameModel.kegsUpAfterThrough[1].kegsUp = makeUpKegs(upKegs);
					// Example with 12 frames: indices 0 to 8 advance. At 9, a spare moves to index
					// 10 and turns it into a one-throw frame, while an open frame ends the game.
					// From 10 on, the game ends.
					if (curFrame < FRAME_COUNT - 3)
					{
						curFrame++;
					}
					else if (curFrame < FRAME_COUNT - 2)
					{
						if (frameModel.isSpare)
						{
							curFrame++;
							frames[curFrame].frameModel.frameType = FrameType.ONE_THROUGHT;
						}
						else
						{
							endOfGame = true;
						}
					}
					else
					{
						endOfGame = true;
					}
					if (replayData != null)
					{
						replayData.setFrameThrought(storedFrame, 1);
						cashed = replayData.saveRecord();
					}
					else
					{
						cashed = new byte[0];
					}
					if (cashed.Length > 0)
					{
						frameModel.replayIDs[1] = FrameClass.generateReplayID();
						replayID = frameModel.replayIDs[1];
						ReplayManager.saveRecordArray(FrameClass.generateFileName(frameModel.replayIDs[1]), cashed);
					}
					else
					{
						frameModel.replayIDs[1] = 0u;
					}
					frameModel.isThrough[1] = true;
				}
			}
			else
			{
				// One-throw frames always end the game. A strike writes its pins into the last
				// slot of throught_num instead of slot 0.
				if (!frameModel.isThrough[0])
				{
					if (downPins == PIN_NUMBER)
					{
						frameModel.throught_num[frameModel.throught_num.Count - 1] = downPins;
						frameModel.isStrike = true;
						endOfGame = true;
					}
					else
					{
						frameModel.throught_num[0] = downPins;
						if (foul)
						{
							frameModel.isFoul[0] = true;
						}
						endOfGame = true;
					}
				}
				if (replayData != null)
				{
					replayData.setFrameThrought(storedFrame, 0);
					cashed = replayData.saveRecord();
				}
				else
				{
					cashed = new byte[0];
				}
				if (cashed.Length > 0)
				{
					frameModel.replayIDs[0] = FrameClass.generateReplayID();
					replayID = frameModel.replayIDs[0];
					ReplayManager.saveRecordArray(FrameClass.generateFileName(frameModel.replayIDs[0]), cashed);
				}
				else
				{
					frameModel.replayIDs[0] = 0u;
				}
				// Marks every throw slot done, so the frame counts as complete.
				for (int i = 0; i < frameModel.isThrough.Count; i++)
				{
					frameModel.isThrough[i] = true;
				}
			}
			calcScoreTenPin();
			return frameModel;
		}
		return null;
	}

	/// <summary>
	/// Chooses the scoring rules by GameParams.gameType; unknown types use ten-pin.
	/// </summary>
	public void calcScore()
	{ 
		switch (GameParams.gameType) {
			case GAME_TYPE.GT_Bowling:
				calcScoreTenPin();
				break;
			case GAME_TYPE.GT_CandlePin:
				calcScoreCandlePin();
				break;
			default:
				calcScoreTenPin();
				break;
		}
	}

	/// <summary>
	/// Mirrors calcScoreTenPin, but treats a frame as complete only when its third throw is done.
	/// In frames from FRAME_COUNT - 3 onward, it also recomputes endOfGame from the pins thrown
	/// there.
	/// </summary>
	public void calcScoreCandlePin() 
	{
		for (int i = 0; i <= storedFrame; i++)
		{
			FrameClass frameClass = frames[i];
			int num = 0;
			int num2 = 0;
			for (int j = 0; j < frameClass.frameModel.throught_num.Count; j++)
			{
				num2 += frameClass.frameModel.throught_num[j];
			}
			if (i > 0)
			{
				num = frames[i - 1].frameModel.score;
			}
			if (frameClass.frameModel.isThrough[2])
			{
				if (i < FRAME_COUNT - 3)
				{
					if (!frameClass.frameModel.isSpare && !frameClass.frameModel.isStrike)
					{
						frameClass.frameModel.score = num2 + num;
					}
					else
					{
						if (frameClass.frameModel.isSpare)
						{
							if (frames[i + 1].frameModel.isThrough[0])
							{
								num2 += frames[i + 1].frameModel.throught_num[0];
								frameClass.frameModel.score = num2 + num;
							}
							else
							{
								return;
							}
						}
						if (frameClass.frameModel.isStrike)
						{
							if (i + 1 < FRAME_COUNT)
							{
								if (!frames[i + 1].frameModel.isStrike)
								{
									if (frames[i + 1].frameModel.isThrough[0] && frames[i + 1].frameModel.isThrough[1])
									{
										frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1];
									}
									else
									{
										return;
									}
								}
								else if (i + 2 < FRAME_COUNT && frames[i + 2].frameModel.isThrough[0])
								{
									frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1] + frames[i + 2].frameModel.throught_num[0];
								}
								else if (i + 2 >= FRAME_COUNT)
								{
									frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1];
								}
								else
								{
									return;
								}
							}
							else
							{
								frameClass.frameModel.score = num + num2;
							}
						}
					}
				}
				else
				{
					frameClass.frameModel.score = num2 + num;
					// endOfGame is cleared for each tail frame reached and set again only when one
					// of the checks below holds for that frame.
					endOfGame = false;
					if (i == FRAME_COUNT - 3 && frameClass.frameModel.frameType == FrameType.TWO_THROUGHT && num2 < 10 && frameClass.frameModel.throught_num[1] > 0)
					{
						endOfGame = true;
					}
					if (i == FRAME_COUNT - 2)
					{
						if (frameClass.frameModel.frameType == FrameType.ONE_THROUGHT && num2 > 0)
						{
							endOfGame = true;
						}
						if (frameClass.frameModel.frameType == FrameType.TWO_THROUGHT && frameClass.frameModel.throught_num[1] > 0)
						{
							endOfGame = true;
						}
					}
					if (i == FRAME_COUNT - 1 && num2 > 0)
					{
						endOfGame = true;
					}
				}
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// Walks frames 0 to storedFrame, adding each frame's pins to the previous frame's cumulative
	/// score. Before FRAME_COUNT - 3, a spare adds the next frame's first throw and a strike adds
	/// the next two throws, taking the second from frame i + 2 when frame i + 1 is also a strike.
	/// If those throws are not taken yet, the loop returns, leaving that frame and all later ones
	/// unscored. From FRAME_COUNT - 3 on, frames add only their own pins.
	/// </summary>
	public void calcScoreTenPin()
	{
		for (int i = 0; i <= storedFrame; i++)
		{
			FrameClass frameClass = frames[i];
			int num = 0;
			int num2 = 0;
			for (int j = 0; j < frameClass.frameModel.throught_num.Count; j++)
			{
				num2 += frameClass.frameModel.throught_num[j];
			}
			if (i > 0)
			{
				num = frames[i - 1].frameModel.score;
			}
			if (frameClass.frameModel.isThrough[1])
			{
				if (i < FRAME_COUNT - 3)
				{
					if (!frameClass.frameModel.isSpare && !frameClass.frameModel.isStrike)
					{
						// Open frame example: a previous total of 30 and throws of 4 and 3 give
						// 37.
						frameClass.frameModel.score = num2 + num;
					}
					else
					{
						if (frameClass.frameModel.isSpare)
						{
							if (frames[i + 1].frameModel.isThrough[0])
							{
								num2 += frames[i + 1].frameModel.throught_num[0];
								frameClass.frameModel.score = num2 + num;
							}
							else
							{
								return;
							}
						}
						if (frameClass.frameModel.isStrike)
						{
							if (i + 1 < FRAME_COUNT)
							{
								if (!frames[i + 1].frameModel.isStrike)
								{
									if (frames[i + 1].frameModel.isThrough[0] && frames[i + 1].frameModel.isThrough[1])
									{
										// Example: previous total 20, a strike frame whose slots
										// sum to 10, then 3 and 6 give 20 + 10 + 3 + 6 = 39.
										frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1];
									}
									else
									{
										return;
									}
								}
								else if (i + 2 < FRAME_COUNT && frames[i + 2].frameModel.isThrough[0])
								{
									frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1] + frames[i + 2].frameModel.throught_num[0];
								}
								else if (i + 2 >= FRAME_COUNT)
								{
									frameClass.frameModel.score = num + num2 + frames[i + 1].frameModel.throught_num[0] + frames[i + 1].frameModel.throught_num[1];
								}
								else
								{
									return;
								}
							}
							else
							{
								frameClass.frameModel.score = num + num2;
							}
						}
					}
				}
				else
				{
					frameClass.frameModel.score = num2 + num;
				}
			}
			else
			{
				// A pending second throw stops scoring before FRAME_COUNT - 3. Later frames are
				// scored from whatever pins they already hold.
				if (i < FRAME_COUNT - 3)
				{
					return;
				}
				frameClass.frameModel.score = num2 + num;
			}
		}
	}

	/// <summary>
	/// Logs each frame's throws through Unity's Debug.Log, only for frames with one or two throw
	/// slots.
	/// </summary>
	internal void print()
	{
		FrameClass[] array = frames;
		foreach (FrameClass frameClass in array)
		{
			if (frameClass.frameModel.throught_num.Count == 1)
			{
				Debug.Log("Frame " + frameClass.frameModel.frameNumber + " Th1 " + frameClass.frameModel.throught_num[0]);
			}

			if (frameClass.frameModel.throught_num.Count == 2)
			{
				Debug.Log("Frame " + frameClass.frameModel.frameNumber + " Th1 " + frameClass.frameModel.throught_num[0] + " Th2 " + frameClass.frameModel.throught_num[1]);
			}
		}
	}
}
