// The placeholder rooms whose scripts a job needs, wired with the fewest objects, as the room prefabs'
// inspector would link them.
using System.Collections.Generic;
using UnityEngine;

public static partial class MainScene
{
	static void Intro(GameObject room)
	{
		New("Start", room, 0, -2);
		var cinematic = Add<InitialCinematic>(New("Cinematic", room));
		cinematic.Room2Door = "LeftDoor";
		var skip = Add<SkipCinematic>(Box(New("SkipCinematic", room, 5, 4), 2, 1, false));
		skip.cinematic = cinematic;
		cinematic.skipButton = skip;
	}

	static void Room2(GameObject room)
	{
		Pickup(room, 2, PICKUP.WAND1, "You found a wand! Press X to shoot fireballs.", "Pickup_Wand1");
		Story(room, "Room2_Hint", -6);
	}

	static Pickup_Script Pickup(GameObject room, float x, PICKUP type, string text, string story)
	{
		var pickup = Add<Pickup_Script>(Box(New("Pickup_" + type, room, x, -2), 1, 1, true));
		pickup.mySprite = New("Sprite", pickup.gameObject);
		pickup.particleIdle = Particles("IdleParticles", pickup.gameObject);
		pickup.particleCollect = Particles("CollectParticles", pickup.gameObject, false, 0.5f);
		pickup.MyTextures = new[] { new Texture() };
		pickup.pickupType = type;
		pickup.pickupText = text;
		pickup.storyText = story;
		return pickup;
	}

	static void Room3(GameObject room)
	{
		Rune(New("Rune", New("RUNE_A3", room, 4, -2)));
		Story(room, "Room3_Shock", 0);
	}

	static void Room4(GameObject room)
	{
		var hidden = New("HIDDEN_TRIGGER", room, -4, 0);
		var area = New("HiddenArea", hidden, 0, 2);
		var on = Add<HiddenArea_Trigger>(Box(New("HiddenArea_Trigger_On", hidden, 0, -2), 1, 3, true));
		var off = Add<HiddenArea_Trigger>(Box(New("HiddenArea_Trigger_Off", hidden, -2, -2), 1, 3, true));
		on.hiddenArea = off.hiddenArea = area;
		on.otherTrigger = off.gameObject;
		off.otherTrigger = on.gameObject;
		off.removeArea = false;
		off.opacityNeeded = 1;
		Barrier(room, "Barrier1", 0, 1);
		// The stronger wand lies between the barrier it breaks and the one it needs.
		Pickup(room, 2, PICKUP.WAND2, "Your wand grows stronger! Its fireballs break stronger barriers.", "null");
		Barrier(room, "Barrier2", 4, 2);
		// The jump spell lies before the spikes of the next room, which a third of a jump can't clear.
		Pickup(room, 7, PICKUP.JUMP1, "You can jump higher!", "null");
	}

	static void Room5(GameObject room)
	{
		Add<Spike_Script>(Box(New("Spikes", room, 0, -2.4f), 1, 0.5f, true));
		// The plant stands two units tall on the floor and shoots along it, so its bullets are worth
		// jumping and shots from several frames of a jump fly over them and hit it.
		var plant = Add<Shoot_Enemy_Script>(Box(New("RedPlant", room, 6, -1.5f), 1, 2, false));
		plant.mySprite = Sprite("Sprite", plant.gameObject);
		plant.deathParticles = OneShot("DeathParticles", plant.gameObject);
		plant.levelBulletRequired = 2;
		plant.shootDirection = new Vector2(-1, 0);
		plant.ShootSpeed = 2;
		plant.animSpeed = 2;
		var bullet = Add<NonExploding_EnemyBullet>(Box(New("EnemyBullet", plant.gameObject, -1, -0.5f), 0.3f, 0.3f, false));
		Body(bullet.gameObject, false);
		Add<PackedSprite>(bullet.gameObject);
		bullet.deathParticles = OneShot("BulletParticles", bullet.gameObject);
		plant.TheBullet = bullet.gameObject;
	}

	static void Room6(GameObject room)
	{
		Add<Water_Script>(Box(New("Water", room, 4, -2), 6, 1, true));
	}

