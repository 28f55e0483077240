using UnityEngine;

/// <summary>
/// A wandering jelly that bounces off colliders. Outside code can pull it to a point, and a
/// fireball of a high enough level kills it.
/// </summary>
public class JellyBounce : MonoBehaviour {
	private Game_Data gameData;
	private Vector3 movement; //Where the jelly moves

	public float speed = 1;
	
	//Could be used for triggering jelly bouncing towards something, i use this more in JellyBossTrigger
	public bool forcedMovement = false; 
	private Vector3 forcedPosition;
	
	private bool allowedToMove = true; //If i'm allowed to move, probably better named "GoAhead"
	
	public PackedSprite mySprite; //Main sprite
	
	public ParticleSystem deathParticles; //What happens when i die
	private bool destroyJelly; //If i should destroy when the particle system is done.
	
	public int requiredFireballLevel = 1; //Required fireball to kill me.
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable(){
		//Find a direction
		movement = new Vector3(Random.Range(0f,100f)-Random.Range(0f,100f), Random.Range(0f,100f)-Random.Range(0f,100f), 0);
		movement.Normalize();
	}
	
	//Turn off or on the forced movement, vector3zero is off
	public void ForcePosition(Vector3 pos){
		if(pos == Vector3.zero){
			forcedMovement = false;
		}
		else{
			forcedMovement = true;
			forcedPosition = pos;
		}
	}
	
	void Update () {
		//If i'm dead, wait for the particle system to finish then remove myself
		if(destroyJelly){
			if(!deathParticles.IsAlive(true)){
				Destroy(gameObject);
			}
			return;
		}
		//Hmm, why did i put this here?
		if(!allowedToMove){
			return;
		}
		//Force a position? Don't care about colliding
		if(forcedMovement){
			// Forced movement runs at three times speed, so MoveToPosition(..., 1) gives 3 units
			// per second. MoveTowards lands exactly on the target, so the equality test ends the
			// move.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,forcedPosition,speed*3*gameData.GetDelta());
			if(gameObject.transform.position == forcedPosition){
				forcedMovement = false;
			}
			return;
		}
		//If i'm moving, check for collisions using the edge of the circle
		RaycastHit hit;
		RaycastHit hitIn = default(RaycastHit);
		// Two rays as long as the x scale: one starts 5 units back in z, one at the centre. hitIn
		// is defaulted because || skips the second cast when the first ray hits, leaving its
		// collider null.
		if(Physics.Raycast(gameObject.transform.position-new Vector3(0,0,5), movement, out hit, gameObject.transform.localScale.x) || Physics.Raycast(gameObject.transform.position, movement, out hitIn, gameObject.transform.localScale.x)){
			//Yay, things that aren't triggers, yay, things that kill me, oh noes!
			if(hitIn.collider && (hitIn.collider.gameObject.GetComponent<StoryTrigger>() != null || hitIn.collider.gameObject.GetComponent<JellyBounce>() != null)){}
			else{
				forcedMovement = false;
				//Yepper something hurt me!
				if(hit.collider){
					if(Mathf.Abs(hit.normal.x) > Mathf.Abs(hit.normal.y)){
						// The axis whose normal component dominates is reflected, with jitter of
						// up to about 10% of that component either way.
						movement.x = -movement.x + (Random.Range(0,movement.x/10) - Random.Range(0,movement.x/10));
					}
					else{
						movement.y = -movement.y + (Random.Range(0,movement.y/10) - Random.Range(0,movement.y/10));
					}
				}
				else if(hitIn.collider){
					if(Mathf.Abs(hitIn.normal.x) > Mathf.Abs(hitIn.normal.y)){
						movement.x = -movement.x + (Random.Range(0,movement.x/10) - Random.Range(0,movement.x/10));
					}
					else{
						movement.y = -movement.y + (Random.Range(0,movement.y/10) - Random.Range(0,movement.y/10));
					}
				}
				movement.Normalize();
				movement.z = 0;
			}
		}
		//Do the damn thing
    	gameObject.transform.Translate(movement * speed * gameData.GetDelta());
	}
	
	void OnCollisionEnter(Collision collision){
	}
	
	void OnTriggerEnter(Collider collider){
		//If a fireball hits me and i'm killable by the fireballs level
		if(collider.gameObject.tag == "Fireball"){
			// A fireball at or above the required level kills the jelly. Any fireball is destroyed
			// either way.
			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel() >= requiredFireballLevel){
				//Blast me to pieces!
				destroyJelly = true;
				mySprite.gameObject.SetActive(false);
				if(requiredFireballLevel == 1){
					gameData.SaveFile().KilledGreenEnemy();
				}
				else if(requiredFireballLevel == 2){
					gameData.SaveFile().KilledRedEnemy();
				}
				else if(requiredFireballLevel == 3){
					gameData.SaveFile().KilledBlueEnemy();
				}
				else if(requiredFireballLevel == 4){
					gameData.SaveFile().KilledWhiteEnemy();
				}
				gameData.SaveFile().KilledJelly();
				deathParticles.Play();
				// With the collider off, fireballs arriving during the particle wait don't count
				// the kill again.
				gameObject.collider.enabled = false;
			}
			//If not, just destroy the ball
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			return;
		}
	}
	
	void OnDrawGizmos () {

	}
	
	//A command from outside to move me to a position
	public void MoveToPosition(Vector3 pos, float newSpeed){
		// The speed set here stays after arrival and also applies to later free movement. The
		// jelly is snapped to the target's z while keeping its x and y, so the move happens only
		// in the plane.
		speed = newSpeed;
		forcedMovement = true;
		AllowedToMove(true); //Just in case you haven't removed the basic movement in the jelly yet. :)
		forcedPosition = pos;
		//Reduce it to the X and Y of our current position
		pos.x = gameObject.transform.position.x;
		pos.y = gameObject.transform.position.y;
		gameObject.transform.position = pos;
	}
	
	//Should be named SetMove..draw positions in gizmos, set forced movement, etc.
	public void AllowedToMove(bool allowed){
		allowedToMove = allowed;
	}
}
