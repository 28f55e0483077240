// The start (example/): placeholder rooms registered under their Resources names. Blank art: only the
// objects their scripts reference, floors and walls (tag Brick, layer Physics_Stop), a bounds trigger
// and the doors joining them. Door names are upper case, as the save file keeps them.
using UnityEngine;

public static partial class Rooms
{
	/// <summary>
	/// Builds every room inside the Host.Assets() scope. Rooms reach each other only by name
	/// strings (doors name a target room and door), so the call order sets only the build order.
	/// </summary>
	public static void Register()
	{
		using (Host.Assets())
		{
			Intro();
			A1();
			A2();
			A3();
			A4();
			PlantBoss();
			SlimeBoss();
			SpiderBoss();
			JellyBoss();
			RuneRoom();
			FinalRoom();
		}
	}

	// A room: its floor's top at y - 4, walls at both ends, a bounds trigger around it.
	static GameObject Room(string name, float x, float y, float width = 14f, bool boss = false)
	{
		// The root sits at (x, y) and every part built below is parented to it, so this one object
		// is what gets registered. The rooms shown here sit 100 apart on x, further than the
		// widest one's bounds.
		GameObject room = Make.Obj(name, null, x, y);
		Room_Info info = room.AddComponent<Room_Info>();
		info.bossRoom = boss;
		// Half of the width plus both walls, divided by 1.3333, never below 5: width 14 gives 16 /
		// 2 / 1.3333 ≈ 6.0, width 30 about 12.0, width 44 about 17.25.
		info.cameraSize = Mathf.Max(5f, (width + 2f) / 2f / 1.3333f);
		// The floor is 1 high and centred at y - 4.5, so it spans y - 5 to y - 4. Everything meant
		// to stand on it is placed from y - 4 up.
		Make.Brick(room, x, y - 4.5f, width, 1f);
		// Walls are 1 wide and centred half a unit outside the width, so their inner faces are at
		// x ± width / 2. Being 10 high, they span y - 5 to y + 5.
		Make.Brick(room, x - width / 2f - 0.5f, y, 1f, 10f);
		Make.Brick(room, x + width / 2f + 0.5f, y, 1f, 10f);
		// The box is width + 2 by 11. It reaches the walls' outer faces at x ± (width / 2 + 1) and
		// runs half a unit past their top and bottom, from y - 5.5 to y + 5.5.
		Make.Add<OutsideBounds>("Bounds", room, x, y, width + 2f, 11f);
		// The room's name is the key for the resource and also the string that doors, the
		// cinematic and save slots use to reach this room.
		Host.RegisterResource(name, room);
		return room;
	}

	// A door: walking into it loads its room at the named door there.
	static T Door<T>(string name, GameObject room, float x, float y, string toRoom, string toDoor, Room_To_Room.DIRECTION spawn) where T : Room_To_Room, new()
	{
		T door = Make.Add<T>(name, room, x, y, 0.5f, 2f);
		door.TeleportLocation_Room = toRoom;
		door.TeleportLocation_Door = toDoor;
		door.spawnDirection = spawn;
		return door;
	}

	/// <summary>
	/// A bare named object that can serve as a door by name, as START_SHRINK in ROOM_A4 does for
	/// ControlsTests at (503.5, -3.5).
	/// </summary>
	static GameObject Spot(string name, GameObject room, float x, float y)
	{
		return Make.Obj(name, room, x, y);
	}

	static GameObject Visual(string name, GameObject parent, string label, float alpha = 1f)
	{
		// The art takes the parent's whole position, z included, so it sits exactly on its parent.
		Vector3 at = parent.transform.position;
		GameObject art = Make.Obj(name, parent, at.x, at.y, at.z);
		Make.Art(art, alpha);
		if (label != null) Make.Label(art, label);
		return art;
	}

