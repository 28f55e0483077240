using UnityEngine;

public class JellyPlatform : MonoBehaviour {

	Game_Data gameData;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	/// <summary>
	/// The player passes through this platform. gameData is already set by Awake when Start runs.
	/// </summary>
	void Start(){
		Physics.IgnoreCollision(gameData.thePlayer.collider, collider);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
