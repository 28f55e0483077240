/*
 * Handles contact with a falling spider. On touching the player it calls PlayerDied on the
 * player's Controls every time, and it first destroys the spider if the save file has the
 * Invincible spell. Fireballs that touch it are destroyed, and any other collider is set to ignore
 * it. Once DestroySpider has run, Update removes the object after the death particles are no
 * longer alive.
 */
using UnityEngine;

public class Fall_Spider_Collision : MonoBehaviour {
	
	
	Game_Data gameData;
	
	bool destroyMe;
	
	public ParticleSystem deathParticles;
	public GameObject mySprite;
	
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () { 
		if(destroyMe){
			if(!deathParticles.IsAlive()){
				Destroy(gameObject);
			}
			return;
		}
	}
	
	void DestroySpider(){
		destroyMe=true;
		// The collider is switched off so the dying spider raises no more triggers while its
		// particles play.
		gameObject.collider.enabled=false;
		mySprite.SetActive(false);
		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();
	}
	
	// If the player touches us, kill it.  Otherwise, ignore it
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag=="Player"){
			
			if(gameData.SaveFile().HasSpell("Invincible")){
				DestroySpider();
			}
			
			collider.gameObject.GetComponent<Controls>().PlayerDied();
		}else if(collider.gameObject.tag=="Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}else{
			Physics.IgnoreCollision(collider,gameObject.collider);
		}
	}
}
