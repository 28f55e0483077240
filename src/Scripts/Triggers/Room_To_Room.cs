/*
 * Links a door trigger to a destination door and draws that link in the editor. When the player
 * enters a working door, OnTriggerEnter passes the destination room and door names to NewPlayer.
 * GetSpawnPoint and GetRoom let other code place the player beside a door and find the room that
 * holds it. OnDrawGizmos uses the linked door only to draw a coloured line and to move mySprite
 * when spawnDirection changes.
 */
using UnityEngine;

public class Room_To_Room : MonoBehaviour
{
	private Game_Data gameData;
	public string TeleportLocation_Room, TeleportLocation_Door;
	public string TeleportLocationAlternative_Room, TeleportLocationAlternative_Door;
	public Room_To_Room TeleportLocation;
	public Boss_Room_To_Room TeleportLocationAlternative;
	public bool showLines = true,changeColor;
	public GameObject mySprite;
	public GameObject disabledObject;
	public enum DIRECTION { LEFT,RIGHT,UP,DOWN };
	public DIRECTION spawnDirection;
	/// <summary>
	/// Defaults to LEFT, so a door first set to LEFT keeps its sprite where it is until its
	/// direction changes.
	/// </summary>
	private DIRECTION lastDir;
	public bool functioning = true;
	public Barrier myBarrier;
	public bool inWater;
	public Color myLightColor = Color.white;
	private Color myLastLightColor = Color.white;
	private int myColor = -1;
	
	private void Start ()
	{
	}


	
	private void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
	}
	
	
	private void Update ()
	{
	}
	
	private void OnTriggerEnter (Collider collider)
	{
		if (!functioning) {
			return;
		}
		if (collider.gameObject.tag == "Player") {
			//check to see which belongs
			if(TeleportLocation_Room == string.Empty){
				gameData.NewPlayer (TeleportLocationAlternative_Room,TeleportLocationAlternative_Door);
			} else {
				gameData.NewPlayer (TeleportLocation_Room,TeleportLocation_Door);
			}
		}
	}

	/// <summary>
	/// Returns the point 1.25 units opposite the named side, with z set to 0: a LEFT door at (10,
	/// 5) gives (11.25, 5, 0).
	/// </summary>
	public Vector3 GetSpawnPoint(){
		if(spawnDirection == DIRECTION.LEFT){
			return new Vector3(gameObject.transform.position.x+1.25f,gameObject.transform.position.y,0);
		} else if(spawnDirection == DIRECTION.RIGHT){
			return new Vector3(gameObject.transform.position.x-1.25f,gameObject.transform.position.y,0);
		} else if(spawnDirection == DIRECTION.UP){
			return new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+1.25f,0);
		} else {
			return new Vector3(gameObject.transform.position.x,gameObject.transform.position.y-1.25f,0);
		}
	}

	public void DisableDoorObject(){
		if(disabledObject){
			Destroy (disabledObject);
		}
	}

	/// <summary>
	/// The search starts at the parent, not the door itself, so the door must have a parent. It
	/// walks up until a name starts with ROOM_ and returns null if it passes the root without a
	/// match. It also returns null if the matching object has no Room_Info.
	/// </summary>
	public Room_Info GetRoom(){
		GameObject parentObj = gameObject.transform.parent.gameObject;
		while(true){
			if(parentObj.name.StartsWith("ROOM_")){
				break;
			} else {
				if(parentObj.transform.parent == null){
					return null;
				}
				parentObj = parentObj.transform.parent.gameObject;
			}
		}
		return parentObj.GetComponent<Room_Info> ();
	}

	public int GetColor(){
		return myColor;
	}
	
	void OnDrawGizmos(){
		if (TeleportLocation != null && showLines) {
			
			// Random.Range with int bounds excludes 4, so a fresh pick is 0 to 3. A pick that
			// equals the linked door's colour is picked again on the next draw.
			if(myColor == -1 || myColor == TeleportLocation.GetComponent<Room_To_Room>().GetColor()){
				myColor = UnityEngine.Random.Range(0,4);
			}

			// Each toggle of changeColor steps the index once; stepping past 4 falls into the
			// final else, which wraps it to 0.
			if(changeColor){
				myColor += 1;
				changeColor = false;				
			}
			
			if(myColor == 0){
				Gizmos.color = Color.red;
			} else if(myColor == 1){
				Gizmos.color = Color.cyan;
			} else if(myColor == 2){
				Gizmos.color = Color.green;
			} else if(myColor == 3){
				Gizmos.color = Color.yellow;
			} else if(myColor == 4){
				Gizmos.color = Color.white;
			} else {
				myColor = 0;
				Gizmos.color = Color.red;
			}
			
			
			if(mySprite != null){
				Gizmos.DrawLine (mySprite.transform.position, TeleportLocation.GetComponent<Room_To_Room>().GetSpawnPoint());
			}
			
			// The sprite moves 0.75 units toward the spawn-point side only when spawnDirection
			// differs from the last one seen, so it moves once per change.
			if(lastDir != spawnDirection && mySprite != null){
				lastDir = spawnDirection;
				if(lastDir == DIRECTION.RIGHT){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x-0.75f,gameObject.transform.position.y,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.LEFT){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x+0.75f,gameObject.transform.position.y,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.UP){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+0.75f,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.DOWN){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y-0.75f,mySprite.transform.position.z);
				}
			}
		}

		//BOSS LOCATIONS
		if (TeleportLocationAlternative != null && showLines) {
			if(myColor == -1 || myColor == TeleportLocationAlternative.GetComponent<Boss_Room_To_Room>().GetColor()){
				myColor = UnityEngine.Random.Range(0,4);
			}
			
			if(changeColor){
				myColor += 1;
				changeColor = false;				
			}
			
			if(myColor == 0){
				Gizmos.color = Color.red;
			} else if(myColor == 1){
				Gizmos.color = Color.cyan;
			} else if(myColor == 2){
				Gizmos.color = Color.green;
			} else if(myColor == 3){
				Gizmos.color = Color.yellow;
			} else if(myColor == 4){
				Gizmos.color = Color.white;
			} else {
				myColor = 0;
				Gizmos.color = Color.red;
			}
			if(mySprite != null){
				Gizmos.DrawLine (mySprite.transform.position, TeleportLocationAlternative.GetComponent<Boss_Room_To_Room>().GetSpawnPoint());
			}
			
			if(lastDir != spawnDirection && mySprite != null){
				lastDir = spawnDirection;
				if(lastDir == DIRECTION.RIGHT){
					// Here the offset scales with this object's localScale: with scale x of 2, the
					// sprite sits 1.5 units away.
					mySprite.transform.position = new Vector3(gameObject.transform.position.x-gameObject.transform.localScale.x*0.75f,gameObject.transform.position.y,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.LEFT){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x+gameObject.transform.localScale.x*0.75f,gameObject.transform.position.y,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.UP){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+gameObject.transform.localScale.y*0.75f,mySprite.transform.position.z);
				} else if(lastDir == DIRECTION.DOWN){
					mySprite.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y-gameObject.transform.localScale.y*0.75f,mySprite.transform.position.z);
				}
			}
		}

		if (myLastLightColor != myLightColor) {
			myLastLightColor = myLightColor;
		}
	}
}
