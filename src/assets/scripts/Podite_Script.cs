/*
 * Controls one minion of the plant boss: it turns toward the player and fires while awake, and
 * faces its sleepTarget offset while asleep. StartFight wakes it and makes it hurtable; fireballs
 * take hearts only while it is both awake and hurtable. The hit that empties them wakes the boss,
 * reports the death order and puts this minion to sleep, and while the boss is awake the minions
 * are unhurtable.
 */
using UnityEngine;
using System;

public class Podite_Script : MonoBehaviour 
{
	private Game_Data gameData;
	
	/// <summary>
	/// Cap on degrees turned per frame in Update, not scaled by frame time.
	/// </summary>
	public float speed = 100.0f;
	public float animSpeed = 0.5f;
	public float angleModifier;
	private float lastRotate = 0;
	
	private bool canShoot = true;
	
	public Vector2 sleepTarget = new Vector2(0,0);
	
	public BigPod_Script bossPod;
	public PackedSprite mySprite;
	public GameObject TheBullet;
	
	public float initialDelay = 0;
	private float myDelay     = 0;
	
	public float ShootSpeed     = 5.0f;
	public float shootMultiplier = 1.5f;
	private float ShootTimer    = 0;
	
	public Vector2 knockBack = new Vector2(0,1);
	private bool initialStart=false;
	
	public Life_Point_Collection myHearts;
	
	public bool revereseKnockbackX;
	
