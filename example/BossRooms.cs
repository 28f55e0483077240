// The start (example/): the four boss rooms with their fights, barriers, light explosions and challenge
// doors, their _FINISHED rooms, the rune room and the final room. Placeholders: blank art, only the
// objects the scripts reference.
using System.Collections.Generic;
using UnityEngine;

public static partial class Rooms
{
	// A boss room's door in: it leads on to the room's _FINISHED version, where a won fight respawns and
	// whose own door leads on to the next room.
	static GameObject BossEntry(GameObject room, string name, float x, float y, string nextRoom, string nextDoor)
	{
		// The derived name must match any door that targets the finished room by name:
		// "ROOM_A35_JELLYBOSS" becomes "ROOM_A35_JELLYBOSS_FINISHED", which is the name the rune
		// room's door points back to.
		string finished = room.name + "_FINISHED";
		// The entry door belongs to the boss room but targets the "WON" spot that Finished builds
		// in the finished room. Its functioning flag is switched off as soon as it is built.
		Door<Boss_Room_To_Room>(name, room, x, y, finished, "WON", Room_To_Room.DIRECTION.LEFT).functioning = false;
		// The finished room sits 100 units to the right of its boss room, always at y 0. For the
		// plant room at x 1400, it sits at 1500.
		GameObject won = Finished(finished, room.transform.position.x + 100f);
		// The exit door stands 6.5 right of the finished room's centre (1506.5 for the plant
		// room). nextRoom and nextDoor must name a room and a door or spot built elsewhere, such
		// as SlimeBoss's "SLIME_ENTRY".
		Door<Boss_Room_To_Room>("DOOR_ON", won, room.transform.position.x + 106.5f, -3f, nextRoom, nextDoor, Room_To_Room.DIRECTION.RIGHT);
		// The finished room is returned so a caller can add further doors to it, as JellyBoss does
		// for the rune room.
		return won;
	}

	/// <summary>
	/// Builds a room at (x, 0) with its "WON" arrival spot 4 left of centre and 3.5 down, the point
	/// every entry door sends the player to.
	/// </summary>
	static GameObject Finished(string name, float x)
	{
		GameObject room = Room(name, x, 0);
		Spot("WON", room, x - 4f, -3.5f);
		return room;
	}

	/// <summary>
	/// The barrier object is placed at height 0. Its blocking brick is a child 0.2 wide and 2 tall
	/// at y -3, tagged Brick on the physics-stop layer, and is handed to the fight trigger by the
	/// caller.
	/// </summary>
	static BossBarrier Barrier(GameObject room, float x)
	{
		BossBarrier barrier = Make.Obj("BossBarrier", room, x, 0).AddComponent<BossBarrier>();
		barrier.blockingObject = Make.Brick(barrier.gameObject, x, -3f, 0.2f, 2f);
		Make.Label(barrier.blockingObject, "closed");
		return barrier;
	}

	/// <summary>
	/// The light explosion gets a single light circle. It grows at speed 25 up to size 50, half the
	/// speed of the jelly flash built by JellyLight.
	/// </summary>
	static LightExplosion Light(GameObject room, float x, float y)
	{
		LightExplosion light = Make.Obj("LightExplosion", room, x, y).AddComponent<LightExplosion>();
		light.lightList = new List<GameObject> { Visual("LightCircle", light.gameObject, "light") };
		light.speed = 25f;
		light.maxSize = 50f;
		return light;
	}

	/// <summary>
	/// Every challenge start is placed at height -3.5 and linked to the fight trigger's object.
	/// Callers set type-specific fields on the result or move it afterwards.
	/// </summary>
	static T Challenge<T>(GameObject room, string name, float x, GameObject bossTrigger) where T : ChallengeModeStart, new()
	{
		T start = Make.Obj(name, room, x, -3.5f).AddComponent<T>();
		start.bossTrigger = bossTrigger;
		return start;
	}

