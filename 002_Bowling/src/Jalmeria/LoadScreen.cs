/*
 * Models one screen of oil loads, with a board range, load count and speed, whose end footage is
 * derived from the screen before it. Screens chain through PreviousLoadScreen, so StartFootage
 * reads the previous screen's EndFootage, and that read recurses back to the head of the chain
 * each time.
 */
namespace Jalmeria
{
	public class LoadScreen
	{
		#region Fields

		private int mStart;
		private int mStop;
		private int mLoads;
		private int mSpeed;
		private float mEndFootage;
		private Direction mDirection;
		private LoadScreen mPrevious;
		private Pattern mPattern;
		private bool mOldMath;

		#endregion

		#region Constructor

		public LoadScreen(Direction direction, Pattern pattern)
		{
			mDirection = direction;
			mPattern = pattern;
			mOldMath = false;
		}

		#endregion

		#region Public Properties

		public int Crossed
		{
			// Counts the boards inclusively and multiplies by loads; boards 2..38 with 3 loads
			// give 37 * 3 = 111.
			get { return ((mStop - mStart) + 1) * mLoads; }
		}

		public Direction Direction
		{
			get { return mDirection; }
			set { mDirection = value; }
		}

		public float EndFootage
		{
			get
			{
				// mOldMath is set only to false, in the constructor, so reads take the NewMath
				// branches; a reverse screen with no previous screen ends at RTravel.
				if (mOldMath == true)
					if (mDirection == Direction.Forward)
						return OldMathForward();
					else
					{
						if (mPrevious != null)
							return OldMathReverse();
						else
							return mPattern.RTravel;
					}
				else
					if (mDirection == Direction.Forward)
						return NewMathForward();
					else
					{
						if (mPrevious != null)
							return NewMathReverse();
						else
							return mPattern.RTravel;
					}
			}
			// The stored value is returned only when Loads is 0, and never for a reverse screen
			// that has no previous screen.
			set { mEndFootage = value; }
		}

		public int Loads
		{
			get { return mLoads; }
			set { mLoads = value; }
		}

		internal LoadScreen PreviousLoadScreen
		{
			get { return mPrevious; }
			set { mPrevious = value; }
		}

		public int Speed
		{
			get { return mSpeed; }
			set { mSpeed = value; }
		}

		public int Start
		{
			get { return mStart; }
			set { mStart = value; }
		}

		public float StartFootage
		{
			get
			{
				// Forward chains start at foot 0, and reverse chains start at Travel.
				if (((mPrevious == null) && (mDirection == Direction.Forward)))
					return 0;

				if (mPrevious != null)
					return mPrevious.EndFootage;
				else
					return mPattern.Travel;
			}
		}

		public string StartText
		{
			get
			{
				// Boards below 20 get an L suffix and boards above 20 read as 40 minus the board
				// with an R suffix; for example, 7 gives 7L and 25 gives 15R.
				if (mStart < 20)
					return mStart.ToString() + "L";
				else if (mStart <= 20)
					return "20";
				else
					return (40 - mStart).ToString() + "R";
			}
		}

		public int Stop
		{
			get { return mStop; }
			set { mStop = value; }
		}

		public string StopText
		{
			get
			{
				if (mStop < 20)
					return mStop.ToString() + "L";
				else if (mStop <= 20)
					return "20";
				else
					return (40 - mStop).ToString() + "R";
			}
		}

		public int TotalOil
		{
			get { return (mDirection == Direction.Forward ? mPattern.FVPB : mPattern.RVPB) * Crossed; }
		}

		#endregion

		#region Private Methods

		private float NewMathForward()
		{
			if (mLoads == 0)
				return mEndFootage;

			if (mPrevious != null)
			{
				// Adds speed * loads * 17 / 12 tenths of a foot with no cap; a previous end of
				// 5.95 with speed 16 and loads 6 gives 5.95 + 13.6 = 19.55.
				float number = mSpeed * mLoads * 17f / 12f;
				float test = ((float)StartFootage * 10 + number) / 10;
				return (test);
			}

			// The first screen counts one load fewer and is capped at Travel; speed 14 with loads
			// 4 gives 14 * 3 * 17 / 12 / 10 = 5.95.
			float number2 = mSpeed * (mLoads - 1) * 17f / 12f;
			float test2 = ((float)StartFootage * 10 + number2) / 10;

			if (test2 > mPattern.Travel)
				return mPattern.Travel;

			return (test2);
		}

		private float NewMathReverse()
		{
			float number = mSpeed * mLoads * 17f / 12f;

			if (mLoads == 0)
				return mEndFootage;

			float test = ((float)StartFootage * 10 - number) / 10;

			// Results under one foot snap to 0; for example, a start of 40 with speed 20 and loads
			// 3 gives 40 - 8.5 = 31.5.
			if (test < 1)
				return 0;
			
			return test;
		}

		private float OldMathForward()
		{
			if (mLoads == 0)
				return mEndFootage;

			if ((mSpeed * mLoads * (float)1.7 / 12 + StartFootage) > mPattern.Travel)
				return mPattern.Travel;

			return (mSpeed * mLoads * (float)1.7 / 12 + StartFootage);
		}

		private float OldMathReverse()
		{
			if (mLoads == 0)
				return mEndFootage;

			if ((StartFootage - (mSpeed * mLoads * (float)1.7 / 12)) < 0)
				return 0;

			return (StartFootage - (mSpeed * mLoads * (float)1.7 / 12));
		}

		#endregion
	}
}