	static void Room7(GameObject room)
	{
		Add<ForcedShrink>(Box(New("ForcedShrink", room, -6, -2), 1, 3, true)).forceShrink = true;
		var block = Add<Jump_Through_Block>(Box(New("JumpThrough", room, 0, -1), 3, 2, true));
		block.theBrick = Add<BoxCollider>(New("Brick", block.gameObject, 0, 1));
		New("Outside_Barrier", room, 0, 5);
		var platform = Add<MovingPlatform>(Box(New("MovingPlatform", room, 5, -1), 2, 0.5f, false));
		platform.parentRoom = room;
		platform.locations = new[] { new Vector3(5, -1, 0), new Vector3(5, 2, 0) };
	}

	static StoryTrigger Story(GameObject room, string text, float x)
	{
		var trigger = Add<StoryTrigger>(Box(New("StoryTrigger_" + text, room, x, -2), 1, 3, true));
		trigger.TextToShow = text;
		return trigger;
	}

	static RuneCollect Rune(GameObject go)
	{
		var rune = Add<RuneCollect>(Box(go, 1, 1, true));
		rune.mySprite = New("Sprite", go);
		rune.particleIdle = Particles("IdleParticles", go);
		rune.particleCollect = OneShot("CollectParticles", go);
		rune.myPossibleRunes = new[] { new RuneCollect.RuneType { MyTexture = new Texture(), myParticleColor = Color.blue } };
		rune.pickupText = "You found a rune!";
		rune.pickupText_20Runes = "You found all 20 runes!";
		return rune;
	}

	static Barrier Barrier(GameObject room, string name, float x, int level)
	{
		var barrier = Add<Barrier>(Box(New(name, room, x, -1), 1, 3, false));
		barrier.myParticles = Particles("BarrierParticles", barrier.gameObject);
		barrier.fallingParticles = Particles("FallingParticles", barrier.gameObject, false, 0.5f);
		barrier.myLevel = level;
		return barrier;
	}

	// A ledge at the top of a jump, in pieces from each start to its end, with gaps between to shoot from.
	static void Ledge(GameObject room, params float[] ends)
	{
		for(int i = 0; i < ends.Length; i += 2) Brick(room, "Ledge", (ends[i] + ends[i + 1]) / 2, 2.6f, ends[i + 1] - ends[i], 0.3f);
	}

	static BossBarrier BossBarrierAt(GameObject room, string name, float x)
	{
		var barrier = Add<BossBarrier>(New(name, room, x, -1));
		barrier.myParticles1 = Particles("Particles1", barrier.gameObject);
		barrier.myParticles2 = Particles("Particles2", barrier.gameObject);
		// The wall reaches from the floor to the ceiling.
		barrier.myBarrier = Box(New("Wall", barrier.gameObject, 0, 2), 1, 7, false).GetComponent<BoxCollider>();
		return barrier;
	}

	static LightExplosion Light(GameObject room)
	{
		var light = Add<LightExplosion>(New("LightExplosion", room, 0, 0, -1));
		light.lightList = new List<GameObject> { New("Light", light.gameObject) };
		light.maxSize = 3;
		light.speed = 5;
		return light;
	}

	static GameObject EnemyBullet<T>(GameObject parent) where T : Component
	{
		var bullet = Box(New("EnemyBullet", parent, 0, -1), 0.3f, 0.3f, false);
		Body(bullet, false);
		Add<PackedSprite>(bullet);
		var script = Add<T>(bullet);
		typeof(T).GetField("deathParticles").SetValue(script, OneShot("BulletParticles", bullet));
		return bullet;
	}