	/// <summary>
	/// Builds one plant of the plant fight: a solid sphere of radius 0.4 plus a 0.8 box, a single
	/// heart, a 3 second initial delay, and a bullet that the caller creates in the room.
	/// </summary>
	static Podite_Script Podite(GameObject room, BigPod_Script pod, string name, float x, float y, MonoBehaviour bullet)
	{
		Podite_Script podite = Make.Obj(name, room, x, y).AddComponent<Podite_Script>();
		podite.gameObject.AddComponent<SphereCollider>().radius = 0.4f;
		Make.Box(podite.gameObject, 0.8f, 0.8f);
		podite.bossPod = pod;
		// Shoot lasts 0.3 s, does not loop, and hands back to Idle; Sleep and Idle loop.
		podite.mySprite = Make.SpriteChild("PoditeSprite", podite.gameObject, ("Sleep", 1f, true, ""), ("Idle", 1f, true, ""), ("Shoot", 0.3f, false, "Idle"));
		Make.Label(podite.mySprite.gameObject, name);
		podite.myHearts = Scenes.Hearts(podite.gameObject, 0.6f, 1);
		podite.deathParticles = Death(podite.gameObject);
		podite.sleepTarget = new Vector2(0, -1);
		podite.initialDelay = 3f;
		// Reparenting keeps the bullet's world position, half a unit right of the podite, but ties
		// it to the podite's hierarchy before it is wired and stored.
		bullet.transform.parent = podite.transform;
		WireBullet(bullet);
		podite.TheBullet = bullet.gameObject;
		return podite;
	}

	// Plant boss: three plants to kill in turn, each opening the pod for a hit; three hits win.
	static void PlantBoss()
	{
		float x = 1400, y = 0;
		GameObject room = Room("ROOM_A14_PLANTBOSS", x, y, 20f, true);
		// The entry sits at x - 9.5 (1390.5). Its finished room leads on to the slime fight's
		// SLIME_ENTRY.
		BossEntry(room, "PLANT_ENTRY", x - 9.5f, y - 3f, "ROOM_A23_SLIMEBOSSFIGHT", "SLIME_ENTRY");
		// The two barriers stand 0.6 inside the entry door (1391.1) and at the far right (1409.9).
		// Both are handed to the trigger below.
		BossBarrier barrier1 = Barrier(room, x - 8.9f), barrier2 = Barrier(room, x + 9.9f);

		// The pod's 1.5 by 2 box is solid, not a trigger, so it keeps the default layer instead of
		// the ignore-raycast one.
		BigPod_Script pod = Make.Add<BigPod_Script>("BigPod", room, x + 8f, y - 3f, 1.5f, 2f, false);
		// Shoot and Sad each play once and return to Idle.
		pod.mySprite = Make.SpriteChild("PodSprite", pod.gameObject, ("Sleep", 1f, true, ""), ("Idle", 1f, true, ""), ("Shoot", 0.3f, false, "Idle"), ("Sad", 0.5f, false, "Idle"));
		Make.Label(pod.mySprite.gameObject, "pod");
		pod.myHearts = Scenes.Hearts(pod.gameObject, 1.5f);
		pod.deathParticles = Death(pod.gameObject);
		pod.myLight = Light(room, x, y);
		pod.shootDirection = new Vector2(0, 1);
		pod.firstShotStory = "PlantBoss_FirstShot";
		pod.deadBossStory = "PlantBoss_Dead";
		// The pod's bullet is its child, 1.5 above the pod's base. PodBurst below is a trigger box
		// at the same point.
		Exploding_EnemyBullet podBullet = Bullet<Exploding_EnemyBullet>(pod.gameObject, x + 8f, y - 1.5f);
		WireBullet(podBullet);
		pod.TheBullet = podBullet.gameObject;
		Make.Add<Pod_Burst>("PodBurst", room, x + 8f, y - 1.5f, 1.5f, 0.5f);

		// The three plants stand in a column at x - 6, spaced 0.8 apart (y -1.8, -1, -0.2). Each
		// carries its own bullet type, built half a unit to its right.
		pod.GreenPlant = Podite(room, pod, "GreenPodite", x - 6f, y - 1.8f, Bullet<GreenPlant_EnemyBullet>(room, x - 5.5f, y - 1.8f));
		pod.RedPlant = Podite(room, pod, "RedPodite", x - 6f, y - 1f, Bullet<Exploding_EnemyBullet>(room, x - 5.5f, y - 1f));
		pod.WhitePlant = Podite(room, pod, "WhitePodite", x - 6f, y - 0.2f, Bullet<NonExploding_EnemyBullet>(room, x - 5.5f, y - 0.2f));

		// A 2 by 0.5 trigger box just below floor level at the room's centre, flagged dangerous.
		Make.Add<Water_Script>("BossLiquid", room, x, y - 4.2f, 2f, 0.5f).dangerous = true;
		// A low wall under a ledge, to take cover behind from the plants' shots; the fight starts past it.
		Make.Brick(room, x - 4.5f, y - 3.1f, 0.5f, 1.8f);
		Make.Brick(room, x - 3.5f, y + 0.75f, 3f, 0.5f);
		// The trigger stands at x - 3, 1.5 past the low wall. It gets the pod, both barriers and
		// the story key spoken when the fight starts.
		PlantBoss_Trigger trigger = Make.Add<PlantBoss_Trigger>("PlantBoss_Trigger", room, x - 3f, y - 3f, 1f, 2f);
		trigger.bigPod = pod;
		trigger.bossBarrier = barrier1;
		trigger.bossBarrier2 = barrier2;
		trigger.storyTrigger = "PlantBoss_Start";
		// The challenge entrance is at x - 6, on the near side of the low wall, and also receives
		// the pod.
		Challenge<ChallengeModeStart_Plant>(room, "ChallengeEntrance", x - 6f, trigger.gameObject).bigPod = pod;
	}

