// The start: does Unity's part for the game's scripts. It loads mainScene, runs frames and passes on
// what a player types, one command a line:
//   click NAME | press KEY | release KEY | frames N | show | quit
// Saves and PlayerPrefs go to the folder in PLATFORMER_DATA (default: the user's application data).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30;

	public static void Start(string dataPath)
	{
		Engine.Reset(dataPath);
		MainScene.Register();
		Engine.LoadScene("mainScene");
	}

	public static void Frames(int count)
	{
		for(int i = 0; i < count; i++) Engine.Step(FrameTime);
	}

	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("PLATFORMER_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer");
		Start(data);
		Frames(30);
		Console.WriteLine(Screen());
		string line;
		while((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : string.Empty;
			switch(words[0])
			{
				case "click":
					var target = GameObject.Find(arg);
					if(target == null) { Console.WriteLine("nothing active is named " + arg); continue; }
					Engine.Click(target);
					Frames(1);
					break;
				case "press": Engine.PressKey(arg); Frames(1); break;
				case "release": Engine.ReleaseKey(arg); Frames(1); break;
				case "frames": Frames(int.Parse(arg)); break;
				case "show": Console.WriteLine(Screen()); break;
				case "quit": return 0;
				case "": break;
				default: Console.WriteLine("commands: click NAME | press KEY | release KEY | frames N | show | quit"); break;
			}
		}
		return 0;
	}

	// The active texts, where the camera is, and the player's room and position.
	public static string Screen()
	{
		var data = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		var camera = Camera.main.transform.position;
		string place;
		if(data.thePlayer != null)
			place = "room " + data.thePlayer.currentRoom.name.Replace("(Clone)", string.Empty) + ", player at " + data.thePlayer.transform.position;
		else
		{
			var menu = data.gameControl.theMenu;
			var panel = new[] { menu.mainMenu, menu.playMenu, menu.playMenuConfirm, menu.optionsMenu, menu.achievementsMenu, menu.challengeMode, menu.deleteGameConfirm, menu.creditMenu }
				.FirstOrDefault(p => p.transform.position.x == camera.x && p.transform.position.y == camera.y);
			place = "menu " + (panel == null ? "(moving)" : panel.name);
		}
		var texts = Engine.Active<TextMesh>().Where(t => t.text.Trim() != string.Empty).Select(t => t.name + ": " + t.text.Replace("\n", " / "));
		return "== " + place + ", camera at " + camera + "\n" + string.Join("\n", texts);
	}
}
