/*
 * Runs the plant boss, a large pod that sleeps while its three podite minions fight and wakes to
 * shoot whenever one of them is killed. A minion's death calls SetCanShoot(true), which shows the
 * boss's hearts, enables its collider and makes the minions unhurtable. A fireball landing after
 * the boss's wind-up costs it a heart and plays the sad animation; once sadTimer runs out the boss
 * sleeps again and the living minions become hurtable. PlantDead records the kill order for an
 * achievement, and the hit that empties the hearts ends the fight.
 */
using UnityEngine;
using System;

public class BigPod_Script : MonoBehaviour 
{	
	public bool ChallengeMode;
	
	private Game_Data gameData;
	public LightExplosion myLight;
	 
	public Podite_Script GreenPlant;
	public Podite_Script WhitePlant;
	public Podite_Script RedPlant;
	
	/// <summary>
	/// Kill-order slots, filled in sequence by PlantDead; each holds the expected colour or
	/// "Nothing", and an empty string means the slot is still open.
	/// </summary>
	private string firstPlantDead  = String.Empty;
	private string secondPlantDead = String.Empty;
	private string thirdPlantDead  = String.Empty;
	
	public PackedSprite mySprite;
	public float animSpeed = 0.5f;
	public GameObject TheBullet;
	public float ShootSpeed = 5.0f;
	public Vector2 shootDirection = new Vector2(1,1);
	
	/// <summary>
	/// Seconds left of the sad animation after a hit; while positive, Update does nothing else.
	/// </summary>
	private float sadTimer;
	
	private float ShootTimer = 0;
	private float IdleTimer  = 0;
	
	private bool initialStart=false;
	public Life_Point_Collection myHearts;
	private bool canShoot = false;
	
	public ParticleSystem deathParticles;
	
	public string firstShotStory;
	public string deadBossStory;
	 
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	 
	// Use this for initialization
	void Start () 
	{
		// Unity calls OnEnable before Start, so the first OnEnable only sets initialStart and this
		// call is the one that runs Reset; later re-enables reset directly.
		OnEnable();
	}
	
	void Reset()
	{
		ShootTimer = animSpeed;
		IdleTimer  = 0;
		TheBullet.SetActive(false);
		
		ShootTimer = animSpeed;
		canShoot   = false;
		
		sadTimer = 0;
		
		myHearts.Reset();
		myHearts.gameObject.SetActive(false);
		mySprite.PlayAnim("Sleep");
		
		myLight.gameObject.SetActive(false);	
	}
	 
	void OnEnable()
	{
		if(!initialStart)
		{
			initialStart=true;
			return;
		}
		
		Reset();
		
	}
	
	void Shoot()
	{ 
		// Clones the template bullet that Reset keeps inactive; with the default direction (1,1)
		// and ShootSpeed 5 the clone moves at (5,5).
		GameObject bullet = Instantiate(TheBullet, TheBullet.transform.position, TheBullet.transform.rotation) as GameObject;
		
		bullet.SetActive(true);
		
		bullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(shootDirection*ShootSpeed);
	
		bullet.transform.parent = gameObject.transform;
		bullet.transform.localScale = new Vector3(0.4f,0.4f,1);
		IdleTimer = animSpeed*2;
	
		if(!gameData.inChallengeMode)
		{
			gameData.textFactory.DisplayText(firstShotStory);
		}
	}
	 
	void OnTriggerEnter(Collider collider)
	{	
		if (collider.gameObject.tag == "Fireball") 
		{			
			if(collider.gameObject.GetComponent<Fireball_Script>().destroyFireball)
				return;
			
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
            
			// Hits count only once the wind-up countdown has ended; earlier fireballs are
			// destroyed without damage. Disabling the collider blocks further hits until
			// SetCanShoot(true) re-enables it.
			if(canShoot && ShootTimer<=0)
			{
				GetComponent<Collider>().enabled = false;
				myHearts.MinusHealth();
				mySprite.PlayAnim("Sad");
				sadTimer = animSpeed;
				deathParticles.Play();
				
				if(myHearts.IsDead())
				{
					gameData.dontSave = true;
					gameData.FreezePlayer(true);
					myLight.gameObject.SetActive(true);
					myLight.exploding = true;
					
					// End the whole BOSS here
					if(!gameData.inChallengeMode)
					{
						gameData.DataRecord("NormalPlant_Killed");
						gameData.textFactory.DisplayText(deadBossStory);
						
						gameData.SaveFile().SetPlantBossDead();
					}
					else
					{
						gameData.DataRecord("ChallengePlant_Killed");
						myLight.NextLocation("ROOM_A23_SLIMEBOSSFIGHT","ChallengeStart");
					}
					
					// Each slot holds either its expected colour or "Nothing", so this passes only
					// if the minions died green, red, white in that order.
					if(firstPlantDead == "Green" && secondPlantDead == "Red" && thirdPlantDead == "White")
					{
						gameData.DataRecord("Achievement_PlantBoss");
						AchievementManager.GetAchievement(AchID.Achievement_PlantBoss);
						
						gameData.textFactory.ClearAfterCurrent();
						
						gameData.CreatePopup("Defeated the Plant Boss's minions in the order: "+firstPlantDead+", "+secondPlantDead+" then "+thirdPlantDead+"! Achievement Unlocked!","Achievement_PlantBoss");
					}
					
					if (Application.isWebPlayer)
					{
						Application.ExternalCall("kongregate.stats.submit", "MageVsPlant", 1);	
					}
				}
			}		
		}
	}
	