	public ParticleSystem deathParticles;
	
	
	 
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

	}
	
	// Use this for initialization
	void Start () 
	{
		OnEnable();
	}
	 
	void Reset()
	{
		myDelay     = initialDelay;
		ShootTimer  = animSpeed;		
		TheBullet.SetActive(false);
		
		ShootTimer  = animSpeed;
		canShoot    = true;

		// Uses the negated offset, as Update does with the podite-minus-player vector; sleepTarget
		// (1,0) gives atan2(0,-1), 180 degrees, plus angleModifier.
		float tarX = -sleepTarget.x;
		float tarY = -sleepTarget.y;
		float rotateAngle = Mathf.Atan2(tarY, tarX);
		float angleDegrees = ((rotateAngle * 180) / Mathf.PI) + angleModifier;
		
		gameObject.transform.eulerAngles = new Vector3(0,0,angleDegrees);
		lastRotate = angleDegrees;
		
		myHearts.Reset();
		// Podites start asleep with full hearts until StartFight wakes them.
		SetCanShoot(false);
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
		GameObject bullet = Instantiate(TheBullet, TheBullet.transform.position, TheBullet.transform.rotation) as GameObject;
		
		bullet.SetActive(true);
		
		// The clone goes under the podite's parent, so its motion does not follow the podite's
		// rotation.
		bullet.transform.parent = gameObject.transform.parent;
		bullet.transform.position = TheBullet.transform.position;
		
		Vector3 target = (gameData.thePlayer.transform.position-gameObject.transform.position);
		
		target.Normalize();
		
		target.z = 0;
		
		// The bullet type is picked by component name; only the green plant bullet also receives
		// knockBack, and a template with none of the three prints an error and gets no velocity.
		if(bullet.GetComponent("GreenPlant_EnemyBullet")!=null)
		{
			bullet.GetComponent<GreenPlant_EnemyBullet>().SetVelocity((target*ShootSpeed),knockBack);
		}
		else
		if(bullet.GetComponent("Exploding_EnemyBullet")!=null)
		{
			bullet.GetComponent<Exploding_EnemyBullet>().SetVelocity((target*ShootSpeed));
		}
		else
		if(bullet.GetComponent("NonExploding_EnemyBullet")!=null)
		{
			bullet.GetComponent<NonExploding_EnemyBullet>().SetVelocity((target*ShootSpeed));
		}
		else
		{
			print("bossPod minion bullet error");
		}		
    }
	 
	
	void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.tag=="Player" )
		{
			if(!canShoot)
				return;
			
			// Knockback is scaled by 10; with knockBack (0.5,1), a contact left of the player's
			// centre gives (-5,10), otherwise (5,10).
			if(revereseKnockbackX)
			{
				if(collision.contacts[0].point.x<collision.gameObject.transform.position.x)
				{
					collision.gameObject.GetComponent<Rigidbody>().velocity = new Vector2(-knockBack.x*10,knockBack.y*10);
				}
				else
				{
					collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack*10;
				}
			}
			else
			{
				collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack*10;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{	
		if (collider.gameObject.tag == "Fireball") 
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			
			// The fireball is always consumed; asleep podites ignore it further, while awake ones
			// play the particles even when not hurtable.
			if(!canShoot)
				return;
				
			deathParticles.Clear();
			deathParticles.Play();
				
			if(plantCanBeHurt)
			{
				myHearts.MinusHealth();
				
				if(myHearts.IsDead())
				{
					bossPod.SetCanShoot(true);
					bossPod.PlantDead(this);
					
					SetCanShoot(false);
				}
			}		
		}
	}
	
	private bool plantCanBeHurt=false;
	public void SetCanBeHurt(bool canBeHurt)
	{
		// A dead podite ignores vulnerability changes, so waking and sleeping the boss never
		// revives it.
		if(myHearts.GetHealth()==0)
			return;
		
	
		plantCanBeHurt = canBeHurt;
		if(!canBeHurt)
		{
			myHearts.Hide();
		}
		else
		{
			myHearts.Reset();
			myHearts.Show();
		}
		
		// In the boss's ChallengeMode only vulnerability changes, so minions keep their shooting
		// state.
		if(!bossPod.ChallengeMode)
		{
			SetCanShoot(canBeHurt);
		}	
	}
	
	public void SetCanShoot(bool canStillShoot)
	{
		if(gameObject.GetComponent<BoxCollider>()!=null)
		{
			// The box collider is enabled only while the podite is asleep.
			gameObject.GetComponent<BoxCollider>().enabled = !canStillShoot;
		}
		
		canShoot = canStillShoot;
		
		if(!canStillShoot)
		{
			myHearts.Hide();
			mySprite.PlayAnim("Sleep");
		}
		else
		{
			myHearts.Show();
			
			if(!myHearts.IsDead())
			{
				myHearts.Reset();
				mySprite.PlayAnim("Idle");	
			}
		}
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{		
		if(!canShoot)
		{	
			myHearts.Hide();
		}
		
		float tarX =0;
		float tarY =0;
			
		if(canShoot)
		{
			tarX = transform.position.x - gameData.thePlayer.transform.position.x;
			tarY = transform.position.y - gameData.thePlayer.transform.position.y;
		}
		else
		{
			tarX = -sleepTarget.x;
			tarY = -sleepTarget.y;
		}
		
		float rotateAngle = Mathf.Atan2(tarY, tarX);
		float angleDegrees = ((rotateAngle * 180) / Mathf.PI) + angleModifier;		
		
		// The turn cap applies only when the gap is under 180 degrees, so jumps across the Atan2
		// wrap pass unclamped; lastRotate 10, target 150, speed 20 gives 30.
		if(Mathf.Abs(angleDegrees - lastRotate)<180)
		{
			if(angleDegrees > lastRotate+speed)
			{
				angleDegrees = lastRotate+speed;
			}
			if(angleDegrees < lastRotate-speed)
			{
				angleDegrees = lastRotate-speed;
			}
		}
	
		lastRotate = angleDegrees;
		
		gameObject.transform.eulerAngles = new Vector3(0,0,angleDegrees);
		
		if(!canShoot)	
			return;
		
		// initialDelay, loaded by Reset, holds off the first shot cycle.
		if(myDelay>0)
		{
			myDelay-=gameData.GetDelta();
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
		
		Shoot();
		
		// The next wind-up is animSpeed times shootMultiplier, 0.75 s at the defaults; at zero the
		// Shoot animation starts and the following frame fires.
		ShootTimer = animSpeed*shootMultiplier;
	}
	
	void OnDrawGizmos()
	{	
		Gizmos.color = Color.yellow;
		
		// Marks the sleep target with a cross, then clamps each knockBack component of the
		// serialized field to [-1, 1] and draws it from the collider centre.
		Vector3 vec = gameObject.transform.position;
		vec.x += sleepTarget.x;
		vec.y += sleepTarget.y;
		
        Gizmos.DrawLine(new Vector3(vec.x-0.25f,vec.y-0.25f,0), new Vector3(vec.x+0.25f,vec.y+0.25f,0));
        Gizmos.DrawLine(new Vector3(vec.x+0.25f,vec.y-0.25f,0), new Vector3(vec.x-0.25f,vec.y+0.25f,0));
		
		Gizmos.color = Color.yellow;
		
		if(knockBack.x>1)
		{
			knockBack = new Vector2(1,knockBack.y);	
		}
		if(knockBack.x<-1)
		{
			knockBack = new Vector2(-1,knockBack.y);	
		}
		
		if(knockBack.y>1)
		{
			knockBack = new Vector2(knockBack.x,1);	
		}
		if(knockBack.y<-1)
		{
			knockBack = new Vector2(knockBack.x,-1);	
		}
		
		Gizmos.DrawLine( GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.center+new Vector3(knockBack.x,knockBack.y,0));
	} 
             
}
