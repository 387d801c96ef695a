/*
 * Parses a pattern file and turns its forward and reverse screens into Units, a grid indexed by
 * board and then by foot. drawFromFile must run first, and the reverse pass adds onto the values
 * the forward pass wrote.
 */
using UnityEngine;

namespace Jalmeria
{
	public static class Drawer
	{
		private static Pattern mPattern;
		private static MachineAndModel mModel;
		private static Machine mMachine;

		/// <summary>
		/// Rebuilt on each drawFromFile as boards 0..40 by feet 0..59, so a rounded end footage
		/// above 59 throws IndexOutOfRangeException.
		/// </summary>
		public static float[,] Units;
		public static void drawFromFile(TextAsset txt)
		{
			mPattern = new Pattern();
			mPattern.OpenPatternFromFile(txt);
			SetGrid();
		}

		private static void SetGrid()
		{
			Units = new float[41, 60];
			Graph3DForward();
			Graph3DReverse();
		}

		private static void Graph3DForward()
		{

			int ef = 0;
			float[] i = new float[39];
			int y1 = 0;
			int[] pins = new int[39];
			int[] endBoard = new int[39];
			float[] time = new float[39];
			int[] speeds = new int[61];

			int ns = mPattern.mForward.Count - 1;

			// y1 is the first foot not yet covered, and each screen covers feet y1 through its
			// rounded end footage.
			for (int ii = 0; ii <= ns; ii++)
			{
				int sb = mPattern.mForward[ii].Start;
				int eb = mPattern.mForward[ii].Stop;
				int l = mPattern.mForward[ii].Loads;
				int s = mPattern.mForward[ii].Speed;
				float ef1 = mPattern.mForward[ii].EndFootage;
				ef = Mathf.RoundToInt(ef1);

				//If loads = 0, this is clean-only and need to program 12 inches/sec on all boards
				if (l <= 0)
				{
					for (int b = 2; b <= 38; b++)
					{
						// A clean-only screen adds travel time to every board 2..38; for example,
						// feet 0..10 at speed 20 add 12 * 11 / 20 = 6.6.
						time[b] += ((float)(12 * (ef - y1 + 1))) / ((float)s);
						if (endBoard[b] == 0)
						{
							endBoard[b] = y1;
						}
					}

					for (int x = y1; x <= ef; x++)
					{
						speeds[x] = s;
					}

					y1 = ef + 1;
					continue;
				}

				for (int x = y1; x <= ef; x++)
				{
					for (int b = sb; b <= eb; b++)
					{
						// Loaded boards get 339 divided by speed on each foot (16.95 at speed 20)
						// and record this screen's end as their last oiled foot.
						Units[b, x] = 339f / s;
						endBoard[b] = ef;
						speeds[x] = s;
						if (x == ef)
						{
							pins[b] += l;
						}
					}
					for (int b = 2; b <= 38; b++)
					{
						if (x == ef && ((b < sb) | (b > eb)))
						{
							time[b] += ((float)(12 * (ef - y1 + 1))) / ((float)s);
						}
					}
				}
				y1 = ef + 1;
			}

			for (int x = 2; x <= 38; x++)
			{
				// At the final foot each board holds its loads times 1.5, and the feet between its
				// last oiled foot and that end are stepped by a slope spread over the board's
				// accumulated time.
				Units[x, ef] = pins[x] * 1.5f;

				i[x] = (Units[x, endBoard[x]] - Units[x, ef]) / (0 - time[x]);

				for (int b = endBoard[x] + 1; b <= ef - 1; b++)
				{
					Units[x, b] = Units[x, b - 1] + (i[x] * 12) / speeds[b];
				}
			}
		}

		private static void Graph3DReverse()
		{

			int sb = 0;
			int eb = 0;
			int y2 = 0;
			int ns = mPattern.mReverse.Count - 1;

			for (int ii = 0; ii <= ns; ii++)
			{
				int l = mPattern.mReverse[ii].Loads;
				int s = mPattern.mReverse[ii].Speed;
				float ef1 = mPattern.mReverse[ii].EndFootage;
				int ef = Mathf.RoundToInt(ef1);

				if (l > 0 && ef < mPattern.Travel)
				{
					sb = mPattern.mReverse[ii].Start;
					eb = mPattern.mReverse[ii].Stop;
				}
				// A clean-only screen ending above 0 sets y2 to Travel, but the else branch below
				// then sets y2 to ef - 1, so the next loaded screen starts one foot below this
				// end.
				if (l == 0 && ef > 0)
				{
					y2 = mPattern.Travel;
				}
				if (l > 0)
				{
					for (int x = y2; x >= ef; x += (-1))
					{
						for (int b = sb; b <= eb; b++)
						{
							// Each cell from y2 down to ef becomes twice its value plus 339 /
							// speed.
							Units[b, x] = Units[b, x] + ((Units[b, x] + 339f / s));
						}
					}
					y2 = ef - 1;
				}
				else if (ef == 0)
				{
					for (int x = y2; x >= ef; x += -1)
					{
						for (int b = sb; b <= eb; b++)
						{
							Units[b, x] = Units[b, x] + ((Units[b, x] + 339f / s));
						}
					}
				}
				else
				{
					y2 = ef - 1;
				}
			}
		}
	}
}