	public void PlantDead(Podite_Script pod)
	{
		// Fills the first open slot; a wrong minion stores "Nothing", which still closes the slot,
		// so one mistake rules the achievement out.
		if(firstPlantDead==String.Empty)
		{
			if(pod==GreenPlant)
			{
				firstPlantDead = "Green";
			}
			else
			{
				firstPlantDead = "Nothing";
			}
		}
		else 
		if(secondPlantDead==String.Empty)
		{
			if(pod==RedPlant)
			{
				secondPlantDead = "Red";
			}
			else
			{
				secondPlantDead = "Nothing";
			}
		}
		else
		if(thirdPlantDead==String.Empty)
		{
			if(pod==WhitePlant)
			{
				thirdPlantDead = "White";
			}
			else
			{
				thirdPlantDead = "Nothing";
			}
		}
	}
	
	public void StartFight()
	{
		if(gameData.inChallengeMode)
		{
			gameData.DataRecord("ChallengePlant_Start");
		}
		else
		{
			gameData.DataRecord("NormalPlant_Start");
		}
		
		
		if(RedPlant!=null)
		{
			RedPlant.SetCanShoot(true);
			RedPlant.SetCanBeHurt(true);
		}
		
		if(GreenPlant!=null)
		{
			GreenPlant.SetCanShoot(true);
			GreenPlant.SetCanBeHurt(true);
		}
		
		if(WhitePlant!=null)
		{
			WhitePlant.SetCanShoot(true);
			WhitePlant.SetCanBeHurt(true);
		}
	}
	
	public void SetCanShoot(bool canNowShoot)
	{
		if(canNowShoot)
		{
			collider.enabled = true;
			myHearts.gameObject.SetActive(true);
			mySprite.PlayAnim("Idle");
		}
		else
		{
			myHearts.gameObject.SetActive(false);
			mySprite.PlayAnim("Sleep");
		}
		canShoot = canNowShoot;
		
		// Waking the boss makes each minion unhurtable and sleeping makes them hurtable again;
		// Podite_Script.SetCanBeHurt ignores minions already dead.
		if(RedPlant!=null)
		{
			RedPlant.SetCanBeHurt(!canNowShoot);
		}
		
		if(GreenPlant!=null)
		{
			GreenPlant.SetCanBeHurt(!canNowShoot);
		}
		
		if(WhitePlant!=null)
		{
			WhitePlant.SetCanBeHurt(!canNowShoot);
		}

				
	}
	 
	
	// Update is called once per frame
	void Update () 
	{
		// While awake, ShootTimer counts down the wind-up and starts the Shoot animation, the next
		// frame fires, then IdleTimer runs before ShootTimer reloads; at animSpeed 0.5 that is a
		// 0.5 s wind-up, a shot, then 1 s idle.
		if(!canShoot)	
			return;
		
		if(sadTimer>0)
		{
			sadTimer-=gameData.GetDelta();
			if(sadTimer<=0)
			{
				SetCanShoot(false);
			}
			
			return;
		}
		
		if(ShootTimer>0)
		{
			ShootTimer-=gameData.GetDelta();
			if(ShootTimer<=0)
			{
				mySprite.PlayAnim("Shoot");
			}
			return;
		}
		
		if(IdleTimer>0)
		{
			IdleTimer-=gameData.GetDelta();
			if(IdleTimer<=0)
			{
				mySprite.PlayAnim("Idle");
				ShootTimer = animSpeed;
			}
			return;
		}
		
		Shoot();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		
		// Editor drawing clamps each component of the serialized shootDirection to [-1, 1] and
		// draws it at twice its length.
		if(shootDirection.x>1)
		{
			shootDirection = new Vector2(1,shootDirection.y);	
		}
		if(shootDirection.x<-1)
		{
			shootDirection = new Vector2(-1,shootDirection.y);	
		}
		
		if(shootDirection.y>1)
		{
			shootDirection = new Vector2(shootDirection.x,1);	
		}
		if(shootDirection.y<-1)
		{
			shootDirection = new Vector2(shootDirection.x,-1);	
		}
		
		Gizmos.DrawLine( gameObject.transform.position, 
						gameObject.transform.position + 
						new Vector3(shootDirection.x*2, shootDirection.y*2,0)
						);
	}
             
}
