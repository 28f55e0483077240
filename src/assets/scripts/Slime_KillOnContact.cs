/*
 * Kills the player when the slime collides with them, unless the slime is spinning. A spinning
 * slime that also has White_Slime_Fall still kills while it is falling. KillPlayer hides the
 * sprite, plays the particles and calls PlayerDied. Update then waits for the particles to die,
 * calls DestroySlime on the patrol script if one is attached, and destroys the object.
 */
using UnityEngine;

public class Slime_KillOnContact : MonoBehaviour {

	Game_Data gameData;
	
	public ParticleSystem deathParticles;
	
	public GameObject mySprite;
	
	bool killSlime;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void KillPlayer(){
		mySprite.gameObject.SetActive(false);
		deathParticles.Play();
		gameData.thePlayer.PlayerDied();
		killSlime = true;
	}
	
	// Update is called once per frame
	void Update () {
	 	if(killSlime){
			if(!deathParticles.IsAlive()){
				if(gameObject.GetComponent("Slime_Patrol_Script")!=null){
					gameObject.GetComponent<Slime_Patrol_Script>().DestroySlime();
				}
				Destroy(gameObject);
			}
			return;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		
		if(gameObject.GetComponent("White_Slime_Fall")!=null){
			// Both this branch and the else need a Slime_Patrol_Script on the same object.
			if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning()
			   && !gameObject.GetComponent<White_Slime_Fall>().falling){
			 return;  
			}
		
		}else if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning()){
			return;
		}
		
		
		if(collision.gameObject.tag == "Player"){
			
			
			// Slimes that carry LittleSlimeDeath also switch their collider off, so the contact
			// can't fire again.
			if(gameObject.GetComponent("LittleSlimeDeath")!=null){
				gameObject.collider.enabled=false;
			}
			KillPlayer();
		}
	}
}
