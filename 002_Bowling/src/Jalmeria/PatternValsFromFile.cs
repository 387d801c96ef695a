/*
 * Reads a lane pattern from a text asset, one value per line at fixed indices, into public
 * properties and string arrays for a given machine and model. The constructor sets defaults,
 * stores the machine and model, and then calls OpenPatterAssignValues, which overwrites most of
 * those defaults. Entries 0 to 13 hold identity plus cleaning, spray and travel settings; several
 * are remapped by machine or model or clamped to a range. Entries 14 to 225 fill fifteen-slot
 * forward and reverse tables kept as raw text, entries 227 to 237 give eleven float points, and
 * entries 238 to 255 give distances, where a blank or zero entry mostly falls back to a fixed
 * value.
 */
using System;
using System.IO;
using UnityEngine;
namespace Jalmeria
{
	public class PatternValsFromFile
	{
		public PatternValsFromFile(TextAsset Path, Machine Machine, MachineAndModel Model) 
		{
			// Every default in this group is reassigned by the parse except StartCleaning, whose 0
			// remains when the model switch sends entry 5 to StartBrush or skips it.
			CleanOilBoth= 3;
			SimultaneousSeparate= 1;
			StartCleaning= 0;
			EndCleaning= 720;
			SprayOn= 4;
			SprayOff= 30;
			LastSpray= 45;
			OilOnlyDust= 1;
			
			mPoints = new float[11];
			mForwardStartBoard = new string[15];
			mForwardStopBoard = new string[15];
			mForwardLoads = new string[15];
			mForwardSpeed = new string[15];
			mReverseStartBoard = new string[15];
			mReverseStopBoard = new string[15];
			mReverseLoads = new string[15];
			mReverseSpeed = new string[15];
			mForwardEndFootage = new string[15];
			mReverseEndFootage = new string[15];
			mForwardStartLeftText = new string[15];
			mForwardStopRightText = new string[15];
			mReverseStartLeftText = new string[15];
			mReverseStopRightText = new string[15];
			
			// These are all reassigned too. When an entry is blank or 0, the parse uses its own
			// fallbacks, several of which differ from these: 716 instead of 727, 30 instead of 20,
			// 190 instead of 195, 50 instead of 550, 0 instead of 6.
			DistanceToEndOfLane= 727;
			NoOilNearFouline= 20;
			StartOil= 135;
			StartCleaner= 200;
			DropSqueegee= 195;
			DropDuster= 190;
			LastCleanerSquirt= 50;
			LiftDuster= 0;
			StopDuster= 12;
			BufferUpStopDelay= 6;
			AdvanceBufferDrop= 11;
			VacuumOnLocation= 550;
			
			// Machine and model must be stored before the parse, because the parse switches on
			// both.
			mMachine=Machine;
			mModel=Model;
			OpenPatterAssignValues(Path);
		}
		
		void OpenPatterAssignValues(TextAsset Path)
		{
			int i=0;
			
			// The asset needs at least 256 lines, since indices up to 255 are read directly. With
			// CRLF files have their '\r' removed, so they read the same as LF files.
			string[] sLines = Path.text.Replace("\r", "").Split('\n');
			
			for (i=0; i<256; i++)
			{
				// && binds tighter than ||, so only blank entries 3 to 13 become "0" and stay
				// parseable. Blank entries elsewhere remain empty and are either given fallbacks
				// below or make int.Parse throw.
				if (string.IsNullOrEmpty(sLines[i]) && i<14 && i>2 || sLines[i]==null)
				{
					sLines[i]="0";
				}
			}

			// int.Parse limits ID to the int range, even though the property is long.
			ID = int.Parse(sLines[0]);
			Pattern = sLines[1];
			Notes = sLines[2];
			
			CleanOilBoth = int.Parse(sLines[3]);
			
			// Entry 3 is remapped by machine. On WalkerTC and IONTC a file value of 3 becomes 1;
			// on every other machine a 1 becomes 3. Other values pass through unchanged.
			switch (mMachine)
			{
			case Machine.WalkerTC:
			case  Machine.IONTC:
				if (int.Parse(sLines[3])==3)
				{
					CleanOilBoth=1;
				}
				break;
			default:
				if (int.Parse(sLines[3])==1)
				{
					CleanOilBoth=3;
				}
				break;	
			}			
			
			SimultaneousSeparate= int.Parse(sLines[4]);
			
			// Entry 5 goes to StartCleaning for the listed Kustodian models and to StartBrush for
			// Kustodian9D. Other Kustodian models ignore it. KustodianPlus and unlisted machines
			// send it to StartBrush. The listed Standard and Phoenix models read
			// DropBrushInReverse from entry 255 instead, and any other model of those machines
			// uses StartCleaning.
			switch (mMachine)
			{
			case Machine.Kustodian:
				switch ( mModel ){
					case MachineAndModel.Kustodian7P:
					case MachineAndModel.Kustodian8L:
					case MachineAndModel.Kustodian8K:
					case MachineAndModel.Kustodian7R:
					case MachineAndModel.Kustodian8R:
					case MachineAndModel.Kustodian9A:
						StartCleaning= int.Parse(sLines[5]);
						break;
					case MachineAndModel.Kustodian9D:
						StartBrush= int.Parse(sLines[5]);
						break;
				}
				break;
			case Machine.KustodianPlus:
			default:
				StartBrush= int.Parse(sLines[5]);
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
					case MachineAndModel.StandardE1010:
					case MachineAndModel.StandardE1111:
					case MachineAndModel.StandardE1109:
					case MachineAndModel.StandardE1110:
					case MachineAndModel.PhoenixSModelB2008:
					case MachineAndModel.PhoenixSModelB2009:
					
						// Writing entry 255 here means the blank check at the end finds it filled,
						// so for these models a blank entry 255 takes the entry 12 travel text.
						if ( string.IsNullOrEmpty(sLines[255]) )
						{
							sLines[255] = sLines[12];
						}
						DropBrushInReverse = int.Parse(sLines[255]);
						break;
					default:
						StartCleaning= int.Parse(sLines[5]);
						break;
				}
				break;
			}
			