	/// <summary>
	/// Builds a slime template for the boss to spit, with no parent and at the origin rather than
	/// inside the room. Its walking speed is set to 1.
	/// </summary>
	static Slime_Patrol_Script SpitSlime(string name, int level, bool kills)
	{
		Slime_Patrol_Script slime = Slime(name, null, 0, 0, level, kills);
		slime.Speed = 1f;
		return slime;
	}

	// Slime boss: shot, it spits ten slimes onto the floor at the far end. Those walking right cross the room
	// to the boss, which eats one that reaches it; those walking left climb under the ledge and walk back
	// over the player (a white one drops on him), then come down by the boss. Each ten killed cost a heart;
	// dead, it runs between two marks until the player lands on it.
	static void SlimeBoss()
	{
		float x = 2300, y = 0;
		GameObject room = Room("ROOM_A23_SLIMEBOSSFIGHT", x, y, 24f, true);
		// The slime room's entry is at x - 11.5 (2288.5); its finished room leads to the spider
		// fight.
		BossEntry(room, "SLIME_ENTRY", x - 11.5f, y - 3f, "ROOM_A26_BOSSROOM_SPIDER", "SPIDER_ENTRY");
		// A single barrier, 0.6 right of the entry, the same offset the plant room uses.
		BossBarrier barrier = Barrier(room, x - 10.9f);

		SlimeBoss boss = Make.Obj("SlimeBoss", room, x + 4f, y - 3.5f).AddComponent<SlimeBoss>();
		boss.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		// The sphere radius is scaled by the object's 1.2 scale, so it reaches 4.2 units in the
		// world.
		boss.gameObject.AddComponent<SphereCollider>().radius = 3.5f;
		// The body is kinematic, so it has no gravity and moves only by script.
		Make.Body(boss.gameObject, true);
		// StartSuck plays once and then rests; Sad and Shoot play once with no follow-up
		// animation.
		boss.mySprite = Make.SpriteChild("SlimeBossSprite", boss.gameObject,
			("StartSuck", 1f, false, "Rest"), ("Rest", 1f, true, ""), ("Sad", 0.5f, false, ""), ("Shoot", 0.5f, false, ""));
		Make.Label(boss.mySprite.gameObject, "slime boss");
		// The 5 is the hearts' height above the boss, not their count; the boss keeps the default
		// three hearts.
		boss.myHearts = Scenes.Hearts(boss.gameObject, 5f);
		boss.myLight = Light(room, x, y);
		// The mouth point is 8 units above the boss's base.
		boss.mouthPos = Spot("Mouth", room, x + 4f, y + 4.5f);
		boss.slimeCollection = Spot("SlimeCollection", room, x, y);
		boss.slimeShootLocations = new[] { new Vector3(-14f, -8.15f, 0), new Vector3(-13f, -8.15f, 0) };
		// The order matters: index 0 is the harmless green level 1, index 1 the red level 2 and
		// index 2 the white level 4. The next line relies on white being third.
		boss.SlimeEnemy_Prefab = new[] { SpitSlime("SpatGreenSlime", 1, false).gameObject, SpitSlime("SpatRedSlime", 2, true).gameObject, SpitSlime("SpatWhiteSlime", 4, true).gameObject };
		// Only the white template gets the falling behaviour; reordering the array would give it
		// to another colour.
		boss.SlimeEnemy_Prefab[2].AddComponent<White_Slime_Fall>();
		// The run marks are thin 8-tall trigger boxes at x - 4 and x + 10 on the ignore-raycast
		// layer. Only their GameObjects are kept.
		boss.leftRunPos = Make.Add<BoxCollider>("LeftRunPos", room, x - 4f, y, 0.2f, 8f).gameObject;
		boss.rightRunPos = Make.Add<BoxCollider>("RightRunPos", room, x + 10f, y, 0.2f, 8f).gameObject;
		// Three separate particle objects, one per death effect field.
		boss.myDeathParticles1 = Death(boss.gameObject);
		boss.myDeathParticles2 = Death(boss.gameObject);
		boss.myDeathParticles3 = Death(boss.gameObject);
		// Under the ledge a mark that leaves them as they are: where they land, and where a white one's fall
		// ends; at the wall one that lifts them under the ledge, at its end one that sets them down.
		Make.Brick(room, x - 7.5f, y - 0.25f, 9f, 0.5f);
		// The floor mark is stretched to 9 wide to match the ledge span above it.
		Slime_Patrol_Info floor = Marker(room, x - 7.5f, y - 3.9f, 1f);
		floor.transform.localScale = new Vector3(9f, 0.3f, 1f);
		floor.ArrowDirection = DIRECTIONARROW.ISOMETRIC;
		// The lifting mark stands at x - 11.5, the room's left end where the entry door is, 3
		// tall.
		Marker(room, x - 11.5f, y - 2.5f, -1f, SNAPAXIS.BOTTOM_TO_TOP).transform.localScale = new Vector3(0.2f, 3f, 1f);
		// The setting-down mark is at x - 3, where the ledge ends.
		Marker(room, x - 3f, y - 1.95f, -1f, SNAPAXIS.BOTTOM_TO_BOTTOM).transform.localScale = new Vector3(0.2f, 2.9f, 1f);

		SlimeBossTrigger trigger = Make.Add<SlimeBossTrigger>("SlimeBossTrigger", room, x - 7f, y - 3f, 1f, 2f);
		trigger.slimeBoss = boss;
		trigger.bossBarrier = barrier;
		trigger.mySprite = Visual("TriggerOrb", trigger.gameObject, "orb");
		trigger.particleIdle = Make.Particles("OrbParticles", trigger.gameObject, 1f, true, true);
		// The orb's target is the boss's own position, x + 4, y - 3.5.
		trigger.moveTowardsObject = Spot("OrbTarget", room, x + 4f, y - 3.5f);
		Challenge<ChallengeModeStart_Slime>(room, "ChallengeStart", x - 9f, trigger.gameObject);
	}