	static void PlantBoss(GameObject room)
	{
		var left = BossBarrierAt(room, "BossBarrierLeft", -7);
		var right = BossBarrierAt(room, "BossBarrierRight", 8);
		// The pod and its plants sit in a row on a ledge at the top of a jump, so their bullets break on
		// the ledge: the pod at the left end, then White, Red and Green. The player shoots each plant from
		// a gap in the ledge two units left of it, and the pod from the gap two units right of it.
		Ledge(room, -7, -4.25f, -2.75f, -0.25f, 1.25f, 3.75f, 5.25f, 8);
		var podObject = New("BigPod", room, -5.5f, 3.3f);
		Add<SphereCollider>(podObject).isTrigger = true;
		var pod = Add<BigPod_Script>(podObject);
		pod.myLight = Light(room);
		pod.mySprite = Sprite("Sprite", podObject);
		pod.TheBullet = EnemyBullet<Exploding_EnemyBullet>(podObject);
		pod.deathParticles = OneShot("DeathParticles", podObject);
		pod.myHearts = Hearts(podObject);
		pod.ShootSpeed = 0.5f;
		pod.firstShotStory = "PlantBoss_FirstShot";
		pod.deadBossStory = "PlantBoss_Dead";
		pod.GreenPlant = Plant(room, pod, "GreenPlant", 6.5f, true, false);
		pod.RedPlant = Plant(room, pod, "RedPlant", 2.5f, false, false);
		pod.WhitePlant = Plant(room, pod, "WhitePlant", -1.5f, false, true);

		var trigger = Add<PlantBoss_Trigger>(Box(New("PlantBossTrigger", room, -5, -2), 1, 3, true));
		trigger.bigPod = pod;
		trigger.bossBarrier = left;
		trigger.bossBarrier2 = right;
		trigger.storyTrigger = "PlantBoss_Started";
		var entrance = Add<ChallengeModeStart_Plant>(New("ChallengeEntrance", room, -3, -2));
		entrance.theBoss = pod;
		entrance.theBarrier = left;
		entrance.theBarrier2 = right;
	}

	static Podite_Script Plant(GameObject room, BigPod_Script boss, string name, float x, bool green, bool white)
	{
		var go = Box(New(name, room, x, 3.3f), 1, 1, false);
		Add<SphereCollider>(go).isTrigger = true;
		var plant = Add<Podite_Script>(go);
		plant.bossPod = boss;
		plant.mySprite = Sprite("Sprite", go);
		plant.TheBullet = green ? EnemyBullet<GreenPlant_EnemyBullet>(go) : EnemyBullet<Exploding_EnemyBullet>(go);
		plant.myHearts = Hearts(go);
		plant.deathParticles = OneShot("DeathParticles", go);
		plant.isWhite = white;
		plant.ShootSpeed = 0.5f;
		plant.initialDelay = 1;
		return plant;
	}

	static void SlimeBossRoom(GameObject room)
	{
		var barrier = BossBarrierAt(room, "BossBarrier", -7);
		var bossObject = New("SlimeBoss", room, 5, -1.5f);
		Add<SphereCollider>(bossObject).radius = 1;
		Body(bossObject, true);
		var boss = Add<SlimeBoss>(bossObject);
		boss.myLight = Light(room);
		boss.myHearts = Hearts(bossObject);
		boss.mySprite = Sprite("Sprite", bossObject, Anim("StartSuck", 1, "Rest"), Anim("Shoot", 0.1f));
		boss.SlimeEnemy_Prefab = new[] { SlimePrefab("GreenSlime", 1), SlimePrefab("RedSlime", 2), SlimePrefab("BlueSlime", 3) };
		boss.mouthPos = New("Mouth", bossObject, -1, 0);
		boss.slimeCollection = New("Slimes", room);
		boss.slimeShootLocations = new[] { new Vector3(-2, -0.5f, 0), new Vector3(-4, -0.5f, 0), new Vector3(-6, -0.5f, 0) };
		foreach(var spot in boss.slimeShootLocations)
			foreach(var clockwise in new[] { true, false })
				PatrolMarker(room, "PatrolInfo_" + spot.x + clockwise, 4 + spot.x, -2, 0.5f).clockwise = clockwise;
		// At each end of the floor between the player and the boss a marker turns the slimes back.
		TurnMarkers(room, "PatrolTurn", -3.5f, 3.3f, -2, 0);
		boss.leftRunPos = Box(New("LeftRunPos", room, -5, -1.5f), 0.5f, 2, true);
		boss.rightRunPos = Box(New("RightRunPos", room, 9, -1.5f), 0.5f, 2, true);
		boss.myDeathParticles1 = OneShot("DeathParticles1", bossObject);
		boss.myDeathParticles2 = OneShot("DeathParticles2", bossObject);
		boss.myDeathParticles3 = OneShot("DeathParticles3", bossObject);

		var trigger = Add<SlimeBossTrigger>(Box(New("SlimeBossTrigger", room, -4, -2), 1, 3, true));
		trigger.slimeBoss = boss;
		trigger.bossBarrier = barrier;
		trigger.mySprite = New("Sprite", trigger.gameObject);
		trigger.particleIdle = Particles("IdleParticles", trigger.gameObject);
		trigger.moveTowardsObject = bossObject;
		var start = Add<ChallengeModeStart_Slime>(New("ChallengeStart", room, -4, -2));
		start.theBoss = boss;
		start.theBarrier = barrier;
	}

