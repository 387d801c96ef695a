/*
 * Fills the score bar's UI slots from a Game's frame list, turning each frame's ball counts and
 * its strike, spare, foul and split flags into box marks and scores. Regular frames are 0 to
 * FRAME_COUNT-4, each drawn in its own slot. The three trailing frames share the single slot at
 * index FRAME_COUNT-3. updateScoreIndication and updateScoreReplayerIndication choose a visible
 * window from curFrame unless a saved StartEndFrame is passed back in; then they blank every slot
 * and write marks and scores. updateScoreFourIndication needs that window supplied. Each method
 * returns the window so the caller can pass it back on the next refresh and keep the view steady.
 */
using Bowling.GUI;
using UnityEngine.UI.Extensions;

public static class CommonTopScreen
{
	/// <summary>
	/// Inclusive range of frame indices shown in the slots; the update methods return it, and
	/// passing it back as st keeps the same window on the next redraw.
	/// </summary>
	public class StartEndFrame
	{
		public int startFrame;
		public int endFrame;
		public StartEndFrame(int start, int end)
		{
			startFrame = start;
			endFrame = end;
		}
	}
	/// <summary>
	/// Adds every recorded ball count of frames startFr through endFr inclusive, with no strike or
	/// spare bonus; e.g. frames holding [7,2] and [10] give 19. endFr must be a valid index into
	/// game.frames.
	/// </summary>
	public static int getFrameScore(int startFr, int endFr, Game game)
	{
		int sc = 0;
		for (int i = startFr; i <= endFr; ++i)
		{
			FrameClass cFrame = game.frames[i];
			for (int j = 0; j < cFrame.frameModel.throught_num.Count; j++)
			{
				sc += cFrame.frameModel.throught_num[j];
			}
		}
		return sc;
	}

