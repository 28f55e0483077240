/*
 * Adds nothing to Room_To_Room; boss-room transitions only get a type of their own.
 */
using UnityEngine;

public class Boss_Room_To_Room : Room_To_Room
{
}
