/*
 * On solid contact with the player, hides the jelly's sprite, plays its particles and calls
 * PlayerDied. Update then destroys the jelly once the particles are no longer alive.
 */
using UnityEngine;

public class Jelly_KillOnContact : MonoBehaviour {

	Game_Data gameData;
	
	public ParticleSystem deathParticles;
	
	public GameObject mySprite;
	
	bool killJelly;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () {
	 	if(killJelly){
			if(!deathParticles.IsAlive()){
				Destroy(gameObject);
			}
			return;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		
		if(collision.gameObject.tag == "Player"){
			killJelly = true;
			mySprite.gameObject.SetActive(false);
			deathParticles.Play();
			
			gameData.thePlayer.PlayerDied();
		}
	}
}