			// The non-short-circuit | evaluates both comparisons. Values from 118 to 750 inclusive
			// are kept: 100 gives 720, while 750 stays 750. int.Parse then requires a whole
			// number.
			if( !( ( float.Parse(sLines[6]) < 118 ) | ( float.Parse(sLines[6]) > 750 ) ) )
			{
				EndCleaning= int.Parse(sLines[6]);
			}
			else
			{
				EndCleaning = 720;
			}
			
			// An entry 7 of 2 or more means entries 7 to 9 are spray settings, and the buff speeds
			// are fixed at 56 and 57. Otherwise entry 7 is OilOnlyDust, entries 8 and 9 are buff
			// speeds, and spray takes fixed values.
			if( int.Parse(sLines[7]) >= 2 )
			{
				LastSpray= int.Parse(sLines[7]);
				SprayOn= int.Parse(sLines[8]);
				SprayOff= int.Parse(sLines[9]);
				OilOnlyDust= 1;
				BuffMed=56;
				BuffSlow=57;
			}
			else
			{
				OilOnlyDust= int.Parse(sLines[7]);
				BuffMed = int.Parse(sLines[8]);
				BuffSlow = int.Parse (sLines[9]);
				if(BuffMed<1)
				{
					BuffMed=56;
				}
				if(BuffSlow<2)
				{
					BuffSlow=57;
				}
				LastSpray= 45;
				SprayOn= 4;
				SprayOff= 30;
			}
			
			// Out-of-range values get their own fallbacks. SprayOn outside 3 to 15 becomes 7, not
			// the 4 set above; SprayOff outside 20 to 45 becomes 25; LastSpray outside 20 to 57
			// becomes 45.
			if( (LastSpray <20 ) | (LastSpray > 57) )
			{
				LastSpray=45;
			}
			if( ( SprayOn < 3) | (SprayOn >15) )
			{
				SprayOn= 7;
			}
			if( ( SprayOff < 20) | (SprayOff >45) )
			{
				SprayOff= 25;
			}
			FVPB= int.Parse(sLines[10]);
			RVPB= int.Parse(sLines[11]);
			Travel= int.Parse(sLines[12]);
			RTravel= int.Parse(sLines[13]);
			
			// Each table takes 15 consecutive entries, and entries 74, 135 and 226 are never read.
			// Values stay as raw text, so a blank entry stays an empty string.
			for (i=14; i<=28; i++)
			{
				mForwardStartBoard[i-14] = sLines[i]; 
			}
			for (i=29; i<=43; i++)
			{
				mForwardStopBoard[i-29] = sLines[i];
			}
			for (i=44; i<=58; i++)
			{
				mForwardLoads[i-44] = sLines[i]; 
			}
			for (i=59; i<=73; i++)
			{
				mForwardSpeed[i-59] = sLines[i];
			}
			for (i=75; i<=89; i++)
			{
				mReverseStartBoard[i-75] = sLines[i];
			}
			for (i=90; i<=104; i++)
			{
				mReverseStopBoard[i-90] = sLines[i];
			}
			for (i=105; i<=119; i++)
			{
				mReverseLoads[i-105] = sLines[i];
			}
			for (i=120; i<=134; i++)
			{
				mReverseSpeed[i-120] = sLines[i];
			}
			for (i=136; i<=150; i++)
			{
				mForwardEndFootage[i-136] = sLines[i];
			}
			for (i=151; i<=165; i++)
			{
				mForwardStartLeftText[i-151] = sLines[i];
			}
			for (i=166; i<=180; i++)
			{
				mForwardStopRightText[i-166] = sLines[i];
			}
			for (i=181; i<=195; i++)
			{
				mReverseStartLeftText[i-181] = sLines[i];
			}
			for (i=196; i<=210; i++)
			{
				mReverseStopRightText[i-196] = sLines[i];
			}
			for (i=211; i<=225; i++)
			{
				mReverseEndFootage[i-211] = sLines[i];
			}
			
