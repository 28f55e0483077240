using UnityEngine;

//An explosion of Jellys! Could be useful for a sequence boss, wouldn't you love a boss made up of 10 bosses?
public class JellyBoss_LightExplosion : MonoBehaviour {

	private Game_Data gameData;
	public Controls player;

	public bool exploding = false; //When true, we start blowing up.
	public float speed = 1f;
	public float maxSize = 50f;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () {
		// Grows in x and shrinks in y at speed per second. With speed 1 and maxSize 50, starting
		// from zero, it takes about 50 s. It then zeroes its scale and deactivates, which the
		// triggers poll for.
		bool hpSizeReached = false;
		if(exploding){
			// Freezes the player on every frame while exploding.
			gameData.FreezePlayer(true);
			
			transform.localScale += new Vector3(speed*gameData.GetDelta(), -(speed*gameData.GetDelta()), 0);
			if(gameObject.transform.localScale.x >= maxSize){
				gameObject.transform.localScale = new Vector3(0,0,0);
				hpSizeReached = true;
			}
			if(hpSizeReached){
				gameObject.SetActive(false);
			}	
		}
	}
}