	static GameObject SlimePrefab(string name, int level)
	{
		var slime = Box(New(name), 0.6f, 0.6f, false);
		slime.tag = "Enemy";
		Body(slime, true);
		var script = Add<Slime_Patrol_Script>(slime);
		script.mySprite = Sprite("sprite", slime);
		script.deathParticles = OneShot("DeathParticles", slime);
		script.requiredFireballLevel = level;
		// A green slime throws the player back; the others kill him.
		if(level == 1) Add<GreenSlime_Collision>(slime);
		else Add<Slime_KillOnContact>(slime).deathParticles = script.deathParticles;
		return slime;
	}

	static Slime_Patrol_Info PatrolMarker(GameObject room, string name, float x, float y, float width)
	{
		var info = Add<Slime_Patrol_Info>(Box(New(name, room, x, y), width, 0.5f, true));
		info.gameObject.tag = "Patrol_Info";
		return info;
	}

	// At each end of a slime's way a marker turns it back: the left one sends it right, the right one left.
	static void TurnMarkers(GameObject room, string name, float left, float right, float y, float rotation)
	{
		foreach(var end in new[] { left, right })
		{
			var info = PatrolMarker(room, name + end, end, y, 0.5f);
			info.clockwise = end == left;
			info.switchClockwise = true;
			info.intendedScale = new Vector3(end == left ? -1 : 1, 0, 0);
			info.intendedRotation = rotation;
		}
	}

	// A slime without a boss that patrols between two turn markers, on the floor or upside down under the
	// ceiling.
	static GameObject PatrolSlime(GameObject room, string name, int level, float left, float right, float y)
	{
		var slime = SlimePrefab(name, level);
		slime.transform.parent = room.transform;
		slime.transform.localPosition = new Vector3((left + right) / 2, y, 0);
		float rotation = y > 0 ? 180 : 0;
		slime.transform.eulerAngles = new Vector3(0, 0, rotation);
		TurnMarkers(room, name + "Turn", left, right, y, rotation);
		return slime;
	}

	// Between the plant boss and the slime boss: a blue and a white slime hang under the ceiling and drop
	// onto the player below them, each onto a marker on the floor that ends its fall; a red and a green
	// slime patrol the floor, shot with the wands found so far. The third wand lies past them.
	static void SlimeRoom(GameObject room)
	{
		Add<Blue_Slime_Fall>(PatrolSlime(room, "BlueSlime", 3, -7.5f, -5.5f, 4.2f));
		PatrolMarker(room, "BlueSlimeFloor", -6.5f, -2.25f, 3);
		PatrolSlime(room, "RedSlime", 2, -4, 0, -2.2f);
		PatrolSlime(room, "GreenSlime", 1, 1, 5, -2.2f);
		Add<White_Slime_Fall>(PatrolSlime(room, "WhiteSlime", 4, 5.5f, 7.5f, 4.2f));
		PatrolMarker(room, "WhiteSlimeFloor", 6.5f, -2.25f, 3);
		Pickup(room, 7.5f, PICKUP.WAND3, "Your wand grows stronger still! Its fireballs kill blue slimes.", "null");
	}

	// Before the spider boss a spider hangs under the ceiling, drops when the player walks into the span
	// below it and climbs back: a player who waits for the climb passes under it.
	static void SpiderRoom(GameObject room)
	{
		var drop = Add<Fall_Enemy>(Box(New("SpiderDrop", room, 0, -0.5f), 4, 4, true));
		drop.fallSpeed = 6;
		drop.upSpeed = 3;
		var spider = Box(New("FallSpider", drop.gameObject, 0, 4.5f), 0.8f, 0.8f, true);
		drop.mySprite = Add<PackedSprite>(spider);
		var collision = Add<Fall_Spider_Collision>(spider);
		collision.mySprite = New("Sprite", spider);
		collision.deathParticles = OneShot("DeathParticles", spider);
	}

