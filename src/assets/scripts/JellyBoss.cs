using UnityEngine;

/// <summary>
/// One jelly in the four-jelly boss fight. To shoot, it fades its particle shield, fires a volley,
/// waits, then brings the shield back and reports to JellyBossCollection, which picks the next
/// shooters.
/// </summary>
public class JellyBoss : MonoBehaviour {

	private Game_Data gameData;

	public ParticleSystem myParticleSystem;
	public ParticleSystem fallingParticles;

	public GameObject theBullet;
	
	public JellyBossCollection jellyBossCollection;

	public Life_Point_Collection myHearts;
	
	private float particleToShootTimer = 1f; //How long to wait to shoot from particles.
	private float myParticleToShootTimer = 1f; //How long to wait to shoot from particles.

	public bool doesDamage = true; //Does it actually harm the player?

	public bool shooting = false; //Am i currently shooting at the player?
	public float ShootSpeed = 2f; //How fast the player shoots the bullet

	private int currentNumberOfBullets = 1; //Amount of bullets at the current time
	private int totalBullets = 1; //How many bullets i can shoot
	
	public PackedSprite mySprite;
	
	public enum SHOOTPROCESS {GOTO_0,WAIT1,WAIT2,GOTO_1000,DONE};
	private SHOOTPROCESS shootProcess = SHOOTPROCESS.GOTO_0; //What part of shooting i'm on
	
	public GameObject myShootBarrier; //The magic forcefield around the jelly
	
	private bool isDead = false; //If i'm still alive
	private bool turnOff = false; //If i should shut off
	private bool shootAllBullets = false; //If i should release all my bullets at once 
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable(){
		fallingParticles.Stop();
		myParticleSystem.gameObject.SetActive(true);
		theBullet.SetActive(false);
		myHearts.Reset();
	}
	
	/// <summary>
	/// Called by the collection with the number of bullets for this volley. Challenge mode
	/// overrides the argument with 4. Emission restarts at 1000 so the GOTO_0 fade always begins
	/// from full.
	/// </summary>
	public void SetCanShoot(int bullets){
		if(gameData.inChallengeMode){
			bullets = 4;
		}
		totalBullets = bullets;
		currentNumberOfBullets = bullets;
		shooting = true;
		myParticleToShootTimer = 0f;
		shootProcess = SHOOTPROCESS.GOTO_0;
		myParticleSystem.emissionRate = 1000;
	}
	
	void Shoot(){
		
		//Create the bullet
		GameObject bullet = (GameObject)Object.Instantiate(theBullet,gameObject.transform.position,theBullet.transform.rotation);
		bullet.SetActive(true);
		bullet.transform.parent = gameObject.transform.parent.transform;
		bullet.transform.localScale = theBullet.transform.localScale;
		bullet.GetComponent<Boss_Bullets>().doesDamage = doesDamage;
		
		//Find the direction
		Vector3 direction = gameData.thePlayer.transform.position - bullet.transform.position;
		
		// Bullets are counted down, so currentNumberOfBullets is the shot index from the top. With
		// 3 bullets, the first shot aims at the player, the second 1.5 below and the third 1.5
		// above. With 4, shots 4 and 1 aim straight, shot 3 aims below and shot 2 above.
		switch(totalBullets){
			case 1: //One bullet, aim at the player
				direction = gameData.thePlayer.transform.position - bullet.transform.position;
				break;
			case 2: //Two bullets, aim at the player 1.5 above and 1.5 below
				if(currentNumberOfBullets == 2){
					direction = gameData.thePlayer.transform.position - bullet.transform.position - new Vector3(0,1.5f,0);
				}
				else{
					direction = gameData.thePlayer.transform.position - bullet.transform.position + new Vector3(0,1.5f,0);
				}
				break;
			case 3: //Three bullets, aim at player, 1.5 above and 1.5 below
				if(currentNumberOfBullets == 3){
					direction = gameData.thePlayer.transform.position - bullet.transform.position;
				}
				else if(currentNumberOfBullets == 2){
					direction = gameData.thePlayer.transform.position - bullet.transform.position - new Vector3(0,1.5f,0);
				}
				else{
					direction = gameData.thePlayer.transform.position - bullet.transform.position + new Vector3(0,1.5f,0);
				}
				break;
			case 4: //Four bullets, aim at player, 1.5 above and 1.5 below, 1.5 above and below for others (yes, cheap, don't care)
				if(currentNumberOfBullets == 4 || currentNumberOfBullets == 1){
					direction = gameData.thePlayer.transform.position - bullet.transform.position;
				}
				else if(currentNumberOfBullets == 3){
					direction = gameData.thePlayer.transform.position - bullet.transform.position - new Vector3(0,1.5f,0);
				}
				else{
					direction = gameData.thePlayer.transform.position - bullet.transform.position + new Vector3(0,1.5f,0);
				}
				break;
		}
		
		// Z is dropped after normalizing, so the in-plane speed equals ShootSpeed only when the
		// player and the jelly share a z.
		direction.Normalize();
		direction.z = 0;
		bullet.GetComponent<Boss_Bullets>().SetVelocity(direction*ShootSpeed);
	}
	