	static StoryTrigger Story(GameObject room, string name, float x, float y, string text,
		StoryTrigger.TriggerObject by = StoryTrigger.TriggerObject.Player, StoryTrigger.TriggerNeeded need = StoryTrigger.TriggerNeeded.None)
	{
		// A 1 by 2 trigger. The by argument says what sets it off (the player unless given) and
		// need gives a condition, None by default.
		StoryTrigger story = Make.Add<StoryTrigger>(name, room, x, y, 1f, 2f);
		story.TextToShow = text;
		story.myTriggerObject = by;
		story.myTrigger = need;
		return story;
	}

	static Pickup_Script Pickup(GameObject room, float x, float y, PICKUP type)
	{
		// Names come from the enum value: PICKUP.INFO gives the object Pickup_INFO, the text "You
		// found the INFO spellbook!" and the story key Pickup_INFO.
		Pickup_Script pickup = Make.Add<Pickup_Script>("Pickup_" + type, room, x, y, 0.6f, 0.6f);
		pickup.mySprite = Visual("PickupSprite", pickup.gameObject, type + " spellbook");
		pickup.particleIdle = Make.Particles("PickupIdle", pickup.gameObject, 1f, true, true);
		pickup.particleCollect = Make.Particles("PickupCollect", pickup.gameObject, 0.5f, false, true);
		// A single blank 32 by 32 texture is its only texture.
		pickup.MyTextures = new Texture[] { new Texture2D(32, 32) };
		pickup.pickupType = type;
		pickup.pickupText = "You found the " + type + " spellbook!";
		pickup.storyText = "Pickup_" + type;
		return pickup;
	}

	static RuneCollect Rune(GameObject parent, string name, float x, float y, bool canBePickedUp)
	{
		RuneCollect rune = Make.Add<RuneCollect>(name, parent, x, y, 0.6f, 0.6f);
		rune.mySprite = Visual("RuneSprite", rune.gameObject, "rune");
		rune.particleIdle = Make.Particles("RuneIdle", rune.gameObject, 1f, true, true);
		rune.particleCollect = Make.Particles("RuneCollect", rune.gameObject, 0.5f, false, false);
		rune.myPossibleRunes = new[] { new RuneCollect.RuneType { MyTexture = new Texture2D(32, 32), myParticleColor = Color.cyan } };
		rune.pickupText = "You found a rune!";
		rune.pickupText_20Runes = "You found all twenty runes!";
		rune.canBePickedUp = canBePickedUp;
		return rune;
	}

	static ParticleSystem Death(GameObject parent)
	{
		// Each enemy or bullet gets its own child named DeathParticles; WireBullet finds it again
		// by that name.
		return Make.Particles("DeathParticles", parent, 0.3f, false, false);
	}

	static void Intro()
	{
		float x = 100, y = 0;
		GameObject room = Room("ROOM_A1_INTRO", x, y);
		Spot("ROOM1_START", room, x - 3f, y - 3.5f);

		Ghost ghost = Make.Add<Ghost>("Ghost", room, x + 3f, y + 1f, 0.5f, 0.5f);
		Make.Body(ghost.gameObject, true);
		ghost.mySprite = Make.SpriteChild("GhostSprite", ghost.gameObject, ("Idle", 1f, true, ""), ("Move", 1f, true, ""), ("Dive", 1f, true, ""));
		ghost.myParticles = Make.Particles("GhostParticles", ghost.gameObject, 1f, true, true);
		// Two plain spots: the room's centre one unit up, and a point near the left wall's face at
		// x - 7, just above the floor.
		ghost.centralRoomPosition = Spot("GhostCenter", room, x, y + 1f);
		ghost.doorPosition = Spot("GhostDoor", room, x - 6f, y - 3f);
		Make.Add<BoxCollider>("Ghost_Trigger", room, x - 2.5f, y - 1.44f, 1f, 1f);

		// When it ends, the cinematic sends the player to ROOM_A1 at INTRO_DOOR, the spot A1
		// places by its left wall.
		InitialCinematic cinematic = Make.Obj("InitialCinematic", room, x, y).AddComponent<InitialCinematic>();
		cinematic.Room2 = "ROOM_A1";
		cinematic.Room2Door = "INTRO_DOOR";
		cinematic.ghost = ghost;

		SkipCinematic skip = Make.Add<SkipCinematic>("Skip", room, x + 5f, y + 4f, 1.5f, 0.8f, false);
		// Moves the button one unit toward negative z, off the z 0 of the room's other objects.
		skip.transform.position += new Vector3(0, 0, -1);
		Make.Label(skip.gameObject, "Skip");
		skip.cinematic = cinematic;
	}