	/// <summary>
	/// Regular frame i goes into slot i - startFrame, while all three trailing frames are merged
	/// into slot FRAME_COUNT-3, so the full layout uses FRAME_COUNT-2 slots; e.g. FRAME_COUNT 12
	/// gives ten slots, with frames 9, 10 and 11 sharing slot 9.
	/// </summary>
	public static StartEndFrame updateScoreIndication(Bowling.GUI.TopUIFrame[] througth, Game game, bool displayEmptyFrame, StartEndFrame st = null)
	{
		int startFrame = 0;
		int endFrame = 0;

		// With no saved window, one is chosen: a full-length slot array shows every frame,
		// otherwise the window follows curFrame.
		if (st == null)
		{
			if (througth.Length == game.FRAME_COUNT - 2)
			{
				startFrame = 0;
				endFrame = game.FRAME_COUNT - 1;
			}
			else
			{
				int curFr = game.curFrame;
				// Early in the game the window starts at frame 0 and covers Length-1 frames.
				if (curFr < througth.Length - 1)
				{
					startFrame = 0;
					endFrame = througth.Length - 2;

				}
				else if (curFr < (game.FRAME_COUNT - 3))
				{
					if (game.isCurFrameEmpty())
					{
						if (displayEmptyFrame)
						{
							endFrame = curFr;
						}
						else
						{
							endFrame = curFr - 1;
						}
					}
					else
					{
						endFrame = curFr;
					}

					// The window ends at the current frame, or one before it when that frame has
					// no balls and displayEmptyFrame is false, and reaches back Length-2 frames;
					// e.g. 5 slots with curFrame 6 already thrown give frames 3 to 6.
					startFrame = endFrame - througth.Length + 2;
				}
				else
				{
					// Once curFrame reaches the trailing frames, the window is pinned so that it
					// ends on the last frame.
					startFrame = game.FRAME_COUNT - 2 - througth.Length;
					endFrame = game.FRAME_COUNT - 1;
				}
			}
		}
		else
		{
			startFrame = st.startFrame;
			endFrame = st.endFrame;
		}
		// Every slot is blanked first so marks from an earlier window or an earlier throw never
		// linger.
		foreach (Bowling.GUI.TopUIFrame sf in througth)
		{
			foreach (TextPic tp in sf.frames)
			{
				tp.text = string.Empty;
			}
			sf.score.text = string.Empty;
		}
		// Only regular frames are drawn in this loop; the trailing three are merged into one slot
		// below.
		for (int i = 0; i < game.FRAME_COUNT - 3; ++i)
		{
			FrameClass cFrame = game.frames[i];
			if (i >= startFrame && i <= endFrame)
			{
				// Boxes for unthrown balls keep the "space" placeholder. Only tp[0] and tp[2]
				// reach the slot, as the first-ball and second-ball boxes, so a strike is shown in
				// the second box and the first stays "space".
				string[] tp = new string[3] { "space", "space", "space" };
				if (cFrame.frameModel.isStrike)
				{
					tp[2] = Game.strikeSign;
				}
				else
				{
					if (cFrame.frameModel.isThrough[0])
					{
						if (cFrame.frameModel.isFoul[0])
						{
							tp[0] = Game.foulSign;
						}
						else if (cFrame.frameModel.throught_num[0] != 0)
						{
							if (cFrame.frameModel.isSplit)
							{
								// A split shows the Splits entry for the first-ball count in place
								// of the plain digit.
								tp[0] = Splits[cFrame.frameModel.throught_num[0]];

							}
							else
							{
								tp[0] = cFrame.frameModel.throught_num[0].ToString();
							}
						}
						else
						{
							tp[0] = Game.zeroSign;
						}
					}
					if (cFrame.frameModel.isThrough[1])
					{
						if (cFrame.frameModel.isFoul[1])
						{
							tp[2] = Game.foulSign;
						}
						else if (!cFrame.frameModel.isSpare)
						{
							if (cFrame.frameModel.throught_num[1] != 0)
							{
								tp[2] = cFrame.frameModel.throught_num[1].ToString();
							}
							else
							{
								tp[2] = Game.zeroSign;
							}
						}
						else
						{
							// A spare replaces the second-ball count with the spare sign.
							tp[2] = Game.spareSign;
						}
					}
				}
				througth[i - startFrame].frames[0].text = tp[0];
				througth[i - startFrame].frames[1].text = tp[2];
			}
			// A score of -1 means the frame is not yet scored, so its score box stays blank.
			if (cFrame.frameModel.score != -1 && i >= startFrame)
			{
				througth[i - startFrame].score.text = cFrame.frameModel.score.ToString();
			}
		}
		// Ends as the score of the last of the three trailing frames that has one, or -1 if none
		// does. It is shown only once the game is over.
		int resultScore = -1;

		FrameClass frame = game.frames[game.FRAME_COUNT - 3];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		// First trailing frame: a strike or the first ball fills box 0, a spare fills box 1, and
		// an open second ball fills box 2.
		if (frame.frameModel.isStrike)
		{
			througth[game.FRAME_COUNT - 3].frames[0].text = Game.strikeSign;
		}
		else
		{
			if (frame.frameModel.isThrough[0])
			{
				if (frame.frameModel.isFoul[0])
				{
					througth[game.FRAME_COUNT - 3].frames[0].text = Game.foulSign;
				}
				else if (frame.frameModel.throught_num[0] != 0)
				{
					if (frame.frameModel.isSplit)
					{
						througth[game.FRAME_COUNT - 3].frames[0].text = Splits[frame.frameModel.throught_num[0]];
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[0].text = frame.frameModel.throught_num[0].ToString();
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[0].text = Game.zeroSign;
				}

			}
			if (frame.frameModel.isThrough[1])
			{
				if (!frame.frameModel.isSpare)
				{
					if (frame.frameModel.throught_num[1] != 0)
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = frame.frameModel.throught_num[1].ToString();
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.zeroSign;
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[1].text = Game.spareSign;
				}
			}
		}
		frame = game.frames[game.FRAME_COUNT - 2];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		// The second trailing frame writes into the first free box: box 1 if the first trailing
		// frame left it blank, else box 2. E.g. a strike then a strike puts strike signs in boxes
		// 0 and 1. A spare already fills box 1, so the next ball goes to box 2.
		int ind = 0;
		if (througth[game.FRAME_COUNT - 3].frames[1].text == string.Empty)
		{
			ind = 1;
		}
		else
		{
			ind = 2;
		}
		if (frame.frameModel.isStrike)
		{
			througth[game.FRAME_COUNT - 3].frames[ind].text = Game.strikeSign;
		}
		else
		{
			if (frame.frameModel.isThrough[0])
			{
				if (frame.frameModel.isFoul[0])
				{
					througth[game.FRAME_COUNT - 3].frames[ind].text = Game.foulSign;
				}
				else if (frame.frameModel.throught_num[0] != 0)
				{
					if (frame.frameModel.isSplit)
					{
						througth[game.FRAME_COUNT - 3].frames[ind].text = Splits[frame.frameModel.throught_num[0]];
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[ind].text = frame.frameModel.throught_num[0].ToString();
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[ind].text = Game.zeroSign;
				}
			}
			// Its second ball is drawn only when the frame started in box 1, so the ball lands in
			// box 2 and never past the slot's third box.
			if (frame.frameModel.isThrough[1] && ind == 1)
			{
				if (!frame.frameModel.isSpare)
				{
					if (frame.frameModel.throught_num[1] != 0)
					{
						througth[game.FRAME_COUNT - 3].frames[ind + 1].text = frame.frameModel.throught_num[1].ToString();
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[ind + 1].text = Game.zeroSign;
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[ind + 1].text = Game.spareSign;
				}
			}
		}
		frame = game.frames[game.FRAME_COUNT - 1];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		// The last trailing frame writes only into box 2, and only if box 2 is still empty, e.g.
		// after two strikes. Its second ball is never drawn.
		if (througth[game.FRAME_COUNT - 3].frames[2].text == string.Empty)
		{
			if (frame.frameModel.isStrike)
			{
				througth[game.FRAME_COUNT - 3].frames[2].text = Game.strikeSign;
			}
			else
			{
				if (frame.frameModel.isThrough[0])
				{
					if (frame.frameModel.isFoul[0])
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.foulSign;
					}
					else if (frame.frameModel.throught_num[0] != 0)
					{
						if (frame.frameModel.isSplit)
						{
							througth[game.FRAME_COUNT - 3].frames[2].text = Splits[frame.frameModel.throught_num[0]];
						}
						else
						{
							througth[game.FRAME_COUNT - 3].frames[2].text = frame.frameModel.throught_num[0].ToString();
						}

					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.zeroSign;
					}
				}
			}
		}
		// The merged slot gets its score text only when the game has ended.
		if (game.endOfGame)
		{
			througth[game.FRAME_COUNT - 3].score.text = resultScore.ToString();
		}
		StartEndFrame s = new StartEndFrame(startFrame, endFrame);
		return s;
	}
	/// <summary>
	/// Draws exactly as updateScoreIndication does and then adjusts one slot for twelve-frame
	/// games. st has no default, but passing null still selects a window from curFrame.
	/// </summary>
	public static StartEndFrame updateScoreReplayerIndication(Bowling.GUI.TopUIFrame[] througth, Game game, bool displayEmptyFrame, StartEndFrame st)
	{
		int startFrame = 0;
		int endFrame = 0;

		// The window rules match updateScoreIndication, so both views line up for the same game
		// state.
		if (st == null)
		{
			if (througth.Length == game.FRAME_COUNT - 2)
			{
				startFrame = 0;
				endFrame = game.FRAME_COUNT - 1;
			}
			else
			{
				int curFr = game.curFrame;
				if (curFr < througth.Length - 1)
				{
					startFrame = 0;
					endFrame = througth.Length - 2;
				}
				else if (curFr < (game.FRAME_COUNT - 3))
				{
					if (game.isCurFrameEmpty())
					{
						if (displayEmptyFrame)
						{
							endFrame = curFr;
						}
						else
						{
							endFrame = curFr - 1;
						}
					}
					else
					{
						endFrame = curFr;
					}

					startFrame = endFrame - througth.Length + 2;
				}
				else
				{
					startFrame = game.FRAME_COUNT - 2 - througth.Length;
					endFrame = game.FRAME_COUNT - 1;
				}
			}
		}
		else
		{
			startFrame = st.startFrame;
			endFrame = st.endFrame;
		}
		foreach (Bowling.GUI.TopUIFrame sf in througth)
		{
			foreach (TextPic tp in sf.frames)
			{
				tp.text = string.Empty;
			}
			sf.score.text = string.Empty;
		}
		for (int i = 0; i < game.FRAME_COUNT - 3; ++i)
		{
			FrameClass cFrame = game.frames[i];
			if (i >= startFrame && i <= endFrame)
			{
				string[] tp = new string[3] { "space", "space", "space" };
				if (cFrame.frameModel.isStrike)
				{
					tp[2] = Game.strikeSign;
				}
				else
				{
					if (cFrame.frameModel.isThrough[0])
					{
						if (cFrame.frameModel.isFoul[0])
						{
							tp[0] = Game.foulSign;
						}
						else if (cFrame.frameModel.throught_num[0] != 0)
						{
							if (cFrame.frameModel.isSplit)
							{
								tp[0] = Splits[cFrame.frameModel.throught_num[0]];
							}
							else
							{
								tp[0] = cFrame.frameModel.throught_num[0].ToString();
							}
						}
						else
						{
							tp[0] = Game.zeroSign;
						}
					}
					if (cFrame.frameModel.isThrough[1])
					{
						if (cFrame.frameModel.isFoul[1])
						{
							tp[2] = Game.foulSign;
						}
						else if (!cFrame.frameModel.isSpare)
						{
							if (cFrame.frameModel.throught_num[1] != 0)
							{
								tp[2] = cFrame.frameModel.throught_num[1].ToString();
							}
							else
							{
								tp[2] = Game.zeroSign;
							}
						}
						else
						{
							tp[2] = Game.spareSign;
						}
					}
				}
				througth[i - startFrame].frames[0].text = tp[0];
				througth[i - startFrame].frames[1].text = tp[2];
			}
			if (cFrame.frameModel.score != -1 && i >= startFrame)
			{
				througth[i - startFrame].score.text = cFrame.frameModel.score.ToString();
			}
		}
		int resultScore = -1;

		FrameClass frame = game.frames[game.FRAME_COUNT - 3];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		if (frame.frameModel.isStrike)
		{
			througth[game.FRAME_COUNT - 3].frames[0].text = Game.strikeSign;
		}
		else
		{
			if (frame.frameModel.isThrough[0])
			{
				if (frame.frameModel.isFoul[0])
				{
					througth[game.FRAME_COUNT - 3].frames[0].text = Game.foulSign;
				}
				else if (frame.frameModel.throught_num[0] != 0)
				{
					if (frame.frameModel.isSplit)
					{
						througth[game.FRAME_COUNT - 3].frames[0].text = Splits[frame.frameModel.throught_num[0]];
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[0].text = frame.frameModel.throught_num[0].ToString();
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[0].text = Game.zeroSign;
				}

			}
			if (frame.frameModel.isThrough[1])
			{
				if (!frame.frameModel.isSpare)
				{
					if (frame.frameModel.throught_num[1] != 0)
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = frame.frameModel.throught_num[1].ToString();
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.zeroSign;
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[1].text = Game.spareSign;
				}
			}
		}
		frame = game.frames[game.FRAME_COUNT - 2];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		int ind = 0;
		if (througth[game.FRAME_COUNT - 3].frames[1].text == string.Empty)
		{
			ind = 1;
		}
		else
		{
			ind = 2;
		}
		if (frame.frameModel.isStrike)
		{
			througth[game.FRAME_COUNT - 3].frames[ind].text = Game.strikeSign;
		}
		else
		{
			if (frame.frameModel.isThrough[0])
			{
				if (frame.frameModel.isFoul[0])
				{
					througth[game.FRAME_COUNT - 3].frames[ind].text = Game.foulSign;
				}
				else if (frame.frameModel.throught_num[0] != 0)
				{
					if (frame.frameModel.isSplit)
					{
						througth[game.FRAME_COUNT - 3].frames[ind].text = Splits[frame.frameModel.throught_num[0]];
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[ind].text = frame.frameModel.throught_num[0].ToString();
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[ind].text = Game.zeroSign;
				}

			}
			if (frame.frameModel.isThrough[1] && ind == 1)
			{
				if (!frame.frameModel.isSpare)
				{
					if (frame.frameModel.throught_num[1] != 0)
					{
						througth[game.FRAME_COUNT - 3].frames[ind + 1].text = frame.frameModel.throught_num[1].ToString();
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[ind + 1].text = Game.zeroSign;
					}
				}
				else
				{
					througth[game.FRAME_COUNT - 3].frames[ind + 1].text = Game.spareSign;
				}
			}
		}
		frame = game.frames[game.FRAME_COUNT - 1];
		if (frame.frameModel.score != -1)
		{
			if (resultScore == -1)
			{
				resultScore = 0;
			}
			resultScore = frame.frameModel.score;
		}
		if (througth[game.FRAME_COUNT - 3].frames[2].text == string.Empty)
		{
			if (frame.frameModel.isStrike)
			{
				througth[game.FRAME_COUNT - 3].frames[2].text = Game.strikeSign;
			}
			else
			{
				if (frame.frameModel.isThrough[0])
				{
					if (frame.frameModel.isFoul[0])
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.foulSign;
					}
					else if (frame.frameModel.throught_num[0] != 0)
					{
						if (frame.frameModel.isSplit)
						{
							througth[game.FRAME_COUNT - 3].frames[2].text = Splits[frame.frameModel.throught_num[0]];
						}
						else
						{
							througth[game.FRAME_COUNT - 3].frames[2].text = frame.frameModel.throught_num[0].ToString();
						}
					}
					else
					{
						througth[game.FRAME_COUNT - 3].frames[2].text = Game.zeroSign;
					}
				}
			}
		}
		if (game.endOfGame)
		{
			througth[game.FRAME_COUNT - 3].score.text = resultScore.ToString();
		}
		// With FRAME_COUNT 12, the text in box 1 of slot 4 moves to box 2 and box 1 is cleared.
		if (game.FRAME_COUNT == 12)
		{
			througth[4].frames[2].text = througth[4].frames[1].text;
			througth[4].frames[1].text = string.Empty;
		}
		StartEndFrame s = new StartEndFrame(startFrame, endFrame);
		return s;
	}
	/// <summary>
	/// Split marks indexed by the first-ball pin count, covering counts 0 to 9. Each mark is
	/// written into the box in place of the plain count.
	/// </summary>
	public static readonly string[] Splits = new string[] { "0crcl", "1crcl", "2crcl", "3crcl", "4crcl", "5crcl", "6crcl", "7crcl", "8crcl", "9crcl" };

	/// <summary>
	/// Compact view: each slot holds one text plus a background that is enabled for scored frames.
	/// st must be non-null because the window is read from it directly.
	/// </summary>
	public static StartEndFrame updateScoreFourIndication(Bowling.GUI.TopUIFrame[] througth, Game game, bool displayEmptyFrame, StartEndFrame st)
	{
		int cFrames = 3;

		int startFrame = st.startFrame;
		int endFrame = st.endFrame;
		// Every slot is blanked and its background hidden before the window is redrawn.
		foreach (Bowling.GUI.TopUIFrame sf in througth)
		{

			sf.txt.text = string.Empty;
			sf.back.enabled = false;
		}
		for (int i = 0; i < game.FRAME_COUNT - 3; ++i)
		{
			FrameClass cFrame = game.frames[i];
			if (i >= startFrame && i <= endFrame)
			{
				string[] tp = new string[3] { string.Empty, string.Empty, string.Empty };
				// Unscored frames show their marks joined into one string in white. Scored frames
				// show only the score, in black on the enabled background.
				if (cFrame.frameModel.score == -1)
				{
					if (cFrame.frameModel.isStrike)
					{
						tp[1] = Game.strikeSign;
					}
					else
					{
						if (cFrame.frameModel.isThrough[0])
						{
							if (cFrame.frameModel.throught_num[0] != 0)
							{
								if (cFrame.frameModel.isSplit)
								{
									tp[0] = Splits[cFrame.frameModel.throught_num[0]];
								}
								else
								{
									tp[0] = cFrame.frameModel.throught_num[0].ToString();
								}
							}
							else
							{
								tp[1] = Game.zeroSign;
							}
						}
						if (cFrame.frameModel.isThrough[1])
						{
							if (!cFrame.frameModel.isSpare)
							{
								if (cFrame.frameModel.throught_num[1] != 0)
								{
									tp[0] = string.Empty;
									tp[1] = cFrame.frameModel.score.ToString();
								}
								else
								{
									tp[0] = string.Empty;
									tp[1] = Game.zeroSign;
								}
							}
							else
							{
								tp[0] = string.Empty;
								tp[1] = Game.spareSign;
							}
						}
					}
					int ind = i - startFrame;
					// Caps the slot index at FRAME_COUNT-3.
					if (i - startFrame > game.FRAME_COUNT - 3)
					{
						ind = game.FRAME_COUNT - 3;
					}
					througth[ind].txt.text = tp[0] + tp[1] + tp[2];
					througth[ind].txt.color = UnityEngine.Color.white;
				}
				else
				{
					int ind = i - startFrame;
					if (i - startFrame > game.FRAME_COUNT - 3)
					{
						ind = game.FRAME_COUNT - 3;
					}
					througth[ind].txt.text = cFrame.frameModel.score.ToString();
					througth[ind].back.enabled = true;
					througth[ind].txt.color = UnityEngine.Color.black;
				}
			}
		}
		// Once play reaches the trailing frames, slot 3 shows their marks joined in order, or the
		// final total when the game ends. E.g. strike, strike, 7 reads as two strike signs
		// followed by 7.
		if (game.curFrame >= game.FRAME_COUNT - 3)
		{
			string total = string.Empty;
			int resultScore = -1;
			for (int i = game.FRAME_COUNT - 3; i < game.FRAME_COUNT; i++)
			{
				FrameClass frame = game.frames[i];
				if (i >= startFrame && i <= endFrame)
				{
					if (frame.frameModel.score != -1)
					{
						if (resultScore == -1)
						{
							resultScore = 0;
						}
						resultScore = frame.frameModel.score;
					}
					if (frame.frameModel.isStrike)
					{
						total += Game.strikeSign;
					}
					else
					{
						if (frame.frameModel.isThrough[0])
						{
							if (frame.frameModel.isFoul[0])
							{
								total += Game.foulSign;
							}
							else if (frame.frameModel.throught_num[0] != 0)
							{
								if (frame.frameModel.isSplit)
								{
									total += Splits[frame.frameModel.throught_num[0]];
								}
								else
								{
									total += frame.frameModel.throught_num[0].ToString();
								}
							}
							else
							{
								total += Game.zeroSign;
							}
						}
						// The last trailing frame contributes only its first ball.
						if (frame.frameModel.isThrough[1] && i != game.FRAME_COUNT - 1)
						{
							if (frame.frameModel.isFoul[1])
							{
								total += Game.foulSign;
							}
							else if (!frame.frameModel.isSpare)
							{
								if (frame.frameModel.throught_num[1] != 0)
								{
									// The int is appended directly, and string concatenation
									// formats it as digits.
									total += frame.frameModel.throught_num[1];
								}
								else
								{
									total += Game.zeroSign;
								}
							}
							else
							{
								total += Game.spareSign;
							}
						}
					}
				}
				else
				{
					total += string.Empty;
				}

			}
			if (game.endOfGame)
			{
				// resultScore is the score of the last scored trailing frame inside the window, or
				// -1 if none has a score.
				througth[3].txt.text = resultScore.ToString();
				througth[3].back.enabled = true;
				througth[3].txt.color = UnityEngine.Color.black;
			}
			else
			{
				througth[3].back.enabled = false;
				througth[3].txt.color = UnityEngine.Color.white;
				througth[3].txt.text = total;
			}
		}
		StartEndFrame s = new StartEndFrame(startFrame, endFrame);
		return s;
	}
}