	static WebTarget_Script Web(GameObject room, QueenSpider_Script spider, string name, float x, float y)
	{
		WebTarget_Script web = Make.Add<WebTarget_Script>(name, room, x, y, 0.8f, 2f);
		web.bossSpider = spider;
		web.myObject = Visual(name + "Art", web.gameObject, "web");
		web.myHearts = Scenes.Hearts(web.gameObject, 1.5f);
		return web;
	}

	// Spider boss: it shoots bursts at the player from its nest, then rests by a web; the web's hearts
	// shot away break it; three webs kill it.
	static void SpiderBoss()
	{
		// The spider room's entry is at x - 9.5 and its barrier 0.6 further right, as in the plant
		// room.
		float x = 2600, y = 0;
		GameObject room = Room("ROOM_A26_BOSSROOM_SPIDER", x, y, 20f, true);
		BossEntry(room, "SPIDER_ENTRY", x - 9.5f, y - 3f, "ROOM_A35_JELLYBOSS", "JELLY_ENTRY");
		BossBarrier barrier = Barrier(room, x - 8.9f);

		// The spider's 1 by 1 box is solid, at x + 7 and mid height.
		QueenSpider_Script spider = Make.Add<QueenSpider_Script>("QueenSpider", room, x + 7f, y, 1f, 1f, false);
		spider.myBody = Make.SpriteChild("SpiderBody", spider.gameObject, ("Idle", 1f, true, ""), ("Move", 1f, true, ""));
		spider.myHead = Make.SpriteChild("SpiderHead", spider.gameObject, ("Idle", 1f, true, ""), ("Sad", 1f, true, ""), ("Shoot", 0.3f, false, "Idle"));
		Make.Label(spider.myBody.gameObject, "queen spider");
		Exploding_EnemyBullet bullet = Bullet<Exploding_EnemyBullet>(spider.gameObject, x + 6.5f, y);
		WireBullet(bullet);
		spider.TheBullet = bullet.gameObject;
		spider.myLight = Light(room, x, y);
		spider.bufferTime = 1f;
		// Vector3 is a struct, so the chain gives each field its own copy of (7, 0, 0). The 7
		// matches the spider's x + 7 offset from the room.
		spider.StartingPos = spider.Web1Attack = spider.Web2Attack = spider.Web3Attack = new Vector3(7f, 0, 0);
		// All three resting points are one unit below the attack points.
		spider.Web1Idle = spider.Web2Idle = spider.Web3Idle = new Vector3(7f, -1f, 0);
		spider.DeathLocation = new Vector3(7f, -3f, 0);
		// All three webs are built at the same spot, x + 3, y - 3, each a 0.8 by 2 trigger with
		// three hearts 1.5 above.
		spider.Web1 = Web(room, spider, "Web1", x + 3f, y - 3f);
		spider.Web2 = Web(room, spider, "Web2", x + 3f, y - 3f);
		spider.Web3 = Web(room, spider, "Web3", x + 3f, y - 3f);

		// The trigger is at x - 6 and the challenge start at x - 8, between the trigger and the
		// barrier.
		WebTrigger_Script trigger = Make.Add<WebTrigger_Script>("WebTrigger", room, x - 6f, y - 3f, 1f, 2f);
		trigger.queenSpider = spider;
		trigger.bossBarrier = barrier;
		Challenge<ChallengeModeStart_Spider>(room, "ChallengeStart", x - 8f, trigger.gameObject);
	}