	// The first room: story triggers (a shock, or with a wand a word on it), the INFO and XRAY spellbooks, a hidden area and a rune.
	static void A1()
	{
		// Default width 14: the inner wall faces are at x ± 7 and the camera size is about 6.
		float x = 200, y = 0;
		GameObject room = Room("ROOM_A1", x, y);
		Spot("INTRO_DOOR", room, x - 6f, y - 3.5f);
		Story(room, "Story_Welcome", x - 4.5f, y - 3f, "Room1_Welcome");
		// Shock and Wand share one spot. Their needs, Fireball1_NotHave and Fireball1_Have, are
		// opposites, so only one of the two applies to a given player.
		Story(room, "Story_Shock", x - 3f, y - 3f, "Room1_Shock", StoryTrigger.TriggerObject.Player, StoryTrigger.TriggerNeeded.Fireball1_NotHave);
		Story(room, "Story_Wand", x - 3f, y - 3f, "Room1_Wand", StoryTrigger.TriggerObject.Player, StoryTrigger.TriggerNeeded.Fireball1_Have);
		// Set off by a fireball, not the player, at x - 6.8, just inside the left wall's face at x
		// - 7.
		Story(room, "Story_Fireball", x - 6.8f, y - 3f, "Room1_Fireball", StoryTrigger.TriggerObject.Fireball);
		Spot("START_PICKUPS", room, x - 2f, y - 3.5f);
		Pickup(room, x - 1f, y - 3.3f, PICKUP.INFO);
		Pickup(room, x + 1f, y - 3.3f, PICKUP.XRAY);

		GameObject hidden = Spot("HIDDEN_TRIGGER", room, x + 3f, y - 3f);
		// The trigger is a child of the HIDDEN_TRIGGER spot at the same point, and the cover art
		// is in turn the trigger's child.
		HiddenArea_Trigger area = Make.Add<HiddenArea_Trigger>("HiddenArea_Trigger_On", hidden, x + 3f, y - 3f, 1f, 2f);
		area.cover = Visual("HiddenCover", area.gameObject, "a wall hides something");

		Spot("START_RUNE", room, x + 3.8f, y - 3.5f);
		// The rune is built under the RUNE_A1 spot at the spot's own position; true lets it be
		// picked up.
		Rune(Spot("RUNE_A1", room, x + 4.5f, y - 3.3f), "Rune", x + 4.5f, y - 3.3f, true);
		Door<Room_To_Room>("DOOR_TO_A2", room, x + 6.5f, y - 3f, "ROOM_A2", "DOOR_TO_A1", Room_To_Room.DIRECTION.RIGHT);
	}

	static Slime_Patrol_Script Slime(string name, GameObject parent, float x, float y, int level, bool kills)
	{
		Slime_Patrol_Script slime = Make.Add<Slime_Patrol_Script>(name, parent, x, y, 1f, 1f, false);
		// Half scale. The markers' intendedScale uses the same 0.5, so a marker changes only the
		// sign of x.
		slime.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		slime.tag = "Enemy";
		Make.Body(slime.gameObject, true);
		slime.mySprite = Make.SpriteChild("SlimeSprite", slime.gameObject, ("Idle", 1f, true, ""));
		Make.Label(slime.mySprite.gameObject, name);
		slime.deathParticles = Death(slime.gameObject);
		slime.requiredFireballLevel = level;
		slime.Speed = 1f;
		// A killing slime gets Slime_KillOnContact, which shares its death particles and sprite;
		// any other slime gets GreenSlime_Collision instead.
		if (kills)
		{
			Slime_KillOnContact kill = slime.gameObject.AddComponent<Slime_KillOnContact>();
			kill.deathParticles = slime.deathParticles;
			kill.mySprite = slime.mySprite.gameObject;
		}
		else slime.gameObject.AddComponent<GreenSlime_Collision>();
		return slime;
	}

