/*
 * Kills the player on trigger contact at most once per baseDamageTimeout seconds of game delta,
 * destroys fireballs, and makes any other collider ignore the spike. With errorcheckDeath set,
 * every touch calls PlayerDied_NoLoss instead, bypassing the timeout.
 */
using UnityEngine;

public class Spike_Script : MonoBehaviour {

	Game_Data gameData;
	
	
	float damageTimeout;
	float baseDamageTimeout = 1.0f;
	
	public bool errorcheckDeath;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () {
		if(damageTimeout>0){
			damageTimeout-=gameData.GetDelta();
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(!collider.enabled || !gameObject.collider.enabled){
			return;	
		}
		if(collider.gameObject.tag == "Player"){
			
			if(errorcheckDeath){
				collider.gameObject.GetComponent<Controls>().PlayerDied_NoLoss();
				return;
			}
			
			if(damageTimeout>0){
				return;
			}
			// A second touch 0.4 s after the first finds about 0.6 still left and is ignored.
			damageTimeout = baseDamageTimeout;
			
			collider.gameObject.GetComponent<Controls>().PlayerDied();
			
		}else if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}else{
			Physics.IgnoreCollision(collider,gameObject.collider);
		}
	}
}
