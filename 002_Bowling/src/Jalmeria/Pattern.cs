/*
 * Holds one lane pattern: machine settings read from a file, plus forward and reverse lists of
 * load screens. OpenPatternFromFile replaces both lists, copies and range-checks settings from a
 * PatternValsFromFile, and adds each screen row through PatternLoadScreens.Add, whose checks
 * depend on Travel and on the screens already added. Setting Travel through the property trims
 * screens that no longer fit, while loading writes the field directly, so nothing is trimmed then.
 * LoadScreen reads Travel, RTravel, FVPB and RVPB back from this object to derive footages and oil
 * totals.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Jalmeria
{
    public class Pattern
    {
        public const string Lang = "en";

        #region Fields

        private Machine mMachine;
        private MachineAndModel mModel;
        public PatternLoadScreens mReverse;
        public PatternLoadScreens mForward;

        private long mId = -1;
        private bool mIsBase;
        private string mPattern;
        private string mNotes;
        private int mCleanOilBoth = 0;
        private int mDistanceToEndOfLane = 727; //default
        private int mNoOilNearFouline = 20;
        private int mStartOil = 135;
        private int mStartCleaner = 200;
        private int mDropSqueegee = 195;
        private int mDropDuster = 190;
        private int mLastCleanerSquirt = 50;
        private int mLiftDuster = 0;
        private int mStopDuster = 12;
        private int mBufferUpStopDelay = 6;
        private int mAdvanceBufferDrop = 11;
        private int mVacuumOnLocation = 550;
        private int mOpen1;
        private int mCleaningDistance;
        private int mBackEndStripSpeedAdjustment;
        private int mOpen4;
        private int mOpen5;
        private int mSimultaneousSeparate = 1;
        private int mStartCleaning;
        private int mStartBrush;
        private int mDropBrushInReverse;
        private int mEndCleaning = 720;
        private int mOilOnlyDust;
        private int mBuffMed = 56;
        private int mBuffSlow = 57;
        private int mSprayOff = 30;
        private int mSprayOn = 4;
        private int mLastSpray = 45;
        /// <summary>
        /// -1 marks these as not yet loaded; OpenPatternFromFile overwrites all four from the file.
        /// </summary>
        private int mFVPB = -1;
        private int mRVPB = -1;
        private int mTravel = -1;
        private int mRTravel = -1;
        private bool mLoading;

        private MachineAndModel mLaneMachine;
        private string mCRatio = string.Empty;
        private string mCSurface = string.Empty;
        private string mCMachine = string.Empty;
        private string mCConditioner = string.Empty;
        private string mCDistance = string.Empty;
        private long mCustomerId;
        /// <summary>
        /// Eleven values, copied from the file on load.
        /// </summary>
        float[] mPoints = new float[11];

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with empty screen lists and the Standard / StandardVB808 pairing, which
        /// OpenPatternFromFile hands to the file reader and uses to pick cleaning fields.
        /// </summary>
        public Pattern()
        {
            CleanOilBoth = 3;
            mForward = new PatternLoadScreens(Direction.Forward, this, Lang);
            mReverse = new PatternLoadScreens(Direction.Reverse, this, Lang);
            mMachine = Machine.Standard;
            mModel = MachineAndModel.StandardVB808;
        }

        #endregion

        public void CheckForwardsAndReverse()
        {
            //Remove invalid reverse and forward loads
            if (mForward == null)
                return;

            // Walks the forward screens from the last one, removing each until it finds one whose
            // start and end both lie within mTravel; earlier screens are kept without being
            // checked, and both sides of & are evaluated.
            for (int i = mForward.Count - 1; i >= 0; i--)
            {
                if (mForward[i].EndFootage <= mTravel & mForward[i].StartFootage <= mTravel)
                    break;

                mForward.RemoveAt(i);
            }

            if (mReverse == null)
                return;

            int upTo = -1;
            // Finds the first reverse screen whose start footage is 0, and that screen and every
            // later one are removed.
            for (int i = 0; i <= mReverse.Count - 1; i++)
            {
                if (mReverse[i].StartFootage == 0)
                {
                    upTo = i;
                    break;
                }
            }

            if (upTo != -1)
            {
                for (int i = mReverse.Count - 1; i >= upTo; i--)
                {
                    mReverse.RemoveAt(i);
                }
            }

            if (mReverse.Count > 0)
						{
                // A last reverse screen that ends at 0 while still carrying loads is dropped as
                // well.
                if ((mReverse[mReverse.Count - 1].EndFootage == 0 & mReverse[mReverse.Count - 1].Loads != 0))
									mReverse.RemoveAt(mReverse.Count - 1);
						}
        }

				#region Public Properties
				
				public int Travel
        {
            get => mTravel;
            // Setting Travel re-checks both lists at once; lowering it to 30, for example, removes
            // trailing forward screens that end past 30.
            set
            {
                mTravel = value;
                CheckForwardsAndReverse();
            }
        }

        public int CleaningDistance
        {
            get => mCleaningDistance;
            set => mCleaningDistance = value;
        }

        public int CleanOilBoth
        {
            get => mCleanOilBoth;
            set => mCleanOilBoth = value;
        }

        public int FVPB
        {
            get => mFVPB;
            set => mFVPB = value;
        }

        public int RVPB
        {
            get => mRVPB;
            set => mRVPB = value;
        }

        public MachineAndModel LaneMachine
        {
            get => mLaneMachine;
            set => mLaneMachine = value;
        }

        public int RTravel
        {
            get => mRTravel;
            set => mRTravel = value;
        }

        #endregion

        public void OpenPatternFromFile(TextAsset path)
        {
            int sb, eb, loads, sb2, eb2, loads2;

						// The reader receives this pattern's machine and model, and new lists
						// replace any screens from an earlier load.
						PatternValsFromFile f = new PatternValsFromFile(path, mMachine, mModel);
						mForward = new PatternLoadScreens(Direction.Forward, this, Lang);
						mReverse = new PatternLoadScreens(Direction.Reverse, this, Lang);

            mId = f.ID;
            mPattern = f.Pattern;
            mNotes = f.Notes;
            mCleanOilBoth = f.CleanOilBoth;
            mSimultaneousSeparate = f.SimultaneousSeparate;
            // Only one cleaning-start field is copied, chosen by machine and model; with the
            // constructor's Standard and StandardVB808 the inner switch reaches default and copies
            // StartCleaning.
            switch (mMachine)
            {
                case Machine.Kustodian:
                    switch (mModel)
                    {
                        case MachineAndModel.Kustodian7P:
                        case MachineAndModel.Kustodian7R:
                        case MachineAndModel.Kustodian8L:
                        case MachineAndModel.Kustodian8K:
                        case MachineAndModel.Kustodian8R:
                        case MachineAndModel.Kustodian9A:
                            mStartCleaning = f.StartCleaning;
                            break;
                        case MachineAndModel.Kustodian9D:
                            mStartBrush = f.StartBrush;
                            break;
                    }
                    break;
                case Machine.Standard:
                case Machine.PhoenixSModelB:
                case Machine.PhoenixSModelC:
                    switch (mModel)
                    {
                        case MachineAndModel.PhoenixSModelC3007:
                        case MachineAndModel.PhoenixSModelC3008:
                        case MachineAndModel.StandardS3007:
                        case MachineAndModel.StandardS3008:
                        case MachineAndModel.StandardE1008:
                        case MachineAndModel.StandardE1009:
                        case MachineAndModel.StandardE1109:
                        case MachineAndModel.StandardE1110:
                        case MachineAndModel.PhoenixSModelB2008:
                        case MachineAndModel.StandardE1010:
                        case MachineAndModel.StandardE1111:
                        case MachineAndModel.PhoenixSModelB2009:
                            mDropBrushInReverse = f.DropBrushInReverse;
                            break;
                        default:
                            mStartCleaning = f.StartCleaning;
                            break;
                    }
                    break;
                case Machine.KustodianPlus:
                default:
                    mStartBrush = f.StartBrush;
                    break;
            }

            // An end-cleaning value outside 118..750 falls back to 720, and & evaluates both
            // comparisons.
            if (f.EndCleaning >= 118 & f.EndCleaning <= 750)
                mEndCleaning = f.EndCleaning;
            else
                mEndCleaning = 720;

            if (f.OilOnlyDust >= 2) //continuous dust
            {
                mLastSpray = f.LastSpray;
                mSprayOn = f.SprayOn;
                mSprayOff = f.SprayOff;
                mOilOnlyDust = 1;
                mBuffMed = 56;
                mBuffSlow = 57;
            }
            else
            {
                // Buffer speeds from the file fall back to 56 and 57 when too low, and the spray
                // settings reset to their defaults.
                mOilOnlyDust = f.OilOnlyDust;
                mBuffMed = f.BuffMed;
                mBuffSlow = f.BuffSlow;
                if (mBuffMed < 1)
                    mBuffMed = 56;
                if (mBuffSlow < 2)
                    mBuffSlow = 57;
                mLastSpray = 45;
                mSprayOn = 4;
                mSprayOff = 30;
            }

            // These final range checks apply after both branches; a file SprayOn of 20 becomes 7
            // and a SprayOff of 50 becomes 25.
            if (mLastSpray < 20 | mLastSpray > 57)
                mLastSpray = 45;
            if (mSprayOn < 3 | mSprayOn > 15)
                mSprayOn = 7;
            if (mSprayOff < 20 | mSprayOff > 45)
                mSprayOff = 25;

            // Travel and the VPB values are written before any screen is added, because Add
            // rejects forward rows while Travel is 0 and compares end footages against it; the
            // field is set directly, so CheckForwardsAndReverse does not run here.
            mFVPB = f.FVPB;
            mRVPB = f.RVPB;
            mTravel = f.Travel;
            mRTravel = f.RTravel;

            // Reads at most 15 forward rows and stops at the first row with a blank start board;
            // each array element must be non-null, because Trim is called on it.
            for (int i = 0; i <= 14; i++)
            {
                if (string.IsNullOrEmpty(f.mForwardStartBoard[i].Trim()))
                    break;

                sb = !string.IsNullOrEmpty(f.mForwardStartBoard[i].Trim())
                    ? int.Parse(f.mForwardStartBoard[i])
                    : 2;

                // A blank stop board defaults to 38, and blank loads default to 0.
                eb = !string.IsNullOrEmpty(f.mForwardStopBoard[i].Trim())
                    ? int.Parse(f.mForwardStopBoard[i])
                    : 38;

                loads = !string.IsNullOrEmpty(f.mForwardLoads[i].Trim())
                    ? int.Parse(f.mForwardLoads[i])
                    : 0;

                // Speed and end footage have no blank fallback; empty or malformed text makes
                // Parse throw FormatException. float.Parse uses the invariant culture's decimal
                // separator.
                int fs = int.Parse(f.mForwardSpeed[i]);
                float ef = float.Parse(f.mForwardEndFootage[i], CultureInfo.InvariantCulture);

                // Add's return message is not checked, so a row it rejects is left out and later
                // rows are checked against the screens that were kept.
                mForward.Add(sb, eb, loads, fs, ef);
            }

            // Reverse rows follow the same rules, but Add replaces the first reverse row's boards
            // and loads with 2..38 and 0.
            for (int i = 0; i <= 14; i++)
            {
                if (string.IsNullOrEmpty(f.mReverseStartBoard[i].Trim()))
                    break;

                sb2 = !string.IsNullOrEmpty(f.mReverseStartBoard[i].Trim())
                    ? int.Parse(f.mReverseStartBoard[i])
                    : 2;

                eb2 = !string.IsNullOrEmpty(f.mReverseStopBoard[i].Trim())
                    ? int.Parse(f.mReverseStopBoard[i])
                    : 38;

                loads2 = !string.IsNullOrEmpty(f.mReverseLoads[i].Trim())
                    ? int.Parse(f.mReverseLoads[i])
                    : 0;

                int rs = int.Parse(f.mReverseSpeed[i]);
                float ef2 = float.Parse(f.mReverseEndFootage[i], CultureInfo.InvariantCulture);

                mReverse.Add(sb2, eb2, loads2, rs, ef2);
            }

            for (int i = 0; i <= mForward.Count - 1; i++)
                Console.WriteLine(mForward[i].Start);

            // The point values are copied one by one, so f.mPoints needs at least 11 entries.
            for (int i = 0; i <= 10; i++)
                mPoints[i] = f.mPoints[i];

            // The remaining settings are copied without range checks and overwrite the field
            // defaults declared above.
            mDistanceToEndOfLane = f.DistanceToEndOfLane;
            mNoOilNearFouline = f.NoOilNearFouline;
            mStartOil = f.StartOil;
            mStartCleaner = f.StartCleaner;
            mDropSqueegee = f.DropSqueegee;
            mDropDuster = f.DropDuster;
            mOpen1 = f.Open1;
            mLastCleanerSquirt = f.LastCleanerSquirt;
            mLiftDuster = f.LiftDuster;
            mStopDuster = f.StopDuster;
            mCleaningDistance = f.CleaningDistance;
            mBufferUpStopDelay = f.BufferUpStopDelay;
            mAdvanceBufferDrop = f.AdvanceBufferDrop;
            mVacuumOnLocation = f.VacuumOnLocation;
            mBackEndStripSpeedAdjustment = f.BackEndStripSpeedAdjustment;
            mOpen4 = f.Open4;
            mOpen5 = f.Open5;
            // DropBrushInReverse is assigned from the file for every machine, whatever the switch
            // above chose.
            mDropBrushInReverse = f.DropBrushInReverse;
        }
    }
}