	/// <summary>
	/// The jelly flash has no light list. It grows at speed 50, twice Light's speed, up to the same
	/// size of 50.
	/// </summary>
	static JellyBoss_LightExplosion JellyLight(GameObject parent, float x, float y)
	{
		JellyBoss_LightExplosion light = Make.Obj("JellyLight", parent, x, y).AddComponent<JellyBoss_LightExplosion>();
		Make.Label(light.gameObject, "flash");
		light.speed = 50f;
		light.maxSize = 50f;
		return light;
	}

	/// <summary>
	/// Builds a matched pair at one point: a trigger spot under the given collection, and a
	/// JellyBoss under the bosses' object, linked both ways through the collection and the trigger.
	/// </summary>
	static JellyBossExplosionTrigger BossJelly(GameObject collection, JellyBossCollection bosses, string name, float x, float y)
	{
		JellyBossExplosionTrigger trigger = Make.Add<JellyBossExplosionTrigger>(name + "Spot", collection, x, y, 0.4f, 0.4f);
		// The flash is a child of its own spot, so it shares that spot's active state.
		trigger.myLight = JellyLight(trigger.gameObject, x, y);
		JellyBoss boss = Make.Obj(name, bosses.gameObject, x, y).AddComponent<JellyBoss>();
		boss.gameObject.AddComponent<SphereCollider>().radius = 0.4f;
		// The aura loops, plays on awake and emits at a rate of 1000.
		boss.myParticleSystem = Make.Particles("JellyAura", boss.gameObject, 1f, true, true);
		boss.myParticleSystem.emissionRate = 1000f;
		// The falling particles do not play on awake, and their object is also deactivated.
		boss.fallingParticles = Make.Inactive(Make.Particles("JellyFalling", boss.gameObject, 1f, true, false).gameObject).GetComponent<ParticleSystem>();
		// The bullet is a solid 0.3 box with a kinematic body, switched off until the boss uses
		// it.
		Boss_Bullets bullet = Make.Add<Boss_Bullets>("Bullet", boss.gameObject, x, y, 0.3f, 0.3f, false);
		Make.Label(bullet.gameObject, "bullet");
		Make.Body(bullet.gameObject, true);
		bullet.gameObject.SetActive(false);
		boss.theBullet = bullet.gameObject;
		boss.jellyBossCollection = bosses;
		boss.myHearts = Scenes.Hearts(boss.gameObject, 0.7f);
		boss.mySprite = Make.SpriteChild("JellyBossSprite", boss.gameObject, ("Idle", 1f, true, ""), ("Dead", 1f, true, ""));
		Make.Label(boss.mySprite.gameObject, name);
		// The shield is a 1.1 trigger box with JellyRepel, larger than the boss's 0.4 sphere so
		// that it surrounds it.
		boss.myShootBarrier = Make.Add<JellyRepel>("ShootBarrier", boss.gameObject, x, y, 1.1f, 1.1f).gameObject;
		Make.Label(boss.myShootBarrier, name + " shielded");
		// The boss is deactivated only after all of its children are built, which also deactivates
		// their hierarchy.
		boss.gameObject.SetActive(false);
		// The bosses' list must already exist; JellyBoss creates it before calling this.
		bosses.jellyBosses.Add(boss);
		trigger.myJellyBoss = boss;
		return trigger;
	}