			// TryParse leaves 0 on failure, so blank or non-numeric point entries give 0 instead
			// of throwing.
			for (i=227; i<=237; i++)
			{
				float value= 0;
				float.TryParse(sLines[i], out value);
				mPoints[i-227] = value;
			}
			// The same pattern runs through entry 252: a blank entry is filled with the fallback
			// text, and a parsed 0 also yields the fallback, so blank and 0 both mean default.
			// Non-numeric text still throws.
			if( string.IsNullOrEmpty(sLines[238]) )
			{
				sLines[238]="716";
			}
			if( int.Parse(sLines[238]) != 0 )
			{
				DistanceToEndOfLane= int.Parse(sLines[238]);
			}
			else 
			{
				DistanceToEndOfLane= 716;
			}
			
			if( string.IsNullOrEmpty(sLines[239]) )
			{
				sLines[239]="30";
			}
			if( int.Parse(sLines[239]) != 0 )
			{
				NoOilNearFouline= int.Parse(sLines[239]);
			}
			else
			{
				NoOilNearFouline= 30;
			}			
			
			if( string.IsNullOrEmpty(sLines[240]) )
			{
				sLines[240]="135";
			}
			if( int.Parse(sLines[240]) != 0 )
			{
				StartOil= int.Parse(sLines[240]);
			}
			else
			{
				StartOil= 135;
			}
			
			if( string.IsNullOrEmpty(sLines[241]) )
			{
				sLines[241]="200";
			}
			if( int.Parse(sLines[241]) != 0 )
			{
				StartCleaner= int.Parse(sLines[241]);
			}
			else
			{
				StartCleaner= 200;
			}
			
			if( string.IsNullOrEmpty(sLines[242]) )
			{
				sLines[242]="190";
			}
			if( int.Parse(sLines[242]) != 0 )
			{
				DropSqueegee= int.Parse(sLines[242]);
			}
			else
			{
				DropSqueegee= 190;
			}
			
			if( string.IsNullOrEmpty(sLines[243]) )
			{
				sLines[243]="190";
			}
			if( int.Parse(sLines[243]) != 0 )
			{
				DropDuster= int.Parse(sLines[243]);
			}
			else
			{
				DropDuster= 190;
			}
			
			// This entry has no blank fallback, so a blank entry 244 makes int.Parse throw
			// FormatException. Entries 253 and 254 behave the same way.
			Open1 = int.Parse(sLines[244]);
			
			if( string.IsNullOrEmpty(sLines[245]) )
			{
				sLines[245]="50";
			}
			if( int.Parse(sLines[245]) != 0 )
			{
				LastCleanerSquirt= int.Parse(sLines[245]);
			}
			else
			{
				LastCleanerSquirt= 50;
			}
			
			if( string.IsNullOrEmpty(sLines[246]) )
			{
				// For LiftDuster and BufferUpStopDelay the fallback is 0, so the entry is
				// effectively read as is, with blank meaning 0.
				sLines[246]="0";
			}
			if( int.Parse(sLines[246]) != 0 )
			{
				LiftDuster= int.Parse(sLines[246]);
			}
			else
			{
				LiftDuster= 0;
			}
			
			if( string.IsNullOrEmpty(sLines[247]) )
			{
				sLines[247]="12";
			}
			if( int.Parse(sLines[247]) != 0 )
			{
				StopDuster= int.Parse(sLines[247]);
			}
			else
			{
				StopDuster= 12;
			}
			
			if( string.IsNullOrEmpty(sLines[248]) )
			{
				sLines[248]="716";
			}
			if( int.Parse(sLines[248]) != 0 )
			{
				CleaningDistance= int.Parse (sLines[248]);
			}
			else
			{
				CleaningDistance= 716;
			}
			
			if( string.IsNullOrEmpty(sLines[249]) )
			{
				sLines[249]="0";
			}
			
