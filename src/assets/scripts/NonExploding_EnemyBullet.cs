/*
 * Moves an enemy bullet by myVel each frame, scaled by the game delta. Touching the player calls
 * PlayerDied and pushes the player away. Touching the player or a brick hides the bullet, switches
 * off its collider and plays particles, and Update removes it once they stop. A fireball entering
 * its trigger is destroyed while the bullet carries on.
 */
using UnityEngine;

public class NonExploding_EnemyBullet : MonoBehaviour {

	
	Game_Data gameData;
	
	bool destroyBullet;
	
	public Vector3 myVel = new Vector2(0,0);
	
	public float throwbackSpeed = 10;
	
	public ParticleSystem deathParticles;
	
	// Use this for initialization
	void Awake () {
		
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () {
		if(destroyBullet){
			if(!deathParticles.isPlaying){
				Destroy(gameObject);
			}
			return;
		}
		gameObject.transform.position += myVel * gameData.GetDelta();
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player"){
			collision.gameObject.GetComponent<Controls>().PlayerDied();
			
			// The direction is not normalised, so the push equals the distance between the two
			// centres times throwbackSpeed.
			Vector3 dir=gameObject.transform.position-collision.gameObject.transform.position;
			
			collision.gameObject.rigidbody.velocity = -dir*throwbackSpeed;
		}
		if(collision.gameObject.tag == "Player" ||
		   collision.gameObject.tag == "Brick"){
			DestroyBullet();
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	public void DestroyBullet(){
		destroyBullet=true;
		gameObject.GetComponent<PackedSprite>().Hide(true);
		collider.enabled=false;
		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();
	}
	
	public void SetVelocity(Vector2 vel){
		myVel = new Vector3(vel.x,vel.y,0);
	}
}
