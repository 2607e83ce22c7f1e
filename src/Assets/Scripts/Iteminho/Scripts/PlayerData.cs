/*
 * Defines the player's saved state as plain serializable classes: booster unlocks and counts, help
 * and dialog flags, per-level progress, book items and found items, all held in one
 * PlayerSaveData. Player wraps that data, seeds a new profile's book items, and advances progress
 * at the end of a level by reading results from CardBoard.instance. PlayerSaveData.Level creates
 * level progress entries on demand. Lookups and writes for a level number therefore never return
 * null, and the Progress list grows the first time each number is used.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;


#region PlayerSaveData
/// <summary>
/// Each booster has an unlock flag and a separate integer count, and the two are not linked here.
/// </summary>
[System.Serializable]
public class PlayerBoosters
{
	public bool ShuffleUnlocked = false;
	public bool ExtraCardsUnlocked = false;
	public bool ExtraSlotUnlocked = false;
	public bool JokerUnlocked = false;
	public bool UndoUnlocked = false;
	public bool CrystalBallUnlocked = false;
	public bool SwordUnlocked = false;
	public bool CannonUnlocked = false;
	public int Shuffle = 0;
	public int ExtraCards = 0;
	public int ExtraSlot = 0;
	public int Joker = 0;
	public int Undo = 0;
	public int CrystalBall = 0;
	public int Sword = 0;
	public int Cannon = 0;

}
#region PlayerHelp
[System.Serializable]
public class PlayerHelp{
	public bool HelpLowerHigherCard = false;

	public bool GoldenSkull = false;
	public bool Book = false;
	public bool Deck = false;

	public bool Bomb = false;
	public bool Rocket = false;
	public bool KeyLock = false;
	public bool HammerRock = false;
	public bool WaterFire = false;
	public bool Vine = false;

	public bool FirstMistake = false;
	public bool Task1 = false;
	public bool Task2 = false;
}
[System.Serializable]
public class PlayerDialog{
	public List<string> Dialogs = new List<string>();
}
#endregion

#region LevelBoosters

[System.Serializable]
public class PlayerLevelBoosters
{
	public List<string> Boosters	= new List<string>();// Contains the boosters that can be used on this level
}
#endregion

#region Progress
[System.Serializable]
public class LevelProgress
{
	public int level				    = -1;	// Level
	public bool Played					= false; // Tue if player already played this level
	public int Stars					= 0;	 // Amount of stars
	public float Time					= -1;	// Time in seconds that it took to complete. -1 means haven't been completed yet
	public int Cards					= -1;	// Amount of cards remaining. -1 means not completed yet
	public bool Completed				= false; // True if this level was already completed
	public bool Locked					= true; // Tue if is locked
	public bool NeedShowUnlockedAnimation = false; // If true, should show the animation (unlocked)
	public bool ShowedCompletedAnimation = false; // If true, stock and show (completed) animation
}
#endregion



#region Save
[System.Serializable]
public class PlayerSaveData
{
	// Info
	public string Name; // Name of the player
	public int Gold;
	public int ActiveLevelFileName;
	// Progress
	public int UnlockedLevel 							= 1; // Last level that the player has unlocked -> It affect the progress
	/// <summary>
	/// ActiveLevel is the level that Player.ActiveLevelProgress and NextLevel read and advance.
	/// </summary>
	public int ActiveLevel								= 1;
	public int ActiveChapter							= 1;
	public float MapOffSet								= 1f;
	public bool Ending									= false;

	public PlayerBoosters Boosters						= new PlayerBoosters();
	/// <summary>
	/// Entries are matched by level number. Level returns the first match, so a duplicate number
	/// added elsewhere would be shadowed.
	/// </summary>
	public List<LevelProgress> Progress 				= new List<LevelProgress>();
	public List<CardSave> PowerUps						= new List<CardSave>();
	public PlayerHelp PlayerHelp						= new PlayerHelp();
	public PlayerDialog PlayerDialog					= new PlayerDialog();
	public List<BookItem> BookItems						= new List<BookItem>();
	public List<string> LevelItemsFound					= new List<string>();
	public int BookActivePage							= 1;


	public bool NeedShowIntro							= true;
	#region Custom
	/// <summary>
	/// Searches linearly by level number. If no entry exists, it appends a new one with
	/// LevelProgress defaults (Locked true, Stars 0, Time and Cards -1). Example: on an empty list,
	/// Level(5) adds and returns an entry for level 5, and a second Level(5) returns that same
	/// entry.
	/// </summary>
	public LevelProgress Level(int _LevelNumber){
		foreach(LevelProgress _lp in Progress){
			if(_lp.level == _LevelNumber){
				return _lp;
			}
		}

		LevelProgress lp = new LevelProgress ();
		lp.level = _LevelNumber;
		Progress.Add(lp);

		return lp;

	}
	#endregion
}

#endregion
#endregion

[System.Serializable]
public class Player{
	/// <summary>
	/// The whole persistent state; Player itself adds only behaviour.
	/// </summary>
	public	PlayerSaveData SaveData	= new PlayerSaveData();

	#region Constructors
	public Player(){}
	/// <summary>
	/// Seeds a new profile with twenty book items. The first fourteen are created with true as the
	/// third argument and the last six with false.
	/// </summary>
	public Player(string _name){
		SaveData.Name	= _name;

		SaveData.BookItems.Add(new BookItem("ingred_02", 8, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_03", 7, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_04", 5, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_05", 5, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_01", 4, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_06", 4, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_08", 3, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_07", 2, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_15", 1, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_18", 1, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_13", 1, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_09", 1, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_10", 1, true, -1));
		SaveData.BookItems.Add(new BookItem("ingred_11", 1, true, -1));


		SaveData.BookItems.Add(new BookItem("ingred_12", 1, false, -1));
		SaveData.BookItems.Add(new BookItem("ingred_16", 1, false, -1));
		SaveData.BookItems.Add(new BookItem("ingred_17", 1, false, -1));
		SaveData.BookItems.Add(new BookItem("ingred_19", 1, false, -1));
		SaveData.BookItems.Add(new BookItem("ingred_20", 1, false, -1));
		SaveData.BookItems.Add(new BookItem("ingred_14", 1, false, -1));
	}
	#endregion

	void Start(){}

	#region Custom
	public void Update(){
	}

	/// <summary>
	/// Returns the progress entry for SaveData.ActiveLevel, creating it if it is missing.
	/// </summary>
	public LevelProgress ActiveLevelProgress(){
		return SaveData.Level(SaveData.ActiveLevel);
	}

	/// <summary>
	/// Records the finished level's results, then moves to the next level. The records must be
	/// written before ActiveLevel is incremented, because every ActiveLevelProgress call reads it.
	/// Stars only ever rise, so a worse replay keeps the best count, while Cards and Time are
	/// overwritten each time.
	/// </summary>
	public void NextLevel(){
		ActiveLevelProgress().Completed = true;
		ActiveLevelProgress().Cards = CardBoard.instance.Mesa.Count;
		ActiveLevelProgress().Time = CardBoard.instance.PlayingTickCount;
		if(ActiveLevelProgress().Stars < CardBoard.instance.Stats.TotalStars)
			ActiveLevelProgress().Stars = CardBoard.instance.Stats.TotalStars;
			
		SaveData.ActiveLevel++;

		// Unlocks only when the player passes the furthest level so far. Example: ActiveLevel 3
		// and UnlockedLevel 3 become 4 and 4, which unlocks level 4 with its animation pending.
		// Replaying level 1 with UnlockedLevel 5 just sets ActiveLevel to 2.
		if (SaveData.UnlockedLevel < SaveData.ActiveLevel) {
			SaveData.UnlockedLevel = SaveData.ActiveLevel;

			SaveData.Level (SaveData.ActiveLevel).Locked = false;
			SaveData.Level (SaveData.ActiveLevel).Completed = false;
			SaveData.Level (SaveData.ActiveLevel).NeedShowUnlockedAnimation = true;
		}
	}

	#endregion
}