	// Jelly boss: four jellies drawn into the trigger explode into four bosses below, two shooting at a
	// time; a boss is hit while its barrier is down.
	static void JellyBoss()
	{
		float x = 3500, y = 0;
		GameObject room = Room("ROOM_A35_JELLYBOSS", x, y, 20f, true);
		// The jelly entry is at y + 1.25, unlike the other entries at y - 3. The returned finished
		// room gets a second door below.
		GameObject finished = BossEntry(room, "JELLY_ENTRY", x - 9.5f, y + 1.25f, "ROOM_A36", "FINAL_ENTRY");
		// This door is 6.5 left of the finished room's centre (3593.5), facing left, leading to
		// the rune room. The rune room's door names "DOOR_TO_RUNEROOM" to come back here.
		Door<Room_To_Room>("DOOR_TO_RUNEROOM", finished, x + 93.5f, y - 3f, "ROOM_A42", "RUNE_ENTRY", Room_To_Room.DIRECTION.LEFT);
		// A ceiling at y + 5 and a floor at y 0, each 20 wide.
		Make.Brick(room, x, y + 5f, 20f, 0.5f);
		// The floor is kept to hand to the trigger as its invisible floor.
		GameObject floor = Make.Brick(room, x, y, 20f, 0.5f);

		JellyBossCollection bosses = Make.Obj("JellyBossCollection", room, x, y).AddComponent<JellyBossCollection>();
		// The list has to exist before the BossJelly calls further down add to it.
		bosses.jellyBosses = new List<JellyBoss>();
		bosses.myLight = Light(room, x, y);
		bosses.movingPlatform = Make.Add<MovingPlatform>("JellyPlatform", room, x - 9f, y - 1f, 1f, 0.3f, false);
		bosses.movingPlatform.parentRoom = room;
		// The two stops (-9, -1) and (-9, -2) match the platform's offset from the room, one unit
		// apart vertically.
		bosses.movingPlatform.locations = new[] { new Vector3(-9f, -1f, 0), new Vector3(-9f, -2f, 0) };
		bosses.movingPlatform.isActive = false;

		// The orb is built by hand for a sphere trigger instead of Make.Add's box. It gets the
		// ignore-raycast layer that Make.Add gives its triggers.
		GameObject orb = Make.Obj("JellyBossTrigger", room, x - 4f, y + 1f);
		orb.layer = Make.IgnoreRaycastLayer;
		SphereCollider sphere = orb.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.6f;
		JellyBossTrigger trigger = orb.AddComponent<JellyBossTrigger>();
		trigger.mySprite = Visual("JellyOrb", trigger.gameObject, "orb");
		trigger.particleIdle = Make.Particles("OrbParticles", trigger.gameObject, 1f, true, true);
		// The last argument pairs each colour with the same number as the slimes: green 1, red 2,
		// blue 3, white 4.
		trigger.redJelly = Jelly("RedJelly", room, x + 2f, y + 2f, 2);
		trigger.blueJelly = Jelly("BlueJelly", room, x + 4f, y + 3f, 3);
		trigger.greenJelly = Jelly("GreenJelly", room, x + 6f, y + 2f, 1);
		trigger.whiteJelly = Jelly("WhiteJelly", room, x + 8f, y + 3f, 4);
		// The caged jelly is not linked to the trigger.
		Cage(room, x + 8.5f, y + 1.5f);
		Jelly("CagedJelly", room, x + 8.5f, y + 1.5f, 1);
		// The spots' parent is switched off before BossJelly builds under it, so all four spots
		// start inactive with it.
		trigger.jellyBossTriggerCollection = Make.Inactive(Spot("JellyBossSpots", room, x, y));
		// The four bosses are stacked at x + 7, spaced 1.2 apart from y - 2.6 up to y + 1.
		trigger.redBossJelly = BossJelly(trigger.jellyBossTriggerCollection, bosses, "RedBoss", x + 7f, y - 2.6f);
		trigger.blueBossJelly = BossJelly(trigger.jellyBossTriggerCollection, bosses, "BlueBoss", x + 7f, y - 1.4f);
		trigger.greenBossJelly = BossJelly(trigger.jellyBossTriggerCollection, bosses, "GreenBoss", x + 7f, y - 0.2f);
		trigger.whiteBossJelly = BossJelly(trigger.jellyBossTriggerCollection, bosses, "WhiteBoss", x + 7f, y + 1f);
		// The trigger's own flash sits on the orb's position.
		trigger.lightExplosion = JellyLight(room, x - 4f, y + 1f);
		trigger.jellyBosscollection = bosses.gameObject;
		trigger.invisibleFloor = floor;
		// Challenge places the start at height -3.5; it is then moved up to y + 0.7 to match the
		// raised entry.
		Challenge<ChallengeModeStart_Jelly>(room, "ChallengeStart", x - 8f, trigger.gameObject).transform.position = new Vector3(x - 8f, y + 0.7f, 0);
	}

