/*
 * Moves a bullet each frame by the velocity given to SetVelocity, scaled by the game delta.
 * Hitting the player sets the player's velocity to ten times the knockback. Hitting the player or
 * a brick, or being hit by a fireball, hides the sprite and plays particles, and Update destroys
 * the object once they stop. A fireball hit also destroys the fireball and is recorded in the save
 * file.
 */
using UnityEngine;

public class GreenPlant_EnemyBullet : MonoBehaviour {

	Game_Data gameData;
	
	bool destroyBullet;
	
	public ParticleSystem deathParticles;
	
	/// <summary>
	/// Stays zero until SetVelocity is called, so a bullet that never gets a velocity doesn't move.
	/// </summary>
	Vector3 myVel = new Vector2(0,0);
	Vector2 myKnockback;
	
	// Use this for initialization
	void Awake () {
		
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () {
		if(destroyBullet){
			if(!deathParticles.isPlaying){
				Destroy(gameObject);
			}else{
				// The collider is kept off while the particles play, so the dying bullet triggers
				// nothing further.
				collider.enabled=false;
			}
			return;
		}
		gameObject.transform.position += myVel * gameData.GetDelta();
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player"){
			collision.gameObject.rigidbody.velocity = (myKnockback * 10);
		}
		if(collision.gameObject.tag == "Player" ||
		   collision.gameObject.tag == "Brick"){
			DestroyBullet();
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			
			DestroyBullet();
			
			gameData.SaveFile().DestroyedEnemyBullet();
		}
	}
	
	public void DestroyBullet(){
		destroyBullet=true;
		gameObject.GetComponent<PackedSprite>().Hide(true);
		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();
	}
	
	public void SetVelocity(Vector2 vel, Vector2 knockback){
		myKnockback = knockback;
		myVel = new Vector3(vel.x,vel.y,0);
	}
}
