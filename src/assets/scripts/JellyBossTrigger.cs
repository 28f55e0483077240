using UnityEngine;

/// <summary>
/// Bobbing trigger that starts the boss. A player touch freezes and drops the player and pulls the
/// four jellies in. When all four arrive, a light explosion plays, and after it the jellies are
/// sent to their boss positions.
/// </summary>
public class JellyBossTrigger : MonoBehaviour {
	
	private Game_Data gameData;
	private Vector3 startingPoint; //Where i started, used in bob back and forth

	public Color particleColor = Color.red; //What color the particle system will be, edit this to easily change it.
	private Color lastParticleColor = Color.red; //What i lasted checked, only used for editor updates, bad code.
	
	public GameObject mySprite; //Main sprite
	public ParticleSystem particleIdle; //Particle idle, swirly stuff
	public JellyBounce redJelly; //Red jelly, in the trigger room
	public JellyBounce blueJelly; //Blue jelly
	public JellyBounce greenJelly; //Green jelly
	public JellyBounce whiteJelly; //White jelly
	public GameObject jellyBossTriggerCollection; //A collection of stuff that is brought back when we turn this stuff off
	public JellyBossExplosionTrigger redBossJelly; //Red boss, the game object shouldn't be active
	public JellyBossExplosionTrigger blueBossJelly; //Blue boss, the game object shouldn't be active
	public JellyBossExplosionTrigger greenBossJelly; //Green boss, the game object shouldn't be active
	public JellyBossExplosionTrigger whiteBossJelly; //White boss, the game object shouldn't be active
	public JellyBoss_LightExplosion lightExplosion; //Light explosion, isn't active because we're boss and we're cool!
	public GameObject jellyBosscollection; //Collection of jellyboss stuff, used in this script some whats, good knows
	public GameObject invisibleFloor; //The floor the boss is standing on
	
	private bool goingUp = true; //If the boss is moving up and down, i'm not sure if this actually does it?
	private bool moving = true; //If the boss is moving
	private int jellyCount = 0; //Number of jellies in this bit
	
	public string BossStarted_Text = "JellyBoss_Started"; //What happens when you start the boss
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start(){
		startingPoint = gameObject.transform.position; //Where i started bouncing
		particleIdle.startColor = particleColor; //Change the color
	}
	
	void OnEnable(){
		lightExplosion.gameObject.SetActive(false); //Make sure everything doesn't go boom at first.
		jellyBossTriggerCollection.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		//Check for all the jellys then activate the next part
		if(!moving && jellyCount == 4 && !lightExplosion.gameObject.activeSelf){
			jellyBossTriggerCollection.SetActive(true);
			//Move the jellys towards their starting point
			blueJelly.MoveToPosition(blueBossJelly.transform.position,3);
			greenJelly.MoveToPosition(greenBossJelly.transform.position,3);
			whiteJelly.MoveToPosition(whiteBossJelly.transform.position,3);
			redJelly.MoveToPosition(redBossJelly.transform.position,3);
			// These colliders were disabled when each jelly arrived at the centre.
			blueJelly.collider.enabled = true;
			greenJelly.collider.enabled = true;
			whiteJelly.collider.enabled = true;
			redJelly.collider.enabled = true;
			Destroy(gameObject);
			Destroy(invisibleFloor); //So the player actually falls
			return;
		}
		//Moving back and forth, just an idle thing.
		if(!moving) return;
		
		// Bobs between the start height and 0.25 above it at 0.125 per second, about two seconds
		// each way.
		if(goingUp){
			transform.Translate(new Vector3(0,.125f*gameData.GetDelta(),0));
			if(transform.position.y > startingPoint.y + .25f){
				goingUp = false;
			}
		}
		else{
			transform.Translate(new Vector3(0,-.125f*gameData.GetDelta(),0));
			if(transform.position.y < startingPoint.y){
				goingUp = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider){
		//If a player triggers the jelly
		if(collider.gameObject.tag == "Player"){
			if(!gameData.inChallengeMode){
				gameData.textFactory.DisplayText(BossStarted_Text);
			}
			//Let the player fall, if he's airborne, this won't do shit.
			float recordJump = gameData.thePlayer.rigidbody.velocity.y;
			gameData.FreezePlayer(true);
			gameData.thePlayer.dropDown = true;
			gameData.thePlayer.rigidbody.velocity = new Vector3(0,recordJump,0);
			moving = false;
			gameData.DetectOutsideBounds = false;
			// The collider shrinks to a near point at the centre, which is where MoveToPosition
			// sends the jellies. A jelly counts only when it reaches that point.
			gameObject.GetComponent<SphereCollider>().center = Vector3.zero;
			gameObject.GetComponent<SphereCollider>().radius = 0.0005f;
			blueJelly.MoveToPosition(gameObject.transform.position,1);
			greenJelly.MoveToPosition(gameObject.transform.position,1);
			whiteJelly.MoveToPosition(gameObject.transform.position,1);
			redJelly.MoveToPosition(gameObject.transform.position,1);
		}
		//Or touch the jelly's then activate to the boss.
		else if(collider.gameObject.GetComponent("JellyBounce") != null && !moving){
			jellyCount++;
			collider.gameObject.GetComponent<JellyBounce>().AllowedToMove(false); //reduce the collider, cuz we're gonna move the shit..if they have any colliders at all, heh.
			// Disabling the jelly's collider stops the same jelly from entering again and counting
			// twice.
			collider.enabled = false;
			if(jellyCount == 4){
				lightExplosion.gameObject.SetActive(true);
				lightExplosion.exploding = true;
			}
		}
	}
	
	/// <summary>
	/// Gizmos are drawn in the editor, so a colour change in the inspector shows up without
	/// entering play mode.
	/// </summary>
	void OnDrawGizmos () {
		//just changing the color.
		if(lastParticleColor != particleColor){
			lastParticleColor = particleColor;
			particleIdle.startColor = particleColor;
		}
	}
}