	// A patrol marker: turns a slime to the given facing (its x scale's sign) on the floor.
	static Slime_Patrol_Info Marker(GameObject room, float x, float y, float facing, SNAPAXIS snap = SNAPAXIS.BOTTOM_TO_TOP)
	{
		// Facing -1 gives intendedScale (-0.5, 0.5, 1) and facing 1 gives (0.5, 0.5, 1). The
		// marker is a narrow 0.2-wide box, and callers may rescale it afterwards.
		Slime_Patrol_Info marker = Make.Add<Slime_Patrol_Info>("Patrol_Info", room, x, y, 1f, 1f);
		marker.tag = "Patrol_Info";
		marker.transform.localScale = new Vector3(0.2f, 1f, 1f);
		marker.snapAxis = snap;
		marker.intendedScale = new Vector3(facing * 0.5f, 0.5f, 1f);
		return marker;
	}

	static T Bullet<T>(GameObject owner, float x, float y) where T : MonoBehaviour, new()
	{
		T bullet = Make.Add<T>("Bullet", owner, x, y, 0.3f, 0.3f, false);
		Make.Body(bullet.gameObject, true);
		Make.Sprite(bullet.gameObject, ("Fly", 0.5f, true, ""));
		Make.Label(bullet.gameObject, "bullet");
		Make.Inactive(Death(bullet.gameObject).gameObject);
		// The bullet is left inactive, along with its death particles; the plant it is handed to
		// keeps it as TheBullet.
		bullet.gameObject.SetActive(false);
		return bullet;
	}

	static Shoot_Enemy_Script Plant(string name, GameObject room, float x, float y, int level, Vector2 direction, GameObject bullet)
	{
		Shoot_Enemy_Script plant = Make.Add<Shoot_Enemy_Script>(name, room, x, y, 0.8f, 0.8f, false);
		plant.mySprite = Make.SpriteChild("PlantSprite", plant.gameObject, ("Idle", 1f, true, ""), ("Shoot", 0.3f, false, "Idle"));
		Make.Label(plant.mySprite.gameObject, name);
		plant.deathParticles = Death(plant.gameObject);
		plant.levelBulletRequired = level;
		plant.shootDirection = direction;
		plant.animSpeed = 1.5f;
		// The bullet was built under the room; this makes it a child of its own plant.
		bullet.transform.parent = plant.transform;
		plant.TheBullet = bullet;
		return plant;
	}

	static void WireBullet(MonoBehaviour bullet)
	{
		// Gets the child Death made; a bullet of none of the three types below is left as it was.
		ParticleSystem death = bullet.transform.FindChild("DeathParticles").GetComponent<ParticleSystem>();
		if (bullet is GreenPlant_EnemyBullet green) green.deathParticles = death;
		if (bullet is Exploding_EnemyBullet exploding) exploding.deathParticles = death;
		if (bullet is NonExploding_EnemyBullet plain) plain.deathParticles = death;
	}