	// The rune room: the collected runes gather round the player; all twenty unlock challenge mode.
	static void RuneRoom()
	{
		float x = 4200, y = 0;
		GameObject room = Room("ROOM_A42", x, y);
		// This door returns to the jelly room's finished room, at the door built there for the
		// rune room.
		Door<Room_To_Room>("RUNE_ENTRY", room, x - 6.5f, y - 3f, "ROOM_A35_JELLYBOSS_FINISHED", "DOOR_TO_RUNEROOM", Room_To_Room.DIRECTION.LEFT);
		RuneRoomTrigger trigger = Make.Add<RuneRoomTrigger>("RuneRoomTrigger", room, x, y - 3f, 1f, 2f);
		trigger.movePos = Spot("RuneMovePos", room, x, y);
		trigger.particleSystemCollection = Spot("RuneParticles", room, x, y - 2f);
		Make.Particles("RuneGlow", trigger.particleSystemCollection, 1f, true, true);
		trigger.runecollection = Spot("RuneCollection", room, x, y);
		// The 20 runes fill two rows of ten: i % 10 gives the column and i / 10 the row. For
		// example, i = 13 lands at (x - 2, y + 2.5).
		for (int i = 0; i < 20; i++)
			Rune(trigger.runecollection, "RoomRune" + (i + 1), x - 5f + (i % 10), y + 1f + 1.5f * (i / 10), false).collider.enabled = false;
		// The black screen is moved to the room's centre at z -1.
		trigger.blackScreen = Visual("BlackScreen", room, null, 0);
		trigger.blackScreen.transform.position = new Vector3(x, y, -1);
	}

