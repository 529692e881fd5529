/*
 * Keeps three slot saves, "SaveFile0.txt" to "SaveFile2.txt", and one save shared by all slots;
 * LoadSaveData must run before any slot or the shared save is used. Each file is parsed by
 * ReadFile into a key-to-text dictionary, and every field is then read from it with a default.
 * Changing methods update the in-memory fields and rewrite the whole file through gameData.fileIO.
 * The session death flag is held only in memory and is never written to disk.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The three save slots and the save shared by all of them, written through File_IO as plain
/// "key:value" lines (lists are comma separated).
/// </summary>
public class SaveIO : MonoBehaviour
{
	public SaveFile[] mySaveFiles;
	public SaveFileAlpha saveFileAlpha;
	
	// Only the first death of a session plays the long death sequence.
	private bool hasDiedThisSession = false;
	
	public void LoadSaveData()
	{
		Game_Data gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		
		// Each call builds new slot objects, so any SaveFile reference taken before a reload no
		// longer matches the array.
		mySaveFiles = new SaveFile[3];
		for(int i = 0; i < mySaveFiles.Length; i++)
		{
			mySaveFiles[i] = new SaveFile(gameData, "SaveFile" + i + ".txt");
			mySaveFiles[i].LoadSaveData();
		}
		
		saveFileAlpha = new SaveFileAlpha(gameData);
		saveFileAlpha.LoadSaveData();
	}
	
	public bool HasDied()
	{
		return hasDiedThisSession;
	}
	
	public void SetHasDied()
	{
		hasDiedThisSession = true;
	}
	
	public void ResetDeathsThisSession()
	{
		hasDiedThisSession = false;
	}
	
	/// <summary>
	/// Reads "key:value" lines into a dictionary; a missing or empty file gives an empty one.
	/// </summary>
	static Dictionary<string, string> ReadFile(Game_Data gameData, string fileName)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		// Only the first colon splits a line, so a value may contain colons. Lines with no colon,
		// or with a colon at index 0 (an empty key), are skipped. A repeated key keeps its last
		// value.
		foreach(string line in gameData.fileIO.GetData(fileName).Split('\n'))
		{
			int split = line.IndexOf(':');
			if(split > 0)
			{
				values[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		return values;
	}
	
	static List<string> ReadList(Dictionary<string, string> values, string key)
	{
		// An empty value gives an empty list rather than a list holding one "" entry, because
		// splitting an empty string returns one empty element.
		if(!values.ContainsKey(key) || values[key] == string.Empty)
		{
			return new List<string>();
		}
		return new List<string>(values[key].Split(','));
	}
	
	static string Value(Dictionary<string, string> values, string key, string fallback)
	{
		return values.ContainsKey(key) ? values[key] : fallback;
	}
	
	public class SaveFile
	{
		private Game_Data gameData;
		private string fileName;
		
		public string currentRoom;
		public string currentDoor;
		public List<string> roomsVisited;
		public List<string> spellsUnlocked;
		private List<string> runesCollected;
		private List<string> storiesSeen;
		public float timePlayed;
		private int deaths;
		public bool gameFinished;
		public bool plantBossDead;
		public bool slimeBossDead;
		public bool spiderBossDead;
		public bool jellyBossDead;
		private bool unlockedChallengeMode;
		private Dictionary<string, int> kills;
		
		public SaveFile(Game_Data gameData, string fileName)
		{
			this.gameData = gameData;
			this.fileName = fileName;
		}
		
		/// <summary>
		/// A missing or empty file reads as a new game.
		/// </summary>
		public void LoadSaveData()
		{
			Dictionary<string, string> values = ReadFile(gameData, fileName);
			
			currentRoom = Value(values, "currentRoom", "ROOM_A1_INTRO");
			currentDoor = Value(values, "currentDoor", "Start");
			roomsVisited = ReadList(values, "roomsVisited");
			spellsUnlocked = ReadList(values, "spellsUnlocked");
			runesCollected = ReadList(values, "runesCollected");
			storiesSeen = ReadList(values, "storiesSeen");
			// The invariant culture matches SaveData's write, so "12.5" reads back the same on any
			// device locale.
			timePlayed = float.Parse(Value(values, "timePlayed", "0"), System.Globalization.CultureInfo.InvariantCulture);
			deaths = int.Parse(Value(values, "deaths", "0"));
			// Booleans are written by bool.ToString() as "True" or "False". The comparison is
			// exact, so any other text reads as false.
			gameFinished = Value(values, "gameFinished", "False") == "True";
			plantBossDead = Value(values, "plantBossDead", "False") == "True";
			slimeBossDead = Value(values, "slimeBossDead", "False") == "True";
			spiderBossDead = Value(values, "spiderBossDead", "False") == "True";
			jellyBossDead = Value(values, "jellyBossDead", "False") == "True";
			unlockedChallengeMode = Value(values, "unlockedChallengeMode", "False") == "True";
			
			kills = new Dictionary<string, int>();
			// Each entry has the form "Green=3". An entry without '=' has no pair[1], and indexing
			// it throws.
			foreach(string kill in ReadList(values, "kills"))
			{
				string[] pair = kill.Split('=');
				kills[pair[0]] = int.Parse(pair[1]);
			}
		}
		
		/// <summary>
		/// Nothing is written while gameData.dontSave is set.
		/// </summary>
		public void SaveData()
		{
			if(gameData.dontSave)
			{
				return;
			}
			
			// The kills dictionary is flattened into the same "Kind=count" entries that
			// LoadSaveData parses.
			List<string> killList = new List<string>();
			foreach(KeyValuePair<string, int> kill in kills)
			{
				killList.Add(kill.Key + "=" + kill.Value);
			}
			
			// Each key written here must match the key LoadSaveData reads. A key missing from this
			// string falls back to its default on the next load.
			string data = "currentRoom:" + currentRoom
				+ "\ncurrentDoor:" + currentDoor
				+ "\nroomsVisited:" + string.Join(",", roomsVisited)
				+ "\nspellsUnlocked:" + string.Join(",", spellsUnlocked)
				+ "\nrunesCollected:" + string.Join(",", runesCollected)
				+ "\nstoriesSeen:" + string.Join(",", storiesSeen)
				+ "\ntimePlayed:" + timePlayed.ToString(System.Globalization.CultureInfo.InvariantCulture)
				+ "\ndeaths:" + deaths
				+ "\ngameFinished:" + gameFinished
				+ "\nplantBossDead:" + plantBossDead
				+ "\nslimeBossDead:" + slimeBossDead
				+ "\nspiderBossDead:" + spiderBossDead
				+ "\njellyBossDead:" + jellyBossDead
				+ "\nunlockedChallengeMode:" + unlockedChallengeMode
				+ "\nkills:" + string.Join(",", killList);
			
			gameData.fileIO.SaveData(fileName, data);
		}
		
		public void NewGame()
		{
			// Writing an empty file and reloading it resets every field to its default, e.g. room
			// "ROOM_A1_INTRO" at door "Start". This happens even while dontSave is set.
			gameData.fileIO.SaveData(fileName, string.Empty);
			LoadSaveData();
		}
		
		public void UpdateRoom(string room, string door)
		{
			// Removing "(Clone)" keeps saved names equal to the prefab names, which Map compares
			// after stripping the same suffix.
			currentRoom = room.Replace("(Clone)", string.Empty);
			currentDoor = door;
			if(!roomsVisited.Contains(currentRoom))
			{
				roomsVisited.Add(currentRoom);
			}
			SaveData();
		}
		
		#region Spells
		/// <summary>
		/// Spells are saved by PICKUP name ("WAND1", "JUMP2"); readers may ask in any case, and for
		/// the wand spells as "Fireball1" to "Fireball4".
		/// </summary>
		public bool HasSpell(string spell)
		{
			// For example, "Fireball3" becomes "FIREBALL3" and then "WAND3". With
			// debugMode_AllSpells set, every query returns true.
			return gameData.debugMode_AllSpells || spellsUnlocked.Contains(spell.ToUpper().Replace("FIREBALL", "WAND"));
		}
		
		public void AddSpell(string spell)
		{
			// Unlike HasSpell, this comparison is exact and case-sensitive. The file is written
			// only when the spell is new.
			if(!spellsUnlocked.Contains(spell))
			{
				spellsUnlocked.Add(spell);
				SaveData();
			}
		}
		
		public int GetJumpLevel()
		{
			if(HasSpell("JUMP2"))
			{
				return 2;
			}
			return HasSpell("JUMP1") ? 1 : 0;
		}
		
		public int GetWandLevel()
		{
			// Levels are checked from highest to lowest, so holding WAND2 and WAND4 returns 4, and
			// holding none returns 0.
			for(int level = 4; level > 0; level--)
			{
				if(HasSpell("WAND" + level))
				{
					return level;
				}
			}
			return 0;
		}
		#endregion
		
		#region Runes
		public void AddRune(string rune)
		{
			if(!runesCollected.Contains(rune))
			{
				runesCollected.Add(rune);
				SaveData();
			}
		}
		
		public bool HasRune(string rune)
		{
			return runesCollected.Contains(rune);
		}
		
		public List<string> getRunesCollected()
		{
			return runesCollected;
		}
		#endregion
		
		#region Progress
		public int getPercentage()
		{
			// Integer division rounds down: 37 of 40 rooms gives 3700 / 40 = 92. The result is
			// capped at 100, and a room total of zero throws.
			return System.Math.Min(100, roomsVisited.Count * 100 / gameData.GetTotalRooms());
		}
		
		public float getTimePlayed()
		{
			return timePlayed;
		}
		
		/// <summary>
		/// Hours, minutes and seconds, e.g. "1:05:09".
		/// </summary>
		public string getTimePlayed_str()
		{
			// The fraction of a second is dropped. For example, 3749 seconds gives 3749 / 3600 = 1
			// hour, 62 % 60 = 2 minutes and 29 seconds, shown as "1:02:29".
			int seconds = (int)timePlayed;
			return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
		}
		
		public bool TimeIsUnderAchievementTime()
		{
			// The limit is 1800 seconds, which is 30 minutes.
			return timePlayed < 30 * 60;
		}
		
		public void PlayerDied()
		{
			deaths++;
			SaveData();
		}
		
		public int getDeaths()
		{
			return deaths;
		}
		
		public void BeatenGame()
		{
			gameFinished = true;
			SaveData();
		}
		#endregion
		
		#region Bosses
		public void SetPlantBossDead()
		{
			plantBossDead = true;
			SaveData();
		}
		
		public void SetSlimeBossDead()
		{
			slimeBossDead = true;
			SaveData();
		}
		
		public void SetSpiderBossDead()
		{
			spiderBossDead = true;
			SaveData();
		}
		
		public void SetJellyBossDead()
		{
			jellyBossDead = true;
			SaveData();
		}
		#endregion
		
		#region Stories
		public void AddNewStoryTrigger(string story)
		{
			if(!storiesSeen.Contains(story))
			{
				storiesSeen.Add(story);
				SaveData();
			}
		}
		
		public bool hasSeenStory(string story)
		{
			return storiesSeen.Contains(story);
		}
		#endregion
		
		#region Challenge mode
		public void SetUnlockedChallengeMode()
		{
			unlockedChallengeMode = true;
			SaveData();
		}
		
		public bool HasUnlockedChallengeMode_ThisGame()
		{
			return unlockedChallengeMode;
		}
		#endregion
		
		#region Kills
		private void Killed(string kind)
		{
			// A kind not yet in the dictionary starts at 0, so the first Green kill stores 1.
			kills[kind] = (kills.ContainsKey(kind) ? kills[kind] : 0) + 1;
			SaveData();
		}
		
		public void KilledGreenEnemy() { Killed("Green"); }
		public void KilledBlueEnemy() { Killed("Blue"); }
		public void KilledRedEnemy() { Killed("Red"); }
		public void KilledWhiteEnemy() { Killed("White"); }
		public void KilledJelly() { Killed("Jelly"); }
		public void KilledPlant() { Killed("Plant"); }
		public void KilledSlime() { Killed("Slime"); }
		public void DestroyedEnemyBullet() { Killed("Bullet"); }
		#endregion
	}
	
	/// <summary>
	/// The save shared by all slots: challenge mode and achievements.
	/// </summary>
	public class SaveFileAlpha
	{
		private const string fileName = "SaveFileAlpha.txt";
		private Game_Data gameData;
		private bool challengeModeUnlocked;
		private List<string> achievements;
		
		public SaveFileAlpha(Game_Data gameData)
		{
			this.gameData = gameData;
		}
		
		public void LoadSaveData()
		{
			Dictionary<string, string> values = ReadFile(gameData, fileName);
			challengeModeUnlocked = Value(values, "challengeModeUnlocked", "False") == "True";
			achievements = ReadList(values, "achievements");
		}
		
		private void SaveData()
		{
			// Unlike SaveFile.SaveData, this write does not check gameData.dontSave.
			gameData.fileIO.SaveData(fileName, "challengeModeUnlocked:" + challengeModeUnlocked + "\nachievements:" + string.Join(",", achievements));
		}
		
		public void NewAlphaGame()
		{
			gameData.fileIO.SaveData(fileName, string.Empty);
			LoadSaveData();
		}
		
		public bool ChallengeModeUnlocked()
		{
			return challengeModeUnlocked;
		}
		
		public void UnlockChallengeMode()
		{
			challengeModeUnlocked = true;
			SaveData();
		}
		
		public bool HasAchievement(AchID theID)
		{
			return achievements.Contains(theID.ToString());
		}
		
		public void UnlockedAchievement(AchID theID)
		{
			// The check keeps each achievement in the list only once and avoids rewriting the file
			// when nothing changes.
			if(!HasAchievement(theID))
			{
				achievements.Add(theID.ToString());
				SaveData();
			}
		}
	}
}
