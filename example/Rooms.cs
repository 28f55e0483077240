// The start (example/): placeholder rooms registered under their Resources names. Blank art: only the
// objects their scripts reference, floors and walls, a bounds trigger and the doors joining them.
using System;
using UnityEngine;

public static partial class Rooms
{
	public static void Register()
	{
		using (Host.Assets())
		{
			Intro();
			A1();
		}
	}

	static GameObject Room(string name, float x, float y, bool boss = false)
	{
		GameObject room = Make.Obj(name, null, x, y);
		Room_Info info = room.AddComponent<Room_Info>();
		info.bossRoom = boss;
		Make.Brick(room, x, y - 4.5f, 14f, 1f);
		Make.Brick(room, x - 7.5f, y, 1f, 10f);
		Make.Brick(room, x + 7.5f, y, 1f, 10f);
		Make.Add<OutsideBounds>("Bounds", room, x, y, 16f, 11f);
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

	static void Intro()
	{
		float x = 100, y = 0;
		GameObject room = Room("ROOM_A1_INTRO", x, y);
		Make.Obj("ROOM1_START", room, x - 3f, y - 3.5f);

		Ghost ghost = Make.Add<Ghost>("Ghost", room, x + 3f, y + 1f, 0.5f, 0.5f);
		Make.Body(ghost.gameObject, true);
		ghost.mySprite = Make.SpriteChild("GhostSprite", ghost.gameObject, ("Idle", 1f, true, ""), ("Move", 1f, true, ""), ("Dive", 1f, true, ""));
		ghost.myParticles = Make.Particles("GhostParticles", ghost.gameObject, 1f, true, true);
		ghost.centralRoomPosition = Make.Obj("GhostCenter", room, x, y + 1f);
		ghost.doorPosition = Make.Obj("GhostDoor", room, x - 6f, y - 3f);
		Make.Add<BoxCollider>("Ghost_Trigger", room, x - 2.5f, y - 1.44f, 1f, 1f);

		InitialCinematic cinematic = Make.Obj("InitialCinematic", room, x, y).AddComponent<InitialCinematic>();
		cinematic.Room2 = "ROOM_A1";
		cinematic.Room2Door = "IntroDoor";
		cinematic.ghost = ghost;

		SkipCinematic skip = Make.Add<SkipCinematic>("Skip", room, x + 5f, y + 4f, 1.5f, 0.8f, false);
		Make.Label(skip.gameObject, "Skip");
		skip.cinematic = cinematic;
	}

	static void A1()
	{
		float x = 200, y = 0;
		GameObject room = Room("ROOM_A1", x, y);
		Make.Obj("IntroDoor", room, x - 5f, y - 3.5f);
		Door<Room_To_Room>("DoorToA2", room, x + 6.5f, y - 3f, "ROOM_A2", "DoorToA1", Room_To_Room.DIRECTION.RIGHT);
	}
}