	// Enemies: green and red slimes patrolling between markers, white and blue slimes on a ceiling
	// shelf, and three plants shooting down: green, exploding and non-exploding bullets.
	static void A2()
	{
		float x = 300, y = 0;
		// Width 44: the inner faces are at x ± 22, so the doors at x ± 21.5 stand half a unit in.
		// The camera size is about 17.25.
		GameObject room = Room("ROOM_A2", x, y, 44f);
		Door<Room_To_Room>("DOOR_TO_A1", room, x - 21.5f, y - 3f, "ROOM_A1", "DOOR_TO_A2", Room_To_Room.DIRECTION.LEFT);
		Door<Room_To_Room>("DOOR_TO_A3", room, x + 21.5f, y - 3f, "ROOM_A3", "DOOR_TO_A2", Room_To_Room.DIRECTION.RIGHT);

		// Low bricks, 0.5 by 2 and spanning y - 4 to y - 2, split the room into sections, and each
		// section opens with a START_ spot.
		Spot("START_SLIMES", room, x - 11f, y - 3.5f);
		// The green slime at x - 6 patrols between opposite-facing markers at x - 8 and x - 4. It
		// is level 1 and does not kill. The red one is level 2, kills, and patrols between x - 1
		// and x + 3.
		Marker(room, x - 8f, y - 4.5f, -1f);
		Marker(room, x - 4f, y - 4.5f, 1f);
		Slime("GreenSlime", room, x - 6f, y - 3.75f, 1, false);
		Make.Brick(room, x - 2.5f, y - 3f, 0.5f, 2f);
		Spot("START_RED", room, x - 1.5f, y - 3.5f);
		Marker(room, x - 1f, y - 4.5f, -1f);
		Marker(room, x + 3f, y - 4.5f, 1f);
		Slime("RedSlime", room, x + 1f, y - 3.75f, 2, true);
		Make.Brick(room, x + 4.5f, y - 3f, 0.5f, 2f);

		Spot("START_FALLING", room, x + 5.5f, y - 3.5f);
		// A shelf 6 wide and 0.5 high at y + 2, running from x + 6 to x + 12. A marker sits at
		// each end, snapped bottom to bottom and only half as tall.
		Make.Brick(room, x + 9f, y + 2f, 6f, 0.5f);
		Marker(room, x + 6f, y + 2f, -1f, SNAPAXIS.BOTTOM_TO_BOTTOM).transform.localScale = new Vector3(0.2f, 0.5f, 1f);
		Marker(room, x + 12f, y + 2f, 1f, SNAPAXIS.BOTTOM_TO_BOTTOM).transform.localScale = new Vector3(0.2f, 0.5f, 1f);
		// White (level 4) and blue (level 3) slimes hang at y + 1.5, under the shelf's bottom at y
		// + 1.75, each with its own fall script.
		Slime("WhiteSlime", room, x + 8f, y + 1.5f, 4, true).gameObject.AddComponent<White_Slime_Fall>();
		Slime("BlueSlime", room, x + 11f, y + 1.5f, 3, true).gameObject.AddComponent<Blue_Slime_Fall>();
		// One floor marker, stretched six times wide, covers x + 6 to x + 12 under the shelf.
		Marker(room, x + 9f, y - 4.5f, 1f).transform.localScale = new Vector3(6f, 1f, 1f);
		Make.Brick(room, x + 13f, y - 3f, 0.5f, 2f);

		Spot("START_PLANTS", room, x + 14f, y - 3.5f);
		// Each bullet is built where it flies from, wired to its death particles, then handed to
		// its plant.
		GreenPlant_EnemyBullet green = Bullet<GreenPlant_EnemyBullet>(room, x + 16f, y - 3f);
		WireBullet(green);
		// Green plant: level 1, shoots up, knock-back (-1, 1).
		Plant("GreenPlant", room, x + 16f, y - 3.6f, 1, new Vector2(0, 1), green.gameObject).knockBack = new Vector2(-1, 1);
		Exploding_EnemyBullet exploding = Bullet<Exploding_EnemyBullet>(room, x + 18f, y - 3f);
		WireBullet(exploding);
		// Red plant: level 2, shoots up, initial delay 0.5. ControlsTests needs WAND2 to count a
		// red kill from START_PLANTS.
		Plant("RedPlant", room, x + 18f, y - 3.6f, 2, new Vector2(0, 1), exploding.gameObject).initialDelay = 0.5f;
		NonExploding_EnemyBullet plain = Bullet<NonExploding_EnemyBullet>(room, x + 20f, y + 3.5f);
		WireBullet(plain);
		// The white plant hangs at y + 4 and shoots down, its bullet half a unit below it; level
		// 4, initial delay 1.
		Plant("WhitePlant", room, x + 20f, y + 4f, 4, new Vector2(0, -1), plain.gameObject).initialDelay = 1f;
	}