	// The final room: a fireball on the trigger, after the jelly boss, plays the ending.
	static void FinalRoom()
	{
		// The room sits at x 3700, between the jelly finished room (3600) and the rune room
		// (4200). The end texts use the interface camera's x.
		float x = 3700, y = 0, ui = Scenes.InterfaceX;
		GameObject room = Room("ROOM_A36", x, y);
		// Arrival here is a plain spot, the target of the jelly finished room's exit door.
		Spot("FINAL_ENTRY", room, x - 6f, y - 3.5f);
		FinalRoomTrigger final = Make.Add<FinalRoomTrigger>("FinalRoomTrigger", room, x + 5f, y - 3f, 1f, 2f);
		final.theRoom = Visual("FinalRoomArt", room, null);
		// Two blank 64 by 64 textures fill the normal and broken room texture slots.
		final.roomTextureNormal = new Texture2D(64, 64);
		final.roomTextureBroken = new Texture2D(64, 64);
		final.finalStoryStart = "Final_Start";
		final.finalStoryStart_100Percent = "Final_Start100";
		final.finalStoryPart2 = "Final_Part2";
		final.finalStoryPart3 = "Final_Part3";
		final.theFlash = Visual("WhiteFlash", room, null, 0);
		final.blackFlash = Visual("BlackFlash", room, null, 0);
		Ghost2 ghost = Make.Obj("Ghost2", room, x + 3f, y).AddComponent<Ghost2>();
		Make.Sprite(ghost.gameObject, ("Idle", 1f, true, ""), ("Move", 1f, true, ""));
		final.theGhost = ghost;
		// The ghost's three stops rise by 2 right and 1 up each step from (x + 2, y + 1).
		final.moveGhost1 = Spot("MoveGhost1", room, x + 2f, y + 1f);
		final.moveGhost2 = Spot("MoveGhost2", room, x + 4f, y + 2f);
		final.moveGhost3 = Spot("MoveGhost3", room, x + 6f, y + 3f);
		final.moveGhost_ToPlayer = Spot("MoveGhostToPlayer", room, x + 1f, y - 3f);
		final.playerMoveupPos = Spot("PlayerMoveUp", room, x, y - 1f);
		// The ghost's bullet sprite starts on the same point as bulletPos.
		final.ghostBullet = Make.Sprite(Spot("GhostBullet", room, x + 2f, y + 1f), ("Fly", 1f, true, ""));
		final.bulletPos = Spot("BulletPos", room, x + 2f, y + 1f);
		final.playerGlow = Spot("PlayerGlow", room, x, y);
		// The four texts are children of the room, at the interface x, one unit apart from 3 down
		// to 0.
		final.TheEndText = Make.Text("TheEndText", room, ui, 3f);
		final.TimeText = Make.Text("TimeText", room, ui, 2f);
		final.DeathsText = Make.Text("DeathsText", room, ui, 1f);
		final.PercentText = Make.Text("PercentText", room, ui, 0f);
		// The menu button is a solid 3 by 0.8 box, 2 below the texts.
		FinishedGame_MenuButton button = Make.Add<FinishedGame_MenuButton>("MenuButton", room, ui, -2f, 3f, 0.8f, false);
		// The button is pushed 4 units toward the camera side of the texts.
		button.transform.position += new Vector3(0, 0, -4f);
		Make.Label(button.gameObject, "Menu");
		button.finalRoom = final;
		final.menuButton = button.gameObject;
		// The particles neither loop nor play on awake.
		final.myParticles = Make.Particles("FinalParticles", final.gameObject, 1f, false, false);
	}
}
