/*
 * Drives the player character by turning touch or keyboard input into jumps, fireball shots and
 * horizontal moves, which are then applied each frame through a Rigidbody and raycasts. The input
 * methods set flags and timers (grounded, doubleJump, myJumpDelay, dashTimer, myShootDelay).
 * Update counts those timers down, and LateUpdate uses them when it resizes the body, applies
 * buoyancy, moves the transform, checks for ground and picks the idle animation. Game_Data, found
 * by name in Awake, supplies the move direction, delta time, save-file abilities and the
 * challenge-mode flag, and is called back for respawn, pause and freezing. SetNewRoom places the
 * player at a door and resets per-room state, while afterShockText carries an electrocution
 * through several LateUpdate frames.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
	Game_Data gameData;
	
	/// <summary>
	/// Shared by all instances and looked up lazily in Update by the name Interface(Clone); only
	/// the keyboard path uses it, to mirror key states on the interface.
	/// </summary>
	static TheInterface theInterface = null;
	
	public PackedSprite playerSprite;
	
	public Room_Info currentRoom;
	
	public Room_Info roomPrefab;
	
	public GameObject currentDoor;
	
	public PackedSprite ElectricBlast;
	
	public Life_Point_Collection myHearts;
	
	public GameObject Fireball_Prefab;
	
	
	/// <summary>
	/// True only when the current room's effect is HALFSIZE; LateUpdate then halves the player's
	/// scale and Shoot halves each fireball's scale.
	/// </summary>
	bool halfSize = false;
	
	public float moveSpeed = 4f;
	public float jumpHeight = 10f;
	public float doubleJumpHeight = 10f;
	public float shootSpeed = 5f;
	public float ShootDelay = .5f;
	public float jumpDelay = .25f;
	/// <summary>
	/// Dash state: releasing a move button sets it to dashTimeNeeded, and pressing the same
	/// direction while it is still positive sets it to 10. LateUpdate doubles speed while it
	/// exceeds twice dashTimeNeeded, so with the default of 1 the dash lasts until Update counts it
	/// below 2 or the button is released.
	/// </summary>
	public float dashTimer;
	
	public bool doubleJump = true;
	 
	bool swimming = false;
	
	/// <summary>
	/// Late-jump window, set to jumpDelay on leaving the ground or a slope and counted down in
	/// LateUpdate; while it is positive, JumpButton still allows a ground jump.
	/// </summary>
	public float myJumpDelay = 0f;
	private float myShootDelay = 0f;
	[HideInInspector()] public bool overrideAnimations = false;
	
	Transform thisTransform;
	Vector3 raycastDir = Vector3.down;
	
	bool moving = false, movingLeft = false, movingRight = false;
	 
	float baseMoveSpeed;
	
	DIRECTION lastDashDir = DIRECTION.NONE;
	public float dashTimeNeeded = 1f;
	
	bool fireKeyHeld = false;

	public bool grounded = false;
	
	float movement = 0f;
	
	/// <summary>
	/// Electrocution state read by LateUpdate: empty means idle, and any other text is shown once
	/// the blast ends ("null" shows nothing). It then becomes "_RemoveGravity" or "_Unfreeze" as a
	/// follow-up state, or goes back to empty.
	/// </summary>
	string afterShockText = string.Empty;
	
	int currentChallengeHealth = 3;
	
	[HideInInspector()] public ROOMEFFECT forcedEffect;
	
	public ParticleSystem spawnParticles;
	
	public bool SetStartPosition = false;
	public Vector2 StartPosition = new Vector2(0f,0f);
	
	/// <summary>
	/// Counts down while hearts are shown after entering dangerous liquid; each time it reaches
	/// zero, PlayerDied is called and it restarts at 2 seconds.
	/// </summary>
	float bossLiquidTimer = 0f;
	/// <summary>
	/// Vector3.zero doubles as the not-frozen value; any other value pins the player there in every
	/// LateUpdate and skips the rest of that frame.
	/// </summary>
	[HideInInspector()] public Vector3 frozenPos = Vector3.zero;
	
	[HideInInspector()] public int bulletsShotThisRoom = 0;
	
	bool onSlope = false; 

	Vector3 lastVelocity = Vector3.zero;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	public void Electrocute(string afterText)
	{
		ElectricBlast.gameObject.SetActive(true);
		ElectricBlast.PlayAnim(0);
		afterShockText = afterText;
		
		// An empty text would read as idle in LateUpdate, so it becomes "null", which still runs
		// the post-shock launch but displays nothing.
		if (afterShockText == string.Empty)
		{
			afterShockText = "null";
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Brick_SlantedRight")
		{
			onSlope = true;			
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == "Brick_SlantedRight")
		{
			onSlope = false;		
			myJumpDelay = jumpDelay;	
		}   
	}
	
	public void FreezePosition()
	{
		frozenPos = thisTransform.position;
	}
	
	public void UnFreezePosition()
	{
		frozenPos = Vector3.zero;
	}
	
	void Start ()
	{
		thisTransform = transform;
	}
	
	public void ActivatePlayer()
	{
		gameObject.SetActive(true);
		spawnParticles.gameObject.SetActive(false);
		thisTransform = transform;
		playerSprite.gameObject.SetActive(true);
		ElectricBlast.gameObject.SetActive(false);
		myHearts.gameObject.SetActive(false);
	}
	
	public void RespawnParticles()
	{
		// In challenge mode this returns before anything runs, so the sprite, freeze and pause
		// states are left as they are.
		if (gameData.inChallengeMode)
		{
			return;
		}
		
		spawnParticles.gameObject.SetActive(true);
		spawnParticles.Clear();
		spawnParticles.Play();
		
		gameData.thePlayer.playerSprite.gameObject.SetActive(true);
		
		gameData.FreezePlayer(false);
		
		gameData.PauseGame(false);
	}
	
	public void SetRoomEffect()
	{
		ROOMEFFECT roomEffect = currentRoom.myRoomEffect;
		
		halfSize = roomEffect == ROOMEFFECT.HALFSIZE;
		
		forcedEffect = roomEffect;
	}
	
	public void JumpButton(bool touched)
	{
		if (!gameData.CanMove())
		{
			return;
		}		
		
		if (touched)
		{	
			onSlope = false;	
			
			// While swimming with the WATER spell, or in challenge mode, every press sets a
			// full-height upward velocity, so swim jumps repeat without using the double jump.
			if (swimming && (gameData.SaveFile().HasSpell("WATER") || gameData.inChallengeMode))
			{
				rigidbody.velocity = new Vector3(0f, jumpHeight, 0f);
				AnimateJump();
				grounded = false;
			}
			else if (grounded || myJumpDelay > 0f)
			{
				// Jump level 0 outside challenge mode gives a third of the height: jumpHeight 10
				// sets an upward velocity of about 3.33.
				if(gameData.SaveFile().GetJumpLevel() == 0 && gameData.inChallengeMode == false)
				{
					rigidbody.velocity = new Vector3(0, jumpHeight/3, 0);
				}
				else
				{
					rigidbody.velocity = new Vector3(0f, jumpHeight, 0f);
				}
				
				grounded = false;
				myJumpDelay = 0f;
				AnimateJump();
				
				// False means the air jump is still available; the air branch below also needs
				// jump level 2 or more, or challenge mode.
				doubleJump = false;
			}
			else if (doubleJump == false)
			{
				if (gameData.SaveFile().GetJumpLevel() > 1 || gameData.inChallengeMode == true)
				{
					doubleJump = true;
					myJumpDelay = 0f;
					rigidbody.velocity = new Vector3(0f, doubleJumpHeight, 0f);
					AnimateJump();
				}
			}
		}
	}
	
	public void FireButton(bool touched)
	{
		if (!gameData.CanMove())
		{
			return;
		}
		
		if (touched)
		{
			Shoot();			
		}
	}
	
	void Shoot()
	{
		if(isStone) { return; }
		
		if (myShootDelay <= 0f)
		{
			if (gameData.SaveFile().GetWandLevel() > 0 || gameData.inChallengeMode == true)
			{
				if (gameData.inChallengeMode == false)
				{
					// Below wand level 3 outside challenge mode, nothing is fired while swimming
					// with the Water spell.
					if (gameData.SaveFile().GetWandLevel() < 3)
					{
						if (gameData.SaveFile().HasSpell("Water") && swimming)
						{
							return;
						}
					}
				}
				
				GameObject fireball = null;
				
				Vector3 shootPos = gameObject.transform.position;	
				
				fireball = Instantiate(Fireball_Prefab, shootPos, gameObject.transform.rotation) as GameObject;
				
				if (gameData.inChallengeMode == false)
				{
					fireball.GetComponent<Fireball_Script>().SetLevel(gameData.SaveFile().GetWandLevel());
				}
				else
				{
					fireball.GetComponent<Fireball_Script>().SetLevel(3);
				}
				
				// Parenting to the room means that destroying the room's object in
				// DestroyCurrentRoom also destroys its fireballs.
				fireball.transform.parent = currentRoom.transform;
				
				Vector3 fireballSpeed;

				// Positive x scale means facing left (LateUpdate makes it positive for a negative
				// moveDir), so the fireball gets negative speed and a mirrored sprite.
				if (gameObject.transform.localScale.x > 0f)
				{
					fireballSpeed = new Vector3(-shootSpeed, 0f, 0f);
					shootPos += new Vector3(-0.5f, 0f, 0f);
					fireball.transform.localScale = new Vector3(-fireball.transform.localScale.x, fireball.transform.localScale.y, fireball.transform.localScale.z);
				}
				else
				{
					fireballSpeed = new Vector3(shootSpeed, 0f, 0f);
					shootPos += new Vector3(	0.5f, 0f, 0f);
				}
				
				// A shrunk player's fireball is halved and a half-size room halves it again, so
				// both together give a quarter of the prefab scale.
				if (Mathf.Abs(gameObject.transform.localScale.x) == 0.5f)
				{
					fireball.transform.localScale /= 2f;
				}
					
				if (halfSize)
				{
					fireball.transform.localScale /= 2f;
				}
				
				fireball.GetComponent<Fireball_Script>().SetVelocity(fireballSpeed);
				
				myShootDelay = ShootDelay;
				
				bulletsShotThisRoom++;
			}
		}
	}
		
	public void MoveButton(bool touched, DIRECTION dir)
	{
		// A release is handled even when the player can't move: it remembers the walking
		// direction, clears both directions and restarts the dash window.
		if (touched == false)
		{
			if (movingLeft == true)
			{
				lastDashDir = DIRECTION.LEFT;
			}
			else if (movingRight == true)
			{
				lastDashDir = DIRECTION.RIGHT;
			}
			
			movingLeft = false;
			movingRight = false;
			dashTimer = dashTimeNeeded;
			
			return;
		}
		

		if (gameData.CanMove())
		{
			if (dir == DIRECTION.LEFT)
			{
				// A second press in the same direction while the window is open sets the timer to
				// 10, above twice the default dashTimeNeeded, and LateUpdate treats that as
				// dashing.
				if (dashTimer > 0f && lastDashDir == DIRECTION.LEFT) 
				{
					dashTimer = 10f;
				}
				
				if (movingLeft == false)
				{	
					movingLeft = true;
					movingRight = false;
					AnimateWalk();
				}
			}
			else if (dir == DIRECTION.RIGHT)
			{
				if (dashTimer > 0f && lastDashDir == DIRECTION.RIGHT) 
				{
					dashTimer = 10f;
				}
				
				if (movingRight == false)
				{
					movingLeft = false;
					movingRight = true;
					AnimateWalk();
				}
			}
		}
	}
	  
	void Update()
	{
		// Velocity is clamped to ±10 on x and y, and the two-argument Vector3 sets z to 0 so the
		// body stays in the plane.
		if (gameObject.rigidbody.velocity.x > 10f)
		{
			gameObject.rigidbody.velocity = new Vector3(10f, gameObject.rigidbody.velocity.y);
		}
		else if (gameObject.rigidbody.velocity.x < -10f)
		{
			gameObject.rigidbody.velocity = new Vector3(-10f, gameObject.rigidbody.velocity.y);
		}

		if (gameObject.rigidbody.velocity.y > 10f)
		{
			gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, 10f);
		}
		else if (gameObject.rigidbody.velocity.y < -10f)
		{
			gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, -10f);
		}
		
		if (gameObject.rigidbody.velocity.z != 0f)
		{
			gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, gameObject.rigidbody.velocity.y);
		}
		
		if (myShootDelay > 0f)
		{
			myShootDelay -= gameData.GetDelta();
		}
		
		if (dashTimer > 0f && myShootDelay < 10f) 
		{
			dashTimer -= gameData.GetDelta();
		}
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		if (theInterface == null)
		{
			GameObject interfaceObject = GameObject.Find("Interface(Clone)");
			
			if (interfaceObject)
			{
				theInterface = interfaceObject.GetComponent<TheInterface>();
			}
		}
		
		// GetKeyDown gives one jump per press, while GetKey below only mirrors the held state.
		if (Input.GetKeyDown("z"))
		{
			JumpButton(true);
		}
			
		if (Input.GetKey("z"))
		{
			theInterface.jumpButton_Key(true);
		}
		else
		{
			theInterface.jumpButton_Key(false);
		}
		
		if (Input.GetKey("down"))
		{
			gameData.ShrinkButton(true);
			theInterface.shrinkButton_Key(true);
		}
		else
		{
			theInterface.shrinkButton_Key(false);
			gameData.ShrinkButton(false);
		}
			
		if (Input.GetKey("left"))
		{
			theInterface.leftArrow_Key(true);
			gameData.MoveButton(true, DIRECTION.LEFT);
		}
		else
		{
			theInterface.leftArrow_Key(false);
		}
		
		if (Input.GetKey("right"))
		{
			gameData.MoveButton(true, DIRECTION.RIGHT);
			theInterface.rightArrow_Key(true);
		}
		else
		{
			theInterface.rightArrow_Key(false);	
		}
		
		// When a move direction is still set but neither arrow key is held, a release is sent so
		// the movement stops.
		if (gameData.moveDir != 0)
		{
			if (!Input.GetKey("left") && !Input.GetKey("right"))
			{
				gameData.MoveButton(false, DIRECTION.LEFT);
			}
		}
		
		if (Input.GetKey("x") && fireKeyHeld == false)
		{
			fireKeyHeld = true;
			FireButton(true);
		}
		else if (!Input.GetKey("x") && fireKeyHeld == true)
		{
			fireKeyHeld = false;
			FireButton(false);
		}
		
		if (Input.GetKey("x"))
		{
			if (Application.isEditor || Application.isWebPlayer)
			{
				gameData.DoubleTextSpeed();	
			}
			
			theInterface.shootButton_Key(true);
		}
		else
		{
			if (Application.isEditor || Application.isWebPlayer)
			{
				gameData.NormalTextspeed();	
			}
			
			theInterface.shootButton_Key(false);
		}
		
		if (Input.GetKey("p"))
		{
			gameData.PauseGame(true);
			gameData.OpenPauseMenu();
		}
	}
	
	public void SetInWater(bool inWater, float newLevel, bool dangerous)
	{
		// Calls that don't change the swimming state return at once, so the water level is only
		// computed when entering or leaving water.
		if (swimming == inWater)
		{
			return;
		}
		
		if (inWater)
		{
			if (myHearts.gameObject.activeSelf && dangerous)
			{
				bossLiquidTimer = 2f;
			}
		}
		else if (inWater == false)
		{
			bossLiquidTimer = 0f;
		}
		
		if (inWater == false)
		{
			rigidbody.drag = 1f;
		}
		else if (inWater == true)
		{
			// Drag 5 in water applies only with the Water spell or in challenge mode; otherwise
			// drag keeps whatever value it already had.
			if (gameData.inChallengeMode || gameData.SaveFile().HasSpell("Water"))
			{
				rigidbody.drag = 5f;
			}
		}
		
		swimming = inWater;	

		// The float target sits above the surface by the player's height less 0.5: newLevel 3 with
		// scale y 1 gives 3.5.
		waterLevel = newLevel + thisTransform.localScale.y - .5f;
		waterLevelOffset = waterLevel;
		waterLevelOffsetUp = true;
	}
	
	float waterLevel = 0;
	float waterLevelOffset = 0f;
	bool waterLevelOffsetUp = true;
	float floatHeight = 0.1f;
	Vector3 buoyancyCentreOffset = new Vector3(0f,0f, 0f);
	public bool dropDown = false;
	float bounceDamp = .25f;
	
	public bool overrideMovement = false;
	
	public bool isStone = false;
	
	void AnimateWalk()
	{
		if (gameData.moveDir == 0)
		{
			return;
		}
		
		if(overrideAnimations == true) { return; }
		if(gameData.CanMove() == false) { return; }
		
		if (grounded)
		{
			playerSprite.PlayAnim("Left_Walk");
		}
		else
		{
			playerSprite.PlayAnim("Left_Jump");
		}
	}
	
	void AnimateJump()
	{
		if(overrideAnimations == true) { return; }

		playerSprite.PlayAnim("Left_Jump");
	}
	
	public void DestroyCurrentRoom()
	{
		if (currentRoom != null)
		{
			Destroy(currentRoom.gameObject);
		}
	}
	
	public void ActivateHearts()
	{
		myHearts.gameObject.SetActive(true);
		myHearts.Reset();
		// A value of 2 removes one heart from the reset set; a value of 1 passes both checks and
		// removes two.
		if (currentChallengeHealth < 3)
		{
			myHearts.MinusHealth();
		}
		
		if (currentChallengeHealth == 1)
		{
			myHearts.MinusHealth();	
		}
	}
	
	public void SetNewRoom(Room_Info theRoom, string theDoor)
	{
		bulletsShotThisRoom = 0;
		
		if (theRoom == null)
		{	
			theRoom = GameObject.Find("ROOM_A1").GetComponent<Room_Info>();
		}	

		currentRoom = theRoom;
		
		// When the room has no child with the door's name, the room object itself becomes the door
		// and the player spawns at its position.
		if (!currentRoom.transform.FindChild(theDoor))
		{
			currentDoor = theRoom.gameObject;
		}
		else
		{
			currentDoor = currentRoom.transform.FindChild(theDoor).gameObject;
		}
		
		currentRoom.ActivateRoom();
	
		if (theRoom.gameObject.name == "ROOM_A1_INTRO")
		{
			gameObject.collider.enabled = false;
			
			gameObject.rigidbody.useGravity = false;
		}
		else
		{
			gameObject.rigidbody.useGravity = true;
			gameObject.collider.enabled = true;
		}
		
		roomPrefab = theRoom;
		
		myHearts.gameObject.SetActive(false);
		
		gameData.FreezePlayer(false);
		// Leaving water first makes sure a later SetInWater(true) isn't skipped by that method's
		// no-change check.
		SetInWater(false, 0f, false);
		
		SetRoomEffect();
		
		if(gameData.inChallengeMode == false)
		{
			gameData.SaveFile().UpdateRoom(theRoom.gameObject.name, theDoor);
		}
		
		// The door type picks the spawn point; a door marked as in water re-enters water with
		// level 0, so waterLevel becomes scale y minus 0.5.
		if(currentDoor.GetComponent("Room_To_Room") != null)
		{
			currentDoor.GetComponent<Room_To_Room>().DisableDoorObject();
			gameObject.transform.position = currentDoor.GetComponent<Room_To_Room>().GetSpawnPoint();
			
			if(currentDoor.GetComponent<Room_To_Room>().inWater)
			{
				SetInWater(true, 0f, false);
			}
		}
		else if(currentDoor.GetComponent("Boss_Room_To_Room") != null)
		{
			currentDoor.GetComponent<Boss_Room_To_Room>().DisableDoorObject();
			gameObject.transform.position = currentDoor.GetComponent<Boss_Room_To_Room>().GetSpawnPoint();
			
			if(currentDoor.GetComponent<Boss_Room_To_Room>().inWater)
			{
				SetInWater(true, 0f, false);
			}
		} 
		else
		{
			gameObject.transform.position = currentDoor.transform.position;
		}
	}
	
	public void SetChallengeHealth(int hp)
	{
		currentChallengeHealth = hp;

		print(currentChallengeHealth);
	}
	
	public void Respawn()
	{
		gameData.Respawn();
		
		SetInWater(false, 0f, false);
		
		bulletsShotThisRoom = 0;
	}
	
	public void PlayerDied_NoLoss()
	{
		Respawn();

		gameData.textFactory.DisplayText("Glitch_Death");
	}
	
	public void PlayerDied()
	{	
		// Outside challenge mode, or with the Invincible spell, a death while the player can't
		// move is ignored; in challenge mode without that spell the check is skipped.
		if (gameData.SaveFile().HasSpell("Invincible") || gameData.inChallengeMode == false)
		{
			if (!gameData.CanMove())
			{
				return;
			}
		}
		
		// With hearts shown, each death costs one heart, and only the death that empties them goes
		// on to be recorded and respawned.
		if(myHearts.gameObject.activeSelf)
		{
			myHearts.MinusHealth();
			
			if (myHearts.IsDead() == false)
			{
				return;
			}
		}

		// The clone suffix is removed, so a death in ROOM_A3(Clone) is recorded as
		// DeathIn_ROOM_A3.
		gameData.DataRecord("DeathIn_" + currentRoom.gameObject.name.Replace("(Clone)",string.Empty));
		gameData.DataRecord("Deaths");
		
		if (!gameData.inChallengeMode)
		{
			gameData.SaveFile().PlayerDied();
		}
			
		Respawn();
	}
	
	public void TurnToStone()
	{
		isStone = true;	
			
		playerSprite.PlayAnim("Stone");
		
		transform.localScale = new Vector3(0.75f, 0.5f, 1f);
				
		Vector3 stoneGFX = transform.position;
		stoneGFX.y += 0.25f;
		playerSprite.transform.position = stoneGFX;
	}
	
	void LateUpdate ()
	{	
		// Once ElectricBlast is inactive, the collider is turned back on, any text is shown, the
		// player is thrown upward and the next state is chosen.
		if (afterShockText != string.Empty && afterShockText != "_RemoveGravity" && afterShockText != "_Unfreeze")
		{
			if (ElectricBlast.gameObject.activeSelf == false)
			{
				gameObject.collider.enabled = true;
				
				string unFreezeCheck = string.Empty;
				
				// A "_@Unfreeze" marker is stripped before display and asks for an unfreeze on
				// landing: "Shock_@Unfreeze" shows "Shock" and moves to "_Unfreeze", unless
				// gravity was off, which takes precedence.
				if (afterShockText.Contains("_@Unfreeze"))
				{
					unFreezeCheck = "_Unfreeze";
					
					afterShockText = afterShockText.Replace("_@Unfreeze", string.Empty);
				}

				if(afterShockText != "null")
				{
					gameData.textFactory.DisplayText(afterShockText);
				}
				
				if (gameObject.rigidbody.useGravity == false)
				{
					afterShockText = "_RemoveGravity";
				}
				else if (unFreezeCheck != string.Empty)
				{
					afterShockText = "_Unfreeze";
				}
				else
				{
					afterShockText = string.Empty;
				}
				
				gameObject.rigidbody.useGravity = true;
				
				// Horizontal speed is the difference of two draws in [0, jumpHeight/2]; with
				// jumpHeight 10 it lands between -5 and 5, most often near 0.
				gameObject.rigidbody.velocity = new Vector3(Random.Range(0f, jumpHeight / 2f) - Random.Range(0f, jumpHeight / 2f), jumpHeight, 0f);
				
				// dropDown stops the pause check below from holding the body still, so the launch
				// plays out; the return skips the rest of this frame.
				dropDown = true;
				
				return;
			}
		}
		else if (afterShockText == "_RemoveGravity")
		{
			if (Physics.Raycast(thisTransform.position, raycastDir, 0.5f, 1 << LayerMask.NameToLayer("Physics_Stop")))
			{
				afterShockText = string.Empty;
				
				gameObject.rigidbody.useGravity = false;
			}
		}
		else if (afterShockText == "_Unfreeze")
		{
			if (grounded)
			{
				gameData.FreezePlayer(false);
			
				afterShockText = string.Empty;
			}
		}

		// While the game is paused or the player can't move, and not dropping, the velocity is
		// stashed once and the body is held still with gravity off. The zero check keeps later
		// frames from overwriting the stash, and the next block restores it on the first free
		// frame.
		if (gameData.IsGamePaused() || !gameData.CanMove())
		{
			if (dropDown == false)
			{
				if (lastVelocity == Vector3.zero)
				{
					rigidbody.useGravity = false;
					lastVelocity = rigidbody.velocity;
					rigidbody.velocity = Vector3.zero;	
				}

				return;
			}
		}
		
		if (lastVelocity != Vector3.zero || rigidbody.useGravity == false)
		{
			rigidbody.useGravity = true;
			rigidbody.velocity = lastVelocity;
			lastVelocity = Vector3.zero;
		}
		
		if (overrideMovement == true)
		{
			return;
		}
		
		// The base size is ±0.5 when shrunk or forced by the SHRINK effect, and ±1 for a half-size
		// room alone, keeping the sign of x for facing. A half-size room then halves it, so shrunk
		// in a half-size room gives 0.25.
		if (gameData.shrunk == true && (gameObject.transform.localScale.x != 0.5f || gameObject.transform.localScale.x != -0.5f)
			|| halfSize == true
			|| forcedEffect == ROOMEFFECT.SHRINK
			)
		{		
			if (gameData.shrunk == false && forcedEffect != ROOMEFFECT.SHRINK)
			{				
				if (gameObject.transform.localScale.x < 0f)
				{
					gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
				}
				else
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
			else if (gameObject.transform.localScale.x < 0f)
			{
				gameObject.transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
			}
			else
			{
				gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			}
			
			if (halfSize == true)
			{
				gameObject.transform.localScale /= 2f;
			}
		}
		else if (gameData.shrunk == false)
		{
			// Growing back needs no forced shrink and no Physics_Stop hit within 0.5 above the
			// centre or one scale-width to either side, so the full-size body doesn't overlap a
			// ceiling.
			if (gameObject.transform.localScale.x != 1f)
			{	
				if (gameObject.transform.localScale.x != -1f)
				{
					if (forcedShrink == false)
					{
						if (!Physics.Raycast(thisTransform.position - new Vector3(thisTransform.localScale.x, 0f, 0f), Vector3.up, 0.5f, 1 << LayerMask.NameToLayer("Physics_Stop")))
						{
							if (!Physics.Raycast(thisTransform.position, Vector3.up, 0.5f, 1 << LayerMask.NameToLayer("Physics_Stop")))
							{
								if (!Physics.Raycast(thisTransform.position + new Vector3(thisTransform.localScale.x, 0f, 0f), Vector3.up, 0.5f, 1 << LayerMask.NameToLayer("Physics_Stop")))
								{
									if (gameObject.transform.localScale.x < 0f)
									{
										gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
									}
									else
									{
										gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
									}
									
									if (halfSize == true)
									{
										gameObject.transform.localScale /= 2f;
									}
									
									if(isStone == false)
									{
										// The regrown body is lifted by a quarter of its new
										// height, 0.25 at scale 1, except when stone.
										gameObject.transform.position += new Vector3(0f, gameObject.transform.localScale.y / 4f, 0f);
									}
								}
							}
						}
					}
				}
			}
		}
		
		if (frozenPos != Vector3.zero)
		{
			thisTransform.position = frozenPos;
			return;	
		}
		
		if (myHearts.gameObject.activeSelf && bossLiquidTimer > 0f)
		{
			bossLiquidTimer -= gameData.GetDelta();
			
			if (bossLiquidTimer <= 0f)
			{
				bossLiquidTimer = 2f;
				PlayerDied();
			}
		}

		// Buoyancy applies only when swimming without the Water spell outside challenge mode,
		// pushing the body toward waterLevelOffset instead of letting it swim.
		if (swimming == true && gameData.SaveFile().HasSpell("Water") == false  && gameData.inChallengeMode == false)
		{
			if (Mathf.Abs(waterLevelOffset) < Mathf.Abs(waterLevel - waterLevel / 5000f))
			{
				waterLevelOffsetUp = true;
			}
			else
			{
				waterLevelOffsetUp = false;
			}
			
			if (waterLevelOffsetUp)
			{
				waterLevelOffset += Mathf.Abs(waterLevel/40000f);
			}
			
			Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
			// forcePercent is 1 at the offset, 0 at floatHeight (0.1) above it, and grows below
			// it: 0.05 below gives 1.5. The uplift is minus gravity times that value less a
			// quarter of the vertical speed.
			float forcePercent = 1f - ((actionPoint.y - waterLevelOffset) / floatHeight);
			
			if (forcePercent > 0)
			{
				Vector3 uplift = -Physics.gravity * (forcePercent - rigidbody.velocity.y * bounceDamp);
				
				rigidbody.AddForceAtPosition(uplift, actionPoint);   
			}
		}
		
		if (gameData.CanMove())
		{
			// Facing follows moveDir: a negative direction gives a positive x scale and a positive
			// one gives a negative x scale, which is how Shoot reads it.
			if (gameData.moveDir < 0 && thisTransform.localScale.x < 0f)
			{
				thisTransform.localScale = new Vector3(Mathf.Abs(thisTransform.localScale.x), thisTransform.localScale.y, thisTransform.localScale.z);
			}
			else if (gameData.moveDir > 0 && thisTransform.localScale.x > 0f)
			{
				thisTransform.localScale = new Vector3(-Mathf.Abs(thisTransform.localScale.x), thisTransform.localScale.y, thisTransform.localScale.z);
			}
		}
		
		if (gameData.CanMove())
		{
			// Speed is moveSpeed × 0.75 per second, doubled when dashing with the Dash spell or in
			// challenge mode: moveSpeed 4 gives 3, or 6 when dashing, times delta.
			if (dashTimer > (dashTimeNeeded * 2f) && (gameData.SaveFile().HasSpell("Dash") || gameData.inChallengeMode))
			{
				movement = gameData.moveDir * moveSpeed * 0.75f * 2f * gameData.GetDelta();
			}
			else
			{
				movement = gameData.moveDir * moveSpeed * 0.75f * gameData.GetDelta();
			}
		
			RaycastHit raycastHit;
			Vector3 direction = new Vector3(gameData.moveDir, 0 , 0);
			
			// A sweep over this frame's distance drops blocked moves, except against slanted
			// bricks, so contact with a slope doesn't stop the walk.
			bool blocked = rigidbody.SweepTest(direction, out raycastHit, (new Vector3(movement, 0f, 0f)).magnitude);
				
			if (!blocked)
			{		
				thisTransform.Translate(movement, 0f, 0f);
			}
			else if (raycastHit.collider.gameObject.CompareTag("Brick_SlantedRight"))
			{
				thisTransform.Translate(movement, 0f, 0f);
			}
		}
		
		// On a slope the body is pushed down by 5 each frame and counted as grounded, which also
		// makes the double jump available again.
		if (onSlope)
		{
			if (currentRoom.name == "ROOM_A24(Clone)" && gameData.moveDir == 1)
			{
				rigidbody.AddForce(0f, -5f, 0f);
				grounded = true;
				doubleJump = false;
			}
			else
			{
				rigidbody.AddForce(0f, -5f, 0f);
				grounded = true;
				doubleJump = false;		
			}
		}
		else if (Physics.Raycast(thisTransform.position, raycastDir, 0.5f))
		{
			if (grounded == false)
			{
				// Landing needs a vertical speed below jumpHeight / 10 (1 for jumpHeight 10), so
				// the ray touching the floor at take-off doesn't cancel the jump. Friction is 0.4
				// on the ground and 0 in the air.
				if (rigidbody.velocity.y < jumpHeight / 10f)
				{
					grounded = true;

					gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 0.4f;
					gameObject.GetComponent<BoxCollider>().material.staticFriction = 0.4f;
		
					doubleJump = false;

					if (movement != 0f)
					{
						AnimateWalk();
					}
				}
			}
		}
		else
		{
			if (grounded == true)
			{
				doubleJump = false;
				myJumpDelay = jumpDelay;
			}

			grounded = false;
			
			gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 0f;
			gameObject.GetComponent<BoxCollider>().material.staticFriction = 0f;
		}
		
		if (myJumpDelay > 0f)
		{
			myJumpDelay -= gameData.GetDelta();
		}
		
		if (movement == 0f && grounded == true  && overrideAnimations == false)
		{
			doubleJump = false;

			// Idle starts only if nothing is playing or a different animation is playing, so it
			// isn't restarted every frame.
			if (playerSprite.Animating == false)
			{
				playerSprite.PlayAnim("Left_Idle");
			}	
			else if (playerSprite.GetCurAnim().name != "Left_Idle")
			{
				playerSprite.PlayAnim("Left_Idle");	
			}
		}
	}
	
	bool forcedShrink = false;
	public void ForceShrink(bool forced)
	{
		forcedShrink = forced;
	}
	
	public bool stopMoving = false;
	
	RaycastHit hit;
	
	void OnDrawGizmos()
	{
		// Ticking SetStartPosition in the inspector copies the current position into StartPosition
		// and clears itself; a red cross 0.5 wide marks that point in the scene view.
		if(SetStartPosition == true)
		{
			SetStartPosition = false;
			StartPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
		}
	
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(StartPosition.x - .25f, StartPosition.y - .25f), new Vector3(StartPosition.x + .25f, StartPosition.y + .25f));
		Gizmos.DrawLine(new Vector3(StartPosition.x + .25f, StartPosition.y - .25f), new Vector3(StartPosition.x - .25f, StartPosition.y + .25f));
	}
}
