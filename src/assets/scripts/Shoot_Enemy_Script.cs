/*
 * Runs a stationary shooter. After initialDelay it counts ShootTimer down, starts the Shoot
 * animation when the timer runs out, and fires on the next frame, then resets the timer to
 * animSpeed. Each shot clones the inactive TheBullet template and passes the velocity to whichever
 * bullet script the clone carries. A fireball of at least levelBulletRequired kills the shooter
 * and updates save counters. Touching the player either knocks the player back (level 1) or kills
 * both.
 */
using UnityEngine;

public class Shoot_Enemy_Script : MonoBehaviour {
	
	Game_Data gameData;
	
	public PackedSprite mySprite;
	public GameObject TheBullet;
	public float animSpeed=.5f;
	public float ShootSpeed = 5;
	public Vector2 shootDirection = new Vector2(0,-1);
	public Vector2 knockBack = new Vector2(0,1);
	public float initialDelay;
	public ParticleSystem deathParticles;
	
	/// <summary>
	/// Values 1 to 4 pick the green, red, blue or white kill counter in OnTriggerEnter; level 1
	/// also makes the shooter only knock the player back on touch.
	/// </summary>
	public int levelBulletRequired=1;
	
	
	/// <summary>
	/// Starts just above zero, so the animation begins on the first counted frame after
	/// initialDelay and the first shot follows one frame later.
	/// </summary>
	float ShootTimer = .01f;
	
	bool destroyPlant;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable(){
		// The template stays hidden; only the clones made in Shoot are activated.
		TheBullet.SetActive(false);
		deathParticles.Pause();
	}
	
	void Shoot(){
		GameObject newBullet = Instantiate(TheBullet,TheBullet.transform.position,TheBullet.transform.rotation) as GameObject;
		
		newBullet.SetActive(true);
		
		// Components are looked up by name, and the first match receives the velocity. Only the
		// green-plant bullet also takes the knockback vector.
		if(newBullet.GetComponent("GreenPlant_EnemyBullet")){
			newBullet.GetComponent<GreenPlant_EnemyBullet>().SetVelocity(shootDirection*ShootSpeed,knockBack);
		}else if(newBullet.GetComponent("Exploding_EnemyBullet")){
			newBullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(shootDirection*ShootSpeed);
		}else if(newBullet.GetComponent("NonExploding_EnemyBullet")){
			newBullet.GetComponent<NonExploding_EnemyBullet>().SetVelocity(shootDirection*ShootSpeed);
		}
		// Clones are parented to the shooter's parent rather than the shooter, so destroying the
		// shooter leaves them alive; the shooter needs a parent transform.
		newBullet.transform.parent = gameObject.transform.parent.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(destroyPlant){
			if(!deathParticles.isPlaying){	
				Destroy(gameObject);
			}
			return;
		}
		if(initialDelay>0){
			initialDelay-=gameData.GetDelta();
			return;
		}
		if(ShootTimer>0){
			ShootTimer-= gameData.GetDelta();
			if(ShootTimer<=0){
				mySprite.PlayAnim("Shoot");	
			}
			return;	
		}
		Shoot();
		// With animSpeed 0.5, the animation starts 0.5 s after a shot and the next shot follows
		// one frame later.
		ShootTimer = animSpeed;	
	}
	
	void KillPlant(){
		deathParticles.Play();
		mySprite.gameObject.SetActive(false);
		TheBullet.gameObject.SetActive(false);
		collider.enabled=false;
		destroyPlant=true;
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player"){
			
			if(levelBulletRequired==1){
				gameData.textFactory.DisplayText("GreenBulletTouched");
				// With the default knockBack of (0,1), the player is sent upward at 10.
				collision.gameObject.rigidbody.velocity = (knockBack * 10);
			}else{
				gameData.thePlayer.PlayerDied();
				collider.enabled=false;
				KillPlant();
			}	
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Fireball"){
			// The fireball is destroyed whether or not its level was high enough to kill.
			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel()>=levelBulletRequired){
				
				
				if(levelBulletRequired==1){
					gameData.SaveFile().KilledGreenEnemy();
				}else if(levelBulletRequired==2){
					gameData.SaveFile().KilledRedEnemy();
				}else if(levelBulletRequired==3){
					gameData.SaveFile().KilledBlueEnemy();
				}else if(levelBulletRequired==4){
					gameData.SaveFile().KilledWhiteEnemy();
				}
				
				
				gameData.SaveFile().KilledPlant();
				gameObject.collider.enabled=false;
				KillPlant();
				
				
				
			}
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	void OnDrawGizmos() {
		
		
		
        
		Gizmos.color = Color.red;
		
		// Clamps each component to the range -1 to 1 and writes it back into the public field, so
		// (3,-0.5) becomes (1,-0.5). This only happens when gizmos are drawn in the editor.
		if(shootDirection.x>1){
			shootDirection = new Vector2(1,shootDirection.y);	
		}
		if(shootDirection.x<-1){
			shootDirection = new Vector2(-1,shootDirection.y);	
		}
		if(shootDirection.y>1){
			shootDirection = new Vector2(shootDirection.x,1);	
		}
		if(shootDirection.y<-1){
			shootDirection = new Vector2(shootDirection.x,-1);	
		}
		
		// The red line shows the shot direction; the yellow line below shows the knockback.
		Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position+new Vector3(shootDirection.x,shootDirection.y,0));
		
		
		
		Gizmos.color = Color.yellow;
		
		if(knockBack.x>1){
			knockBack = new Vector2(1,knockBack.y);	
		}
		if(knockBack.x<-1){
			knockBack = new Vector2(-1,knockBack.y);	
		}
		if(knockBack.y>1){
			knockBack = new Vector2(knockBack.x,1);	
		}
		if(knockBack.y<-1){
			knockBack = new Vector2(knockBack.x,-1);	
		}
		
		Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position+new Vector3(knockBack.x,knockBack.y,0));
		
    }
	
	
}