	// Before the jelly boss, each on the floor of the way: a red jelly that kills, to be jumped over; a pod
	// that launches the player up through a jelly platform; a jelly patch in the floor that launches him
	// up; a green jelly that throws back a player who lands on it.
	static void JellyRoom(GameObject room)
	{
		var red = Add<Jelly_KillOnContact>(Box(New("RedJelly", room, -6, -2.1f), 0.8f, 0.8f, false));
		New("sprite", red.gameObject);
		red.deathParticles = OneShot("DeathParticles", red.gameObject);
		Add<Pod_Burst>(Box(New("Pod", room, -3, -2.25f), 1, 0.5f, true));
		Add<JellyPlatform>(Box(New("JellyPlatform", room, -3, 1), 3, 0.3f, false));
		Add<JellyRepel>(Box(New("JellyRepel", room, 3, -2.75f), 1.5f, 0.5f, false));
		Add<GreenJelly_Collision>(Box(New("GreenJelly", room, 7.5f, -2.1f), 0.8f, 0.8f, false));
	}

	// The way into ROOM_A8's side room opens to a player with the water spell.
	static void Room8(GameObject room)
	{
		Add<OnlyIfWater>(room.transform.Find("SideDoor").gameObject);
		Add<Room8_WaterBarrier>(Box(New("WaterBarrier", room, 0, 3), 2, 2, false));
	}

	// A new barrier stands in the way of a player who has the water spell and not the double jump.
	static void Room11(GameObject room)
	{
		var barrier = Add<Room11_Barrier>(New("Room11_Barrier", room, 3, 0));
		barrier.myBarrier = Barrier(barrier.gameObject, "Barrier", 0, 2);
	}

	static void SpiderBoss(GameObject room)
	{
		var barrier = BossBarrierAt(room, "BossBarrier", -7);
		// The webs hang on a ledge at the top of a jump, the queen above them, so her bullets break on the
		// ledge; the player shoots each web from a gap two units left of it.
		Ledge(room, -7, -3.75f, -2.25f, 0.25f, 1.75f, 4.25f, 5.75f, 8);
		var arena = New("Arena", room, 0, 4.3f);
		var spiderObject = New("QueenSpider", arena);
		var spider = Add<QueenSpider_Script>(spiderObject);
		spider.StartingPos = new Vector3(3, 3, 0);
		spider.Web1Attack = new Vector3(-1, 2, 0); spider.Web1Idle = new Vector3(-1, 0, 0);
		spider.Web2Attack = new Vector3(3, 2, 0); spider.Web2Idle = new Vector3(3, 0, 0);
		spider.Web3Attack = new Vector3(7, 2, 0); spider.Web3Idle = new Vector3(7, 0, 0);
		spider.DeathLocation = new Vector3(3, 4, 0);
		spider.bufferTime = 0.5f;
		spider.mySpeed = 10;
		spider.ShootSpeed = 0.5f;
		spider.myLight = Light(room);
		spider.myBody = Sprite("Body", spiderObject);
		spider.myHead = Sprite("Head", spiderObject);
		spider.TheBullet = EnemyBullet<Exploding_EnemyBullet>(spiderObject);
		spider.Web1 = Web(arena, spider, "Web1", -1, -1);
		spider.Web2 = Web(arena, spider, "Web2", 3, -1);
		spider.Web3 = Web(arena, spider, "Web3", 7, -1);

		var trigger = Add<WebTrigger_Script>(Box(New("WebTrigger", room, -4, -2), 1, 3, true));
		trigger.queenSpider = spider;
		trigger.bossBarrier = barrier;
		var start = Add<ChallengeModeStart_Spider>(New("ChallengeStart", room, -4, -2));
		start.theBoss = spider;
		start.theBarrier = barrier;
	}

