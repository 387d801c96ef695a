/*
 * Keeps one integer per SettingType value in a single array, indexed by the enum cast to int.
 * defaultsFor fills a fixed set of entries for a game mode, and loadState and saveState move the
 * whole array through CrossPrefs. The keys are built from the mode name and the setting name.
 * Because the array is sized from the enum's value count and each index is cast back to
 * SettingType, the enum is taken to run from zero without gaps.
 */
using UnityEngine;
using System;

public class GameSettings {

	public int[] settings ;
	
	public GameSettings()
	{
        // Every entry starts at zero, and sizing from Enum.GetValues gives any new SettingType
        // member a slot without changes here.
        settings = new int[Enum.GetValues(typeof(SettingType)).Length];
	}
	//==========================================================================
	//
	//		SET DEFAULTS FOR CURENT GAMEMODE
	//
	//==========================================================================
	public void defaultsFor(GameModes gameMode)
	{
		
		// Only the listed settings are written, so any other SettingType entry keeps its current
		// value, and a mode with no case leaves the array untouched. FUN and TUTORIAL share one
		// case and are the only modes that turn G_SHOW_ARROWS on. HOTSPLITS differs from COMPETE,
		// TRAIN and NONE only in setting G_BALL_STYLE to 2.
		switch(gameMode)
		
		{

			case GameModes.FUN:
            case GameModes.TUTORIAL:
            settings[(int)SettingType.G_SHOW_TRACES] = 1;
			settings[(int)SettingType.G_SHOW_POIN] = 1;
			settings[(int)SettingType.G_BALL_STYLE] = 1;
			
			settings[(int)SettingType.R_TIMER] = 0;
			settings[(int)SettingType.G_SHOW_ARROWS] = 1;
			settings[(int)SettingType.G_SHOW_APT1] = 1;
			// R_SCORE comes out as 12 (10 + 2) in every mode.
			settings[(int)SettingType.R_SCORE] = 10 + 2;
			settings[(int)SettingType.R_TIMER_VALUE] = 0;
			settings[(int)SettingType.G_SHOW_APT14] = 1;
			settings[(int)SettingType.G_SHOW_APT39] = 1;
			settings[(int)SettingType.G_ROLLING] = 1;
			settings[(int)SettingType.A_SHOW_CHART] = 0;
			settings[(int)SettingType.A_SHOW_UESAL] = 0;
			break;
			case GameModes.COMPETE:
			settings[(int)SettingType.G_SHOW_TRACES] = 1;
			settings[(int)SettingType.G_SHOW_POIN] = 1;
			settings[(int)SettingType.G_BALL_STYLE] = 1;
			
			settings[(int)SettingType.R_TIMER] = 0;
			settings[(int)SettingType.G_SHOW_ARROWS] = 0;
			settings[(int)SettingType.G_SHOW_APT1] = 1;
			settings[(int)SettingType.R_SCORE] = 10 + 2;
			settings[(int)SettingType.R_TIMER_VALUE] = 0;
			settings[(int)SettingType.G_SHOW_APT14] = 1;
			settings[(int)SettingType.G_SHOW_APT39] = 1;
			settings[(int)SettingType.G_ROLLING] = 1;
			settings[(int)SettingType.A_SHOW_CHART] = 0;
			settings[(int)SettingType.A_SHOW_UESAL] = 0;
			break;
			case GameModes.TRAIN:
			settings[(int)SettingType.G_SHOW_TRACES] = 1;
			settings[(int)SettingType.G_SHOW_POIN] = 1;
			settings[(int)SettingType.G_BALL_STYLE] = 1;
			
			settings[(int)SettingType.R_TIMER] = 0;
			settings[(int)SettingType.G_SHOW_ARROWS] = 0;
			settings[(int)SettingType.G_SHOW_APT1] = 1;
			settings[(int)SettingType.R_SCORE] = 10 + 2;
			settings[(int)SettingType.R_TIMER_VALUE] = 0;
			settings[(int)SettingType.G_SHOW_APT14] = 1;
			settings[(int)SettingType.G_SHOW_APT39] = 1;
			settings[(int)SettingType.G_ROLLING] = 1;
			settings[(int)SettingType.A_SHOW_CHART] = 0;
			settings[(int)SettingType.A_SHOW_UESAL] = 0;
			break;
			case GameModes.HOTSPLITS:
			settings[(int)SettingType.G_SHOW_TRACES] = 1;
			settings[(int)SettingType.G_SHOW_POIN] = 1;
			settings[(int)SettingType.G_BALL_STYLE] = 2;
			
			settings[(int)SettingType.R_TIMER] = 0;
			settings[(int)SettingType.G_SHOW_ARROWS] = 0;
			settings[(int)SettingType.G_SHOW_APT1] = 1;
			settings[(int)SettingType.R_SCORE] = 10 + 2;
			settings[(int)SettingType.R_TIMER_VALUE] = 0;
			settings[(int)SettingType.G_SHOW_APT14] = 1;
			settings[(int)SettingType.G_SHOW_APT39] = 1;
			settings[(int)SettingType.G_ROLLING] = 1;
			settings[(int)SettingType.A_SHOW_CHART] = 0;
			settings[(int)SettingType.A_SHOW_UESAL] = 0;
			break;
			case GameModes.NONE:
			settings[(int)SettingType.G_SHOW_TRACES] = 1;
			settings[(int)SettingType.G_SHOW_POIN] = 1;
			settings[(int)SettingType.G_BALL_STYLE] = 1;
			
			settings[(int)SettingType.R_TIMER] = 0;
			settings[(int)SettingType.G_SHOW_ARROWS] = 0;
			settings[(int)SettingType.G_SHOW_APT1] = 1;
			settings[(int)SettingType.R_SCORE] = 10 + 2;
			settings[(int)SettingType.R_TIMER_VALUE] = 0;
			settings[(int)SettingType.G_SHOW_APT14] = 1;
			settings[(int)SettingType.G_SHOW_APT39] = 1;
			settings[(int)SettingType.G_ROLLING] = 1;
			settings[(int)SettingType.A_SHOW_CHART] = 0;
			settings[(int)SettingType.A_SHOW_UESAL] = 0;
			break;
		}
	}

	/// <summary>
	/// Reads each slot under the key made of the mode name, an underscore and the setting name; for
	/// example COMPETE with G_ROLLING gives COMPETE_G_ROLLING. The slot's current value, such as
	/// one set by defaultsFor, is passed to CrossPrefs.GetInt as its second argument.
	/// </summary>
	public void loadState ( GameModes gameMode  )
	{
		
		for ( int i = 0 ; i < settings.Length ; i ++)
		{

			settings[i] = CrossPrefs.GetInt (gameMode.ToString() + "_" + ((SettingType)i).ToString(), settings[i]);

		}
	}
	
	/// <summary>
	/// Writes every slot under the same keys loadState reads, so a save and a later load for one
	/// mode use matching entries.
	/// </summary>
	public void saveState ( GameModes gameMode  )
	{
		
		
		for ( int i = 0 ; i < settings.Length ; i ++)
		{
			
			CrossPrefs.SetInt(gameMode.ToString() + "_" + ((SettingType)i).ToString(), settings[i]);		
			
		}
		
	}

}