			if( int.Parse(sLines[249]) != 0 )
			{
				BufferUpStopDelay= int.Parse(sLines[249]);
			}
			else
			{
				BufferUpStopDelay= 0;
			}
			
			if( string.IsNullOrEmpty(sLines[250]) )
			{
				sLines[250]=Travel.ToString();
			}
			
			// Blank or 0 gives Travel. Any other value is raised to at least RTravel: with RTravel
			// 40, a file value of 30 gives 40 and 60 gives 60.
			switch( int.Parse(sLines[250]) )
			{
				case 0:
					AdvanceBufferDrop = Travel;
					break;
				
				default:
					if( int.Parse(sLines[250]) > RTravel)
					{
						AdvanceBufferDrop = int.Parse(sLines[250]);
					}
					else
					{
						AdvanceBufferDrop = RTravel;
					}
					break;
			}
			
			if( string.IsNullOrEmpty(sLines[251]) )
			{
				sLines[251]="50";
			}
			
			if( int.Parse(sLines[251]) != 0 )
			{
				VacuumOnLocation= int.Parse(sLines[251]);
			}
			else
			{
				VacuumOnLocation= 50;
			}
			
			if( string.IsNullOrEmpty(sLines[252]) )
			{
				sLines[252]="4552";
			}
			
			if( int.Parse(sLines[252]) != 0 )
			{
				BackEndStripSpeedAdjustment = int.Parse(sLines[252]);
			}
			else
			{
				BackEndStripSpeedAdjustment= 4552;
			}
			
			Open4 = int.Parse(sLines[253]);
			Open5 = int.Parse(sLines[254]);
			
			// This final read always replaces the value set in the model switch. A blank entry
			// becomes Travel, which is the entry 12 value the model branch would also have used.
			if( string.IsNullOrEmpty(sLines[255]) )
			{
				sLines[255]=Travel.ToString();
			}
			
			DropBrushInReverse = int.Parse(sLines[255]);
		}
		
		/// <summary>
		/// Machine and model are only read during the parse, to choose branches.
		/// </summary>
		private Machine mMachine;
		
		private MachineAndModel mModel;
				
		/// <summary>
		/// Eleven values from entries 227 to 237, with 0 wherever an entry did not parse.
		/// </summary>
		public float[] mPoints;
		
		/// <summary>
		/// Each table array has 15 slots and holds unparsed file text.
		/// </summary>
		public string[] mForwardStartBoard;
		
		public string[] mForwardStopBoard;
		
		public string[] mForwardLoads;
		
		public string[] mForwardSpeed;
		
		public string[] mReverseStartBoard;
		
		public string[] mReverseStopBoard;
		
		public string[] mReverseLoads;
		
		public string[] mReverseSpeed;
		
		public string[] mForwardEndFootage;
		
		public string[] mReverseEndFootage;
		
		public string[] mForwardStartLeftText;
		
		public string[] mForwardStopRightText;
		
		public string[] mReverseStartLeftText;
		
		public string[] mReverseStopRightText;
		
		/// <summary>
		/// BuffMed is taken from entry 8 only when entry 7 is below 2 and it is at least 1;
		/// otherwise it is 56.
		/// </summary>
		public int BuffMed{ get; set; }
		
		public int BackEndStripSpeedAdjustment{ get; set; }

		public int BufferUpStopDelay{ get; set; }

		public int BuffSlow{ get; set; }

		public int AdvanceBufferDrop{ get; set; }

		public int VacuumOnLocation{ get; set; }

		public int CleaningDistance{ get; set; }

		public int CleanOilBoth{ get; set; }

		public int DistanceToEndOfLane{ get; set; }

		public int DropBrushInReverse{ get; set; }

		public int DropDuster{ get; set; }

		public int DropSqueegee{ get; set; }

		public int EndCleaning{ get; set; }

		public int FVPB{ get; set; }

		public long ID{ get; set; }

		public int LastCleanerSquirt{ get; set; }

		public int LastSpray{ get; set; }

		public int LiftDuster{ get; set; }

		public int NoOilNearFouline{ get; set; }

		public string Notes{ get; set; }

		public int OilOnlyDust{ get; set; }

		public int Open1{ get; set; }

		public int Open4{ get; set; }

		public int Open5{ get; set; }

		public string Pattern{ get; set; }

		public int RTravel{ get; set; }

		public int RVPB{ get; set; }

		public int SimultaneousSeparate{ get; set; }

		public int SprayOff{ get; set; }

		public int SprayOn{ get; set; }

		public int StartBrush{ get; set; }

		public int StartCleaner{ get; set; }

		public int StartCleaning{ get; set; }

		public int StartOil{ get; set; }

		public int StopDuster{ get; set; }

		public int Travel{ get; set; }
	}
}