	static WebTarget_Script Web(GameObject arena, QueenSpider_Script spider, string name, float x, float y)
	{
		var web = Add<WebTarget_Script>(Box(New(name, arena, x, y), 1, 1, true));
		web.bossSpider = spider;
		web.myObject = New("Strands", web.gameObject);
		web.myHearts = Hearts(web.gameObject);
		return web;
	}

	static void JellyBossRoom(GameObject room)
	{
		var left = BossBarrierAt(room, "BossBarrierLeft", -7);
		var right = BossBarrierAt(room, "BossBarrierRight", 8);
		var collection = Add<JellyBossCollection>(New("JellyBossCollection", room));
		collection.myLight = Light(room);
		collection.jellyBosses = new List<JellyBoss>();
		var platform = Add<MovingPlatform>(Box(New("MovingPlatform", room, 0, 1), 2, 0.5f, false));
		platform.parentRoom = room;
		platform.locations = new[] { new Vector3(-1, 1, 0), new Vector3(1, 1, 0) };
		collection.movingPlatform = platform;
		// The blobs sit in a row on a ledge at the top of a jump, walled off from the gap between each
		// pair, so their bullets break on the ledge and the walls; the player's shots pass through and
		// reach the two left ones from the left gap, the two right ones from the right gap.
		Ledge(room, -7, -4.75f, -3.25f, 3.25f, 4.75f, 8);
		foreach(var x in new[] { -4.85f, -3.15f, 3.15f, 4.85f })
			Brick(room, "GapWall", x, 3.625f, 0.2f, 1.75f);

		var triggerObject = New("JellyBossTrigger", room, 0, -1);
		Add<SphereCollider>(triggerObject).isTrigger = true;
		var trigger = Add<JellyBossTrigger>(triggerObject);
		trigger.mySprite = New("Sprite", triggerObject);
		trigger.particleIdle = Particles("IdleParticles", triggerObject);
		trigger.jellyBossTriggerCollection = New("JellyTriggers", room);
		trigger.lightExplosion = JellyLight(room);
		trigger.jellyBosscollection = collection.gameObject;
		trigger.invisibleFloor = New("InvisibleFloor", room);
		var jellies = new JellyBounce[4];
		var explosions = new JellyBossExplosionTrigger[4];
		string[] colors = { "Red", "Blue", "Green", "White" };
		for(int i = 0; i < 4; i++)
		{
			float x = new[] { -2, 2, -6, 6 }[i], y = 3.3f;
			var jelly = Add<JellyBounce>(Box(New(colors[i] + "Jelly", room, i % 2 == 0 ? -2 : 2, i < 2 ? 1.5f : 0), 0.8f, 0.8f, true));
			Body(jelly.gameObject, true);
			jelly.deathParticles = OneShot("DeathParticles", jelly.gameObject);
			jelly.mySprite = Sprite("Sprite", jelly.gameObject);
			jellies[i] = jelly;

			var boss = Add<JellyBoss>(Inactive(New(colors[i] + "Blob", collection.gameObject, x, y)));
			Add<SphereCollider>(boss.gameObject).isTrigger = true;
			boss.myParticleSystem = Particles("Shield", boss.gameObject);
			boss.fallingParticles = Particles("Falling", boss.gameObject, false, 1);
			var bullet = Box(New("BossBullet", boss.gameObject), 0.3f, 0.3f, false);
			Body(bullet, false);
			Add<Boss_Bullets>(bullet);
			boss.theBullet = bullet;
			boss.jellyBossCollection = collection;
			boss.mySprite = Sprite("Sprite", boss.gameObject);
			boss.myHearts = Hearts(boss.gameObject);
			boss.myShootBarrier = New("ShootBarrier", boss.gameObject);
			boss.ShootSpeed = 0.5f;
			collection.jellyBosses.Add(boss);

			var explosion = Add<JellyBossExplosionTrigger>(Box(New(colors[i] + "JellyTrigger", trigger.jellyBossTriggerCollection, x, y), 1, 1, true));
			explosion.myLight = JellyLight(explosion.gameObject);
			explosion.myJellyBoss = boss;
			explosions[i] = explosion;
		}
		trigger.redJelly = jellies[0]; trigger.blueJelly = jellies[1]; trigger.greenJelly = jellies[2]; trigger.whiteJelly = jellies[3];
		trigger.redBossJelly = explosions[0]; trigger.blueBossJelly = explosions[1]; trigger.greenBossJelly = explosions[2]; trigger.whiteBossJelly = explosions[3];
		var start = Add<ChallengeModeStart_Jelly>(New("ChallengeStart", room, 0, -1));
		start.theBarrier = left;
		start.theBarrier2 = right;
	}