	static JellyBounce Jelly(string name, GameObject room, float x, float y, int level)
	{
		JellyBounce jelly = Make.Add<JellyBounce>(name, room, x, y, 0.8f, 0.8f, false);
		Make.Body(jelly.gameObject, true);
		jelly.mySprite = Make.SpriteChild("JellySprite", jelly.gameObject, ("Idle", 1f, true, ""));
		Make.Label(jelly.mySprite.gameObject, name);
		jelly.deathParticles = Death(jelly.gameObject);
		jelly.requiredFireballLevel = level;
		return jelly;
	}

	// A cage the jellies bounce in and fireballs pass through (not Brick).
	static void Cage(GameObject room, float x, float y)
	{
		// Two sides 2.5 high and a lid 2.5 wide, with no bottom. Centred at y - 2.75 the sides
		// span y - 4 to y - 1.5, so the floor closes the cage.
		Make.Box(Make.Obj("Cage", room, x - 1.25f, y), 0.1f, 2.5f);
		Make.Box(Make.Obj("Cage", room, x + 1.25f, y), 0.1f, 2.5f);
		Make.Box(Make.Obj("Cage", room, x, y + 1.25f), 2.5f, 0.1f);
	}

	// Jellies in cages (a green one knocks back, a red one kills), a falling enemy, spikes.
	static void A3()
	{
		float x = 400, y = 0;
		GameObject room = Room("ROOM_A3", x, y, 30f);
		Door<Room_To_Room>("DOOR_TO_A2", room, x - 14.5f, y - 3f, "ROOM_A2", "DOOR_TO_A3", Room_To_Room.DIRECTION.LEFT);
		Door<Room_To_Room>("DOOR_TO_A4", room, x + 14.5f, y - 3f, "ROOM_A4", "DOOR_TO_A3", Room_To_Room.DIRECTION.RIGHT);

		Spot("START_JELLIES", room, x - 12f, y - 3.5f);
		Cage(room, x - 9f, y - 2.75f);
		// The green jelly (level 1) gets GreenJelly_Collision. The red one (level 2) gets
		// Jelly_KillOnContact with its own particles and sprite, as a killing slime does.
		Jelly("GreenJelly", room, x - 9f, y - 2.75f, 1).gameObject.AddComponent<GreenJelly_Collision>();
		Cage(room, x - 6f, y - 2.75f);
		JellyBounce red = Jelly("RedJelly", room, x - 6f, y - 2.75f, 2);
		Jelly_KillOnContact kill = red.gameObject.AddComponent<Jelly_KillOnContact>();
		kill.deathParticles = red.deathParticles;
		kill.mySprite = red.mySprite.gameObject;
		Make.Brick(room, x - 3f, y - 3f, 0.5f, 2f);

		Spot("START_FALLING", room, x - 1.5f, y - 3.5f);
		// A column 0.6 wide and 7 high at y + 3 whose collider centre is moved 3.5 down, so at
		// unit scale it covers y - 4 to y + 3.
		Fall_Enemy fall = Make.Add<Fall_Enemy>("FallEnemy", room, x + 2f, y + 3f, 0.6f, 7f);
		fall.GetComponent<BoxCollider>().center = new Vector3(0, -3.5f, 0);
		fall.fallSpeed = 4f;
		fall.upSpeed = 2f;
		fall.mySprite = Make.SpriteChild("Spider", fall.gameObject, ("Idle", 1f, true, ""), ("Fall", 1f, true, ""), ("Climb", 1f, true, ""));
		// The sprite child is stretched 6.5 high. The spider's trigger box, its collision script
		// and its art all live on this child, not on the Fall_Enemy.
		fall.mySprite.transform.localScale = new Vector3(1f, 6.5f, 1f);
		Make.Box(fall.mySprite.gameObject, 0.6f, 0.08f, true);
		Fall_Spider_Collision spider = fall.mySprite.gameObject.AddComponent<Fall_Spider_Collision>();
		spider.mySprite = Visual("SpiderArt", fall.mySprite.gameObject, "spider");
		spider.deathParticles = Make.Inactive(Death(fall.mySprite.gameObject).gameObject).GetComponent<ParticleSystem>();

		Spot("START_SPIKES", room, x + 5f, y - 3.5f);
		// Spikes 0.4 high at y - 3.8 sit on the floor, spanning y - 4 to y - 3.6.
		Make.Add<Spike_Script>("Spikes", room, x + 8f, y - 3.8f, 1f, 0.4f);
	}