	// Update is called once per frame
	void Update () {
		//We died, no reason to update
		if(turnOff){
			return;
		}
		//If i'm dead, sink and go away
		if(isDead){
			// Squash while dying: y shrinks and x grows by 0.5 per second. From a y scale of 1,
			// reaching 0.5 takes about one second.
			if(mySprite.transform.localScale.y > 0.5f){
				mySprite.transform.localScale = new Vector3(mySprite.transform.localScale.x+.5f*gameData.GetDelta(),mySprite.transform.localScale.y-.5f*gameData.GetDelta(), mySprite.transform.localScale.z);
			}
			else{//Finally going away
				// turnOff is set in the same step, so JellyFinishedDying runs once per jelly.
				gameObject.GetComponent<SphereCollider>().radius = 0.25f;
				fallingParticles.emissionRate = 0;
				mySprite.PlayAnim("Dead");
				jellyBossCollection.JellyFinishedDying();
				turnOff = true;
			}
			return;
		}
		//If i should release all my bullets, wait 0.5secs
		if(shootAllBullets){
			myParticleToShootTimer -= gameData.GetDelta();
			if(myParticleToShootTimer <= 0){
				shootAllBullets = false;
				// The count drops to 0 here, so WAIT1 has nothing left to fire afterwards.
				while(currentNumberOfBullets > 0){
					Shoot();
					currentNumberOfBullets--;
				}
			}
		}
		//Shooting stuff
		if(shooting){
			//Make close to 0
			if(shootProcess == SHOOTPROCESS.GOTO_0){
				// Fading 1000 per second takes about one second. The barrier drops at 250, about
				// 0.75 s in.
				myParticleSystem.emissionRate -= 1000 * Time.deltaTime;
				if(myParticleSystem.emissionRate <= 250){
					myShootBarrier.SetActive(false);
				}
				if(myParticleSystem.emissionRate <= 0){
					shootProcess = SHOOTPROCESS.WAIT1;
					myParticleToShootTimer = particleToShootTimer;
					myParticleSystem.emissionRate = 0;
				}
			}
			//Shoot, wait.
			else if(shootProcess == SHOOTPROCESS.WAIT1){
				// One bullet every particleToShootTimer (1 s). After the last one, the wait
				// doubles before the shield returns.
				myParticleToShootTimer -= gameData.GetDelta();
				if(myParticleToShootTimer <= 0){
					Shoot();
					currentNumberOfBullets--;
					if(currentNumberOfBullets == 0){
						shootProcess = SHOOTPROCESS.WAIT2;
						myParticleToShootTimer = particleToShootTimer*2;
					}
					else{
						myParticleToShootTimer = particleToShootTimer;
					}
				}
			}
			//Extra wait
			else if(shootProcess == SHOOTPROCESS.WAIT2){
				myParticleToShootTimer -= gameData.GetDelta();
				if(myParticleToShootTimer <= 0){
					shootProcess = SHOOTPROCESS.GOTO_1000;
				}
			}
			//Other side
			else if(shootProcess == SHOOTPROCESS.GOTO_1000){
				// Mirror of GOTO_0. The barrier returns at 250, and at 1000 the rate is clamped
				// and the collection is told, which may hand out the next volley in the same call.
				myParticleSystem.emissionRate += 1000 * Time.deltaTime;
				if(myParticleSystem.emissionRate >= 250){
					myShootBarrier.SetActive(true);
				}
				if(myParticleSystem.emissionRate >= 1000){
					myParticleSystem.emissionRate = 1000;
					shootProcess = SHOOTPROCESS.DONE;
					shooting = false;
					jellyBossCollection.FinishedShooting(this);
				}
			}
		}
	}
	
	/// <summary>
	/// Any fireball hit while alive ends the volley early. The shield state jumps to GOTO_1000 and
	/// the unfired bullets are released together.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		//If im hit
		if(collider.gameObject.tag == "Fireball" && !isDead){
			//reduce heart count
			myHearts.MinusHealth();
			//Destroy fireball
			Destroy(collider.gameObject);
			//Release barrier
			myShootBarrier.SetActive(true);
			shootAllBullets = true;
			shootProcess = SHOOTPROCESS.GOTO_1000;
			//If dead, go away.
			if(myHearts.IsDead()){
				fallingParticles.gameObject.SetActive(true);
				myHearts.gameObject.SetActive(false);
				myShootBarrier.SetActive(false);
				myParticleSystem.gameObject.SetActive(false);
				// Reported before isDead is set. The collection drops this jelly from its list and
				// may pick new shooters immediately.
				jellyBossCollection.JellyDead(this);
				fallingParticles.Play();
				isDead = true;
			}
		}
	}
	
	void OnDrawGizmos () {
	}
}
