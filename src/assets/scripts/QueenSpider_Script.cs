/*
 * Runs the queen spider boss fight as a cycle of moving, shooting and idling around three webs.
 * After FightStarted, the spider moves to the current web's attack point, fires a volley of aimed
 * bullets, then moves to that web's idle point, where the web's hearts are shown. If the web is
 * destroyed through WebAttacked the spider sulks, then heads to the next web's attack point; if
 * the idle wait runs out it returns to attack the same web. WebsAlive picks the web, and at zero
 * the spider goes to the death spot and the kill is recorded. Every position field is an offset
 * from the parent transform.
 */
using System;
using UnityEngine;

public class QueenSpider_Script : MonoBehaviour
{
	private Game_Data gameData;

	public GameObject TheBullet;
	public LightExplosion myLight;

	public PackedSprite myBody;
	public PackedSprite myHead;

	public WebTarget_Script Web1;
	public WebTarget_Script Web2;
	public WebTarget_Script Web3;

	/// <summary>
	/// bufferTime is the wait before each shot at an attack point, and three times it is the length
	/// of both the idle wait and the sad pause; with 7.5 those last 22.5 in delta units.
	/// </summary>
	public float bufferTime = 7.5f;
	public float ShootSpeed = 5;
	public float mySpeed = 0.5f;
	/// <summary>
	/// rotationSpeed is both the degrees turned per frame, not scaled by delta, and the tolerance
	/// around the target angle.
	/// </summary>
	public float rotationSpeed = 4;

	/// <summary>
	/// This and each position field below is an offset from the parent's position, paired with a Z
	/// rotation in degrees.
	/// </summary>
	public Vector3 StartingPos;
	public int StartingPosRotation;

	public Vector3 Web1Attack;
	public int Web1Attack_Rotation;
	public Vector3 Web1Idle;
	public int Web1Idle_Rotation;

	public Vector3 Web2Attack;
	public int Web2Attack_Rotation;
	public Vector3 Web2Idle;
	public int Web2Idle_Rotation;

	public Vector3 Web3Attack;
	public int Web3Attack_Rotation;
	public Vector3 Web3Idle;
	public int Web3Idle_Rotation;

	public Vector3 DeathLocation;
	public int DeathLocation_Rotation;

	private float sadTimer = 0;

	/// <summary>
	/// When ticked, the next gizmo draw copies the spider's current offset from its parent into
	/// currentPos and clears the tick.
	/// </summary>
	public bool showCurrentPos = false;
	public Vector3 currentPos = new Vector3(0,0,0);

	public string FirstWeb_Text = "SpiderBoss_FirstWeb";
	public string DeadSpider_Text = "SpiderBoss_Dead";

	private float ShootTimer = 0;
	private float IdleTimer = 0;
	/// <summary>
	/// MoveToIdle chooses the idle point or the attack point in MoveSpider, the turning direction
	/// in Update, and what FinishedMoving does on arrival.
	/// </summary>
	private bool MoveToIdle = true;

	private bool initialStart = false;

	/// <summary>
	/// Counts down from 3 as webs fall and selects the points used: 3 for Web1, 2 for Web2, 1 for
	/// Web3, 0 for the death location.
	/// </summary>
	private int WebsAlive = 3;

	private int bulletsToShoot = 0;

	private Vector3 movementLocation;
	public int movementRotation;

	private bool movingSpider = false;
    private Vector3 myMovement;

	private bool fightStarted = false;

    public Vector2 knockBack = new Vector2(0,1);

	void Start()
	{
		// The first OnEnable only sets initialStart, so this call is the one that runs Reset once
		// Awake has found gameData; later enables reset directly.
		OnEnable();
	}

