/*
 * Ordered list of one direction's load screens for a pattern. Add checks each new screen against
 * the list's last entry and the pattern's Travel, then returns an empty string on success or a
 * message on rejection. It also links each added screen to the one before it, so the screen's
 * footages can be derived.
 */
using System.Collections.Generic;

namespace Jalmeria
{
	public class PatternLoadScreens : List<LoadScreen>
	{
		#region Fields

		private Direction mDirection;
		private Pattern mPattern;

		#endregion

		#region Constructor

		public PatternLoadScreens(Direction direction, Pattern pattern ,string Lang)
		{
			mDirection = direction;
			mPattern = pattern;
		}

		#endregion

		#region Public Methods

		public string Add(int startBoard, int stopBoard, int loads, int speed, float ef)
		{
			if (mDirection != Direction.Forward)
			{
				if (base.Count != 0 && base[base.Count - 1].EndFootage == 0)//not really, LoadScreens [Count - 1].Endfootage = 0 on several places in the pattern
					return "End of pattern reached, can't add more loads";

				if (stopBoard - startBoard + 1 < 4)
					return "Load stream must cross at least 4 boards";  

				// The check needs Count > 1 because the first reverse screen is forced to zero
				// loads, so a loaded screen may follow it.
				if (base.Count > 1 && ((base[base.Count - 1].Loads == 0) && (loads != 0)))
					return "You cannot enter a load value greater than 0 when a previous load value is 0";

				// A clean-only reverse screen must end below the previous screen's end.
				if (loads == 0 && base.Count != 0 && ef >= base[base.Count - 1].EndFootage)
					return "End footage must be smaller than start footage";

				base.Add(new LoadScreen(mDirection, mPattern));

				if (base.Count != 1)
				{
					base[base.Count - 1].Start = startBoard;
					base[base.Count - 1].Stop = stopBoard;
					base[base.Count - 1].Loads = loads;
					base[base.Count - 1].Speed = speed;
					base[base.Count - 1].EndFootage = ef;
				}
				else
				{
					// The first reverse screen ignores the given boards, loads and end footage;
					// with no previous screen, its EndFootage reads as RTravel.
					base[base.Count - 1].Start = 2;
					base[base.Count - 1].Stop = 38;
					base[base.Count - 1].Loads = 0;
					base[base.Count - 1].Speed = speed;
				}

				// Linking happens before the footage check below, which reads EndFootage through
				// the previous chain.
				if (base.Count > 1)
					base[base.Count - 1].PreviousLoadScreen = base[base.Count - 2];

				// A screen whose derived end is negative, or is 0 while still loaded, is removed
				// again, which leaves the list as it was.
				if ((base[base.Count - 1].EndFootage < 0) || ((base[base.Count - 1].EndFootage <= 0) && (base[base.Count - 1].Loads != 0)))
				{
					base.RemoveAt(base.Count - 1);
					return "You entered a value that caused the reverse distance to be less than 0";
				}
			}
			else
			{
				if (base.Count != 0 && base[base.Count - 1].EndFootage == mPattern.Travel)
					return "End of pattern reached, can't add more loads";

				if (stopBoard - startBoard + 1 < 4)
					return "Load stream must cross at least 4 boards";

				if (base.Count == 0 && loads == 0)
					return "Loads in first forward screen can't be 0";

				if (mPattern.Travel == 0)
					return "The current pattern distance is invalid";

				if ((base.Count != 0) && ((base[base.Count - 1].Loads == 0) && (loads != 0)))
					return "You cannot enter a load value greater than 0 when a previous load value is 0";

				// Count is at least 1 here, since an empty list with zero loads was rejected
				// above.
				if (loads == 0 && ef <= base[base.Count - 1].EndFootage)
					return "End footage must be greater than start footage";

				base.Add(new LoadScreen(mDirection, mPattern));
				base[base.Count - 1].Start = startBoard;
				base[base.Count - 1].Stop = stopBoard;
				base[base.Count - 1].Loads = loads;
				base[base.Count - 1].Speed = speed;
				base[base.Count - 1].EndFootage = ef;

				if (base.Count > 1)
					base[base.Count - 1].PreviousLoadScreen = base[base.Count - 2];

				// A forward screen may not end past Travel, and a loaded screen may not end
				// exactly at Travel.
				if (((base[base.Count - 1].EndFootage > mPattern.Travel) || ((base[base.Count - 1].EndFootage >= mPattern.Travel) && (base[base.Count - 1].Loads != 0))))
				{
					base.RemoveAt(base.Count - 1);
					return "You Entered a value that caused the oil pattern distance to be exceeded";
				}
			}

			return string.Empty;
		}

		#endregion
	}
}