	static JellyBoss_LightExplosion JellyLight(GameObject parent)
	{
		var light = Add<JellyBoss_LightExplosion>(New("JellyLight", parent, 0, 0, -1));
		light.maxSize = 3;
		light.speed = 5;
		return light;
	}

	static void RuneRoom(GameObject room)
	{
		var trigger = Add<RuneRoomTrigger>(Box(New("RuneRoomTrigger", room, 0, -2), 1, 3, true));
		trigger.movePos = New("RuneMovePos", room, 0, 2);
		trigger.particleSystemCollection = Particles("CollectionParticles", room).gameObject;
		trigger.particleSystemStatic = Particles("StaticParticles", room).gameObject;
		trigger.upPlayer = New("UpPlayer", room);
		trigger.theWhite = New("White", room);
		trigger.runecollection = New("RuneCollection", room, 0, 3);
		for(int i = 0; i < 20; i++)
		{
			var rune = Rune(New("RuneSlot" + i, trigger.runecollection, -5 + i * 0.4f, 0));
			rune.canBePickedUp = false;
			Body(rune.gameObject, false);
		}
		var key = Box(New("key", New("KeyHolder", room, 4, 3)), 0.5f, 0.5f, false);
		Box(key, 1, 1, true);
		Body(key, false);
		Add<keyCollect>(key);
		trigger.key = key;
	}

	static void FinalRoom(GameObject room)
	{
		var trigger = Add<FinalRoomTrigger>(Box(New("FinalRoomTrigger", room, 5, -1), 1, 3, true));
		trigger.theRoom = room;
		trigger.roomTextureNormal = new Texture { name = "FinalRoom" };
		trigger.roomTextureBroken = new Texture { name = "FinalRoom_Broken" };
		trigger.bloodyRoom = new Texture { name = "FinalRoom_Bloody" };
		trigger.finalStoryStart = "Final_Start";
		trigger.finalStoryStart_100Percent = "Final_Start_AllRunes";
		trigger.finalStoryStart_100Percent_Part2 = "Final_AllRunes_Part2";
		trigger.finalStoryPart2 = "Final_Part2";
		trigger.finalStoryPart3 = "Final_Part3";
		trigger.theFlash = New("EndFlash", room, 0, 0, -5);
		trigger.blackFlash = New("EndBlack", room, 0, 0, -6);
		var ghost = Add<Ghost2>(New("Ghost", room, 8, 2));
		ghost.mySprite = Sprite("Sprite", ghost.gameObject);
		trigger.theGhost = ghost;
		trigger.moveGhost1 = New("GhostPos1", room, 3, 2);
		trigger.moveGhost2 = New("GhostPos2", room, 6, 3);
		trigger.moveGhost3 = New("GhostPos3", room, 9, 3);
		trigger.moveGhost_ToPlayer = New("GhostPosPlayer", room, 1, 0);
		trigger.playerMoveupPos = New("PlayerUpPos", room, 0, 1);
		trigger.ghostBullet = Sprite("GhostBullet", room);
		trigger.bulletPos = New("BulletPos", room, 3, 2);
		trigger.playerGlow = New("PlayerGlow", room);
		trigger.TheEndText = Text("TheEndText", room, 0, 3);
		trigger.TimeText = Text("EndTimeText", room, 0, 2);
		trigger.DeathsText = Text("EndDeathsText", room, 0, 1);
		trigger.PercentText = Text("EndPercentText", room, 0, 0);
		// The ending zooms the camera in on the player, fallen back to the floor under PlayerUpPos; the
		// menu button stands in that view.
		var button = Add<FinishedGame_MenuButton>(New("MenuButton", room, 1, -2.5f));
		button.finalRoom = trigger;
		trigger.menuButton = button.gameObject;
		trigger.deadWizard = New("DeadWizard", room);
		trigger.myParticles = Particles("FinalParticles", trigger.gameObject);
	}
}
