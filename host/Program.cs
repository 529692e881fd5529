// The start: does Unity's part for the game's scripts. It loads mainScene, runs frames and passes on
// what a player types, one command a line:
//   click NAME | press KEY or BUTTON | release KEY or BUTTON | frames N | show | quit
// Saves and PlayerPrefs go to the folder in PLATFORMER_DATA (default: the user's application data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30;

	public static void Start(string dataPath)
	{
		Engine.Reset(dataPath);
		fingers.Clear();
		desktop = null;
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
		while((line = Console.ReadLine()) != null && line.Trim() != "quit")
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
				case "press": Press(arg, true); break;
				case "release": Press(arg, false); break;
				case "frames": Frames(int.Parse(arg)); break;
				case "show": Console.WriteLine(Screen()); break;
				case "": break;
				default: Console.WriteLine("commands: click NAME | press KEY or BUTTON | release KEY or BUTTON | frames N | show | quit"); break;
			}
		}
		// Quit or the end of the input: the engine writes PlayerPrefs when the application quits.
		PlayerPrefs.Save();
		return 0;
	}

	// The fingers held on on-screen buttons, by name, with where they touch. While one is down the start
	// is a phone, whose touches the game reads and whose keyboard it doesn't; it is the desktop again once
	// the last finger is lifted.
	static readonly Dictionary<string, Touch> fingers = new Dictionary<string, Touch>();
	static RuntimePlatform? desktop;

	// Holds or lets go of a key, or of an active button in a camera's view, by a touch on it; then a frame.
	public static void Press(string name, bool down)
	{
		var button = GameObject.Find(name);
		var camera = button == null ? null : Engine.Active<Camera>().FirstOrDefault(c => InView(c, button.transform.position));
		if(down && camera != null && !fingers.ContainsKey(name))
		{
			desktop = desktop ?? Application.platform;
			Engine.SetPlatform(RuntimePlatform.Android);
			var touch = new Touch { fingerId = Enumerable.Range(0, 10).First(id => fingers.Values.All(f => f.fingerId != id)), position = ScreenPoint(camera, button.transform.position) };
			fingers[name] = touch;
			Engine.SetTouches(touch);
		}
		else if(!down && fingers.TryGetValue(name, out var held))
		{
			fingers.Remove(name);
			Engine.SetTouches(new Touch { fingerId = held.fingerId, position = held.position, phase = TouchPhase.Ended });
		}
		else if(down) Engine.PressKey(name);
		else Engine.ReleaseKey(name);
		Frames(1);
		if(fingers.Count == 0 && desktop != null) { Engine.SetPlatform(desktop.Value); desktop = null; }
	}

	// Where on the screen a point in the camera's view is.
	public static Vector2 ScreenPoint(Camera camera, Vector3 position)
	{
		var offset = position - camera.transform.position;
		return new Vector2((offset.x / (2 * camera.orthographicSize * camera.aspect) + 0.5f) * UnityEngine.Screen.width,
			(offset.y / (2 * camera.orthographicSize) + 0.5f) * UnityEngine.Screen.height);
	}

	// What the player sees and meets in a room, by the scripts on it (a boss barrier only while its wall
	// stands); bounds, patrol markers, story triggers and challenge starts are never shown.
	static readonly Type[] Met =
	{
		typeof(Shoot_Enemy_Script), typeof(BigPod_Script), typeof(Podite_Script), typeof(SlimeBoss), typeof(Slime_Patrol_Script),
		typeof(SlimeBossTrigger), typeof(QueenSpider_Script), typeof(WebTarget_Script), typeof(JellyBossTrigger), typeof(JellyBounce), typeof(JellyBoss),
		typeof(NonExploding_EnemyBullet), typeof(Exploding_EnemyBullet), typeof(GreenPlant_EnemyBullet), typeof(Boss_Bullets), typeof(Fireball_Script),
		typeof(Spike_Script), typeof(Water_Script), typeof(MovingPlatform), typeof(Jump_Through_Block), typeof(Pickup_Script), typeof(RuneCollect),
		typeof(keyCollect), typeof(Barrier), typeof(BossBarrier), typeof(FinalRoomTrigger), typeof(Room_To_Room), typeof(Boss_Room_To_Room),
		typeof(Fall_Spider_Collision), typeof(Jelly_KillOnContact), typeof(GreenJelly_Collision), typeof(JellyRepel), typeof(JellyPlatform),
		typeof(Pod_Burst), typeof(Room8_WaterBarrier),
	};

	// Where the camera is, the player's room and position, the active texts, what the player meets in
	// view in the room, the buttons a click reaches in a camera's view, and the player's hearts while they show.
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
		var cameras = Engine.Active<Camera>().ToList();
		var buttons = Engine.Active<MonoBehaviour>().Where(b => TakesClicks(b.GetType()) && cameras.Any(c => InView(c, b.transform.position))).Select(b => b.name);
		string room = data.thePlayer == null ? string.Empty : "\nIn view: " + string.Join(", ", Engine.Active<Transform>()
			.Where(t => Met.Any(m => t.GetComponent(m) != null) && InView(Camera.main, t.position) && (t.GetComponent<BossBarrier>() == null || t.GetComponent<BossBarrier>().myBarrier.gameObject.activeSelf))
			.Select(t => t.name + " at " + t.position));
		string hearts = data.thePlayer != null && data.thePlayer.myHearts.gameObject.activeInHierarchy ? "\nHearts: " + data.thePlayer.myHearts.GetHealth() : string.Empty;
		return "== " + place + ", camera at " + camera + "\n" + string.Join("\n", texts) + room + "\nButtons: " + string.Join(", ", buttons) + hearts;
	}

	static bool TakesClicks(Type script)
	{
		const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		return script.GetMethod("OnMouseDown", any) != null || script.GetMethod("OnMouseUp", any) != null;
	}

	static bool InView(Camera camera, Vector3 position)
	{
		var offset = position - camera.transform.position;
		return Math.Abs(offset.x) <= camera.orthographicSize * camera.aspect && Math.Abs(offset.y) <= camera.orthographicSize;
	}
}