	private void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		// Awake parks the spider at Web1's attack point; Reset later moves it to StartingPos.
		gameObject.transform.position = gameObject.transform.parent.gameObject.transform.position + Web1Attack;
		gameObject.transform.eulerAngles = new Vector3(0,0,Web1Attack_Rotation);
	}

	void Reset()
	{
		// Returns the fight to its opening state. ShowHearts(false) also deactivates a web's
		// object, so all three webs end inactive, Web1 included. The spider sits at StartingPos,
		// the template bullet is inactive, and volleys are 5 bullets, 10 in challenge mode.
		ShootTimer = bufferTime;
		IdleTimer = 0;
		WebsAlive = 3;
		TheBullet.SetActive(false);
		ShootTimer = bufferTime * 2;
		sadTimer = 0;
		movingSpider = false;
		MoveToIdle = false;

		myBody.PlayAnim("Idle");
		myHead.PlayAnim("Idle");
		myLight.gameObject.SetActive(false);

		Web1.gameObject.SetActive(true);
		Web1.ShowHearts(false);
		Web2.gameObject.SetActive(false);
		Web2.ShowHearts(false);
		Web3.gameObject.SetActive(false);
		Web3.ShowHearts(false);

		gameObject.transform.position = gameObject.transform.parent.gameObject.transform.position + StartingPos;
		gameObject.transform.eulerAngles = new Vector3(0,0,StartingPosRotation);

		bulletsToShoot = 5;
		if(gameData.inChallengeMode) bulletsToShoot *= 2;

		// Zeroing the player's shot count here makes the achievement check count only shots fired
		// during this fight.
		gameData.thePlayer.bulletsShotThisRoom = 0;
	}

	public void FightStarted()
	{
		if(gameData.inChallengeMode) gameData.DataRecord("ChallengeSpider_Start");
		else gameData.DataRecord("NormalSpider_Start");

		Reset();
		fightStarted = true;
		// Reset left MoveToIdle false, so this sends the spider to Web1's attack point.
		MoveSpider();
	}

	void OnEnable()
	{
		if (!initialStart)
		{
			initialStart = true;
			return;
		}
		Reset();
	}

	void Shoot()
	{
		// Clones the inactive template bullet at the template's own position, activates the clone
		// and parents it to the spider's parent.
		GameObject bullet = Instantiate (TheBullet, TheBullet.transform.position, TheBullet.transform.rotation) as GameObject;
		bullet.SetActive(true);
		bullet.transform.eulerAngles = Vector3.zero;
		bullet.transform.parent = gameObject.transform.parent.transform;
		Vector3 myDir = Vector3.zero;
		myDir.x = gameData.thePlayer.transform.position.x - bullet.gameObject.transform.position.x;
		// Aims half the player's Y scale above the player's position; a player at y 4 with scale y
		// 2 is aimed at y 5.
		myDir.y = (gameData.thePlayer.transform.position.y + (gameData.thePlayer.transform.localScale.y * 0.5f)) - bullet.gameObject.transform.position.y;
		// z is still zero from Vector3.zero, so the normalised vector has length 1 in the XY plane
		// and the bullet moves at exactly ShootSpeed.
		myDir.Normalize();
		myDir.z = 0;
		bullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(myDir * ShootSpeed);

		ShootTimer = bufferTime;

		bulletsToShoot -= 1;
		// The last bullet of the volley sends the spider to the current web's idle point.
		if(bulletsToShoot == 0)
		{
			MoveToIdle = true;
			MoveSpider();
		}
	}

	void MoveSpider()
	{
		// Active webs show hearts only when the spider heads to idle, and a web takes damage only
		// while its hearts are shown; FinishedMoving shows the current web on arrival.
		if(MoveToIdle && !gameData.inChallengeMode) gameData.textFactory.DisplayText(FirstWeb_Text);
		if(Web1.gameObject.activeSelf) Web1.ShowHearts(MoveToIdle);
		if(Web2.gameObject.activeSelf) Web2.ShowHearts(MoveToIdle);
		if(Web3.gameObject.activeSelf) Web3.ShowHearts(MoveToIdle);

		if(WebsAlive == 0) myHead.PlayAnim("Sad");
		else myHead.PlayAnim("Idle");
		myBody.PlayAnim("Move");

		movingSpider = true;
		if(WebsAlive == 3)
		{
			if(!MoveToIdle)
			{
				movementRotation = Web1Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web1Attack;
			}else{
				movementRotation = Web1Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web1Idle;
			}
		}else if(WebsAlive == 2)
		{
			if(!MoveToIdle)
			{
				movementRotation = Web2Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web2Attack;
			}else{
				movementRotation = Web2Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web2Idle;
			}
		}else if(WebsAlive == 1)
		{
			if(!MoveToIdle)
			{
				movementRotation = Web3Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web3Attack;
			}else{
				movementRotation = Web3Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web3Idle;
			}
		}else if(WebsAlive == 0)
		{
			movementRotation = DeathLocation_Rotation;
			movementLocation = gameObject.transform.parent.gameObject.transform.position + DeathLocation;
			// With no webs left, the light is switched on and set exploding; in challenge mode it
			// is also given the next room to go to.
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			if(!gameData.inChallengeMode)
			{
				gameData.DataRecord("NormalSpider_Killed");
				//---------------------//
				// Final boss spider done, normal mode
				//---------------------//
				gameData.textFactory.DisplayText(DeadSpider_Text);
				gameData.SaveFile().SetSpiderBossDead();
			}else{
				gameData.DataRecord("ChallengeSpider_Killed");
				myLight.NextLocation("ROOM_A35_JELLYBOSS", "ChallengeStart");
			}
			// Since Reset zeroed the count, 9 or fewer shots over the whole fight earns the
			// achievement.
			if(gameData.thePlayer.bulletsShotThisRoom <= 9)
			{
				gameData.DataRecord("Achievement_SpiderBoss");
				AchievementManager.GetAchievement(AchID.Achievement_SpiderBoss);
				gameData.textFactory.ClearAfterCurrent();
				gameData.CreatePopup("Defeated the Spider Boss using less than 10 bullets!\nAchievement Unlocked!", "Achievement_SpiderBoss");
			}
		}

		// The direction is fixed here from the current position, and Update moves along it without
		// recomputing it.
		myMovement = movementLocation - gameObject.transform.position;
		myMovement.Normalize();
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();				
		}
	}

	void OnCollisionEnter(Collision collision)
	{
        if (collision.gameObject.tag == "Fireball")
        {
            collision.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
        }
    }

	public void WebAttacked()
	{
		// Called by a web target when its hearts run out. It cancels idling and shooting and
		// starts a sad pause of three bufferTimes. Update waits that out before MoveSpider heads
		// for the next web's attack point, or the death spot when none remain.
		WebsAlive -= 1;
		IdleTimer = 0;
		sadTimer = bufferTime * 3;
		myHead.PlayAnim("Sad");
		movingSpider = true;
		ShootTimer = 0;
	}

	void Update()
	{
		// Update handles one phase per frame, in this priority: sad pause, idle wait, movement,
		// then shooting, each returning early.
		if(!fightStarted) return;

		if(sadTimer > 0)
		{
			sadTimer -= gameData.GetDelta();
			if(sadTimer <= 0)
			{
				MoveToIdle = false;
				MoveSpider();
				myHead.PlayAnim("Idle");
			}
			return;
		}

		if(IdleTimer > 0)
		{
			IdleTimer -= gameData.GetDelta();
			if(IdleTimer <= 0)
			{
				MoveToIdle = false;
				myBody.PlayAnim("Move");
				MoveSpider();
			}
			return;
		}

		if(movingSpider)
		{
			bool moved = false;
			bool rotated = false;

            float distToEnd = Vector3.Distance(gameObject.transform.position, movementLocation);
            // Steps only while the remaining distance exceeds one step length, the distance from
            // the target to a point one step back. With speed 0.5 and delta 0.02 the step is 0.01,
            // so at 0.008 away the spider counts as arrived without snapping.
            if(distToEnd > Vector3.Distance(movementLocation - ((myMovement * mySpeed) * gameData.GetDelta()), movementLocation))
			{
                // With no webs left the spider travels 1.5 times faster to the death spot.
                if (WebsAlive == 0)
                {
                    gameObject.transform.position += ((myMovement * mySpeed * 1.5f) * gameData.GetDelta());
                }
                else
                {
                    gameObject.transform.position += ((myMovement * mySpeed) * gameData.GetDelta());
                }
				distToEnd = Vector3.Distance(gameObject.transform.position, movementLocation);
			}else{
				moved = true;
			}

			// The angle counts as reached when the truncated Z angle is within rotationSpeed
			// degrees of the target; a target of 90 with speed 4 accepts 86 to 94.
			if(	movementRotation + rotationSpeed >= (int)gameObject.transform.eulerAngles.z && movementRotation - rotationSpeed <= (int)gameObject.transform.eulerAngles.z)
			{
				rotated = true;
			}else{
				// Turns with increasing Z toward idle points and the death spot, and with
				// decreasing Z toward attack points.
				if(MoveToIdle || WebsAlive == 0) gameObject.transform.eulerAngles += new Vector3(0,0,rotationSpeed);
				else gameObject.transform.eulerAngles -= new Vector3(0,0,rotationSpeed);

				// Once a step lands within tolerance, the angle is set exactly to the target.
				if(	movementRotation + rotationSpeed >= (int)gameObject.transform.eulerAngles.z && movementRotation - rotationSpeed <= (int)gameObject.transform.eulerAngles.z)
				{
					gameObject.transform.eulerAngles = new Vector3(0,0,movementRotation);
				}
			}

			// Position and angle must both be done before FinishedMoving runs.
			if(rotated && moved)
			{
				FinishedMoving();
			}
			return;
		}
		if(MoveToIdle) return;

		// Shooting needs both a running timer and bullets left; each Shoot sets the timer back to
		// bufferTime.
		if(ShootTimer > 0 && bulletsToShoot > 0)
		{
			ShootTimer -= gameData.GetDelta();
			if(ShootTimer <= 0)
			{
				myHead.PlayAnim("Shoot");
				Shoot();
			}
			return;
		}
	}

	void FinishedMoving()
	{
		// At an idle point, shows the current web's hearts and starts an idle wait of three
		// bufferTimes. At an attack point, arms a fresh volley of 5 bullets, 10 in challenge mode,
		// with the first shot after bufferTime.
		if(MoveToIdle)
		{
			if(WebsAlive == 3) Web1.ShowHearts(true);
			else if(WebsAlive == 2) Web2.ShowHearts(true);
			else if(WebsAlive == 1) Web3.ShowHearts(true);
			IdleTimer = bufferTime * 3;
		}else{
			ShootTimer = bufferTime;
			bulletsToShoot = 5;
			if(gameData.inChallengeMode) bulletsToShoot *= 2;
		}
		movingSpider = false;
		myBody.PlayAnim("Idle");
	}

	void OnDrawGizmos()
	{
		// Draws the editor markers: white for the start, red for attack points, yellow for idle
		// points, green for webs, cyan lines linking them, the death spot, and a line along
		// knockBack times 3.
		if(showCurrentPos)
		{
			currentPos = gameObject.transform.position - gameObject.transform.parent.gameObject.transform.position;
			showCurrentPos = false;
		}

		Gizmos.color = Color.white;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + StartingPos, 0.5f);

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web1Attack, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web2Attack, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web3Attack, 0.5f);

		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web1Idle, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web2Idle, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web3Idle, 0.5f);

		Gizmos.color = Color.green;
		Gizmos.DrawSphere((Web1.gameObject.transform.position), 0.5f);
		Gizmos.DrawSphere((Web2.gameObject.transform.position), 0.5f);
		Gizmos.DrawSphere((Web3.gameObject.transform.position), 0.5f);

		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web1Attack, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web1Attack, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		Gizmos.DrawLine(Web1.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web2Attack, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web2Attack, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		Gizmos.DrawLine(Web2.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web3Attack, gameObject.transform.parent.gameObject.transform.position + Web3Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web3Attack, gameObject.transform.parent.gameObject.transform.position + Web3Idle);
		Gizmos.DrawLine(Web3.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web3Idle);

		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + DeathLocation, 0.5f);
        // knockBack's components are clamped to the range -1 to 1 each time gizmos are drawn.
        if (knockBack.x > 1) knockBack.x = 1;
        if (knockBack.x < -1) knockBack.x = -1;
        if (knockBack.y > 1) knockBack.y = 1;
        if (knockBack.y < -1) knockBack.y = -1;
        Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0) * 3);
	}
}