	// Water (swimming needs WATER), a water barrier, a moving platform, forced shrink, a fireball barrier.
	static void A4()
	{
		float x = 500, y = 0;
		GameObject room = Room("ROOM_A4", x, y, 30f);
		Door<Room_To_Room>("DOOR_TO_A3", room, x - 14.5f, y - 3f, "ROOM_A3", "DOOR_TO_A4", Room_To_Room.DIRECTION.LEFT);
		Door<Boss_Room_To_Room>("DOOR_TO_PLANTBOSS", room, x + 14.5f, y - 3f, "ROOM_A14_PLANTBOSS", "PLANT_ENTRY", Room_To_Room.DIRECTION.RIGHT);

		Spot("START_WATER", room, x - 12f, y - 3.5f);
		// The water is 5 by 4, covering x - 10.5 to x - 5.5 and y - 4 to y.
		Make.Add<Water_Script>("Water", room, x - 8f, y - 2f, 5f, 4f);
		// 0.5 wide at x - 5.25, the barrier spans x - 5.5 to x - 5, against the water's right
		// edge, and y - 5 to y + 5. It is tagged Brick like the floors and walls.
		Make.Add<Room8_WaterBarrier>("WaterBarrier", room, x - 5.25f, y, 0.5f, 10f, false).gameObject.tag = "Brick";
		Make.Add<OnlyIfWater>("WaterGift", room, x - 8f, y - 1f, 0.5f, 0.5f).gameObject.AddComponent<TextMesh>().text = "a gift for swimmers";
		// Built before the fireball barrier; its myBarrier is set only at the end of A4, once that
		// barrier exists.
		Room11_Barrier notice = Make.Obj("Room11_Barrier", room, x - 4.5f, y).AddComponent<Room11_Barrier>();

		Spot("START_PLATFORM", room, x - 3f, y - 3.5f);
		// 0.3 high at y - 4.15, the platform spans y - 4.3 to y - 4.0, so its top is level with
		// the floor's. It is on the same layer as the bricks.
		MovingPlatform platform = Make.Add<MovingPlatform>("MovingPlatform", room, x - 3f, y - 4.15f, 2f, 0.3f, false);
		platform.gameObject.layer = Make.PhysicsStopLayer;
		platform.parentRoom = room;
		// Read as offsets from the room's (x, y), the first stop is where the platform is placed
		// and the second is four units right.
		platform.locations = new[] { new Vector3(-3f, -4.15f, 0), new Vector3(1f, -4.15f, 0) };
		platform.mySpeed = 1f;

		Spot("START_SHRINK", room, x + 3.5f, y - 3.5f);
		// Shrink is forced on at x + 5 and off at x + 8, where forceShrink keeps its default.
		// Between them, a brick spanning y - 3.5 to y - 1 leaves a gap only 0.5 high above the
		// floor.
		Make.Add<ForcedShrink>("ForceShrinkOn", room, x + 5f, y - 3.5f, 0.3f, 1f).forceShrink = true;
		Make.Brick(room, x + 6.5f, y - 2.25f, 2f, 2.5f);
		Make.Add<ForcedShrink>("ForceShrinkOff", room, x + 8f, y - 3.5f, 0.3f, 1f);

		Spot("START_BARRIER", room, x + 9.5f, y - 3.5f);
		Barrier barrier = Make.Add<Barrier>("Barrier", room, x + 12f, y - 2f, 0.5f, 4f, false);
		barrier.requiredLevel = 2;
		barrier.gameObject.AddComponent<TextMesh>().text = "barrier";
		// Links the Room11_Barrier built earlier to this barrier.
		notice.myBarrier = barrier;
	}
}
