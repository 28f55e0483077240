/*
 * A bobbing spell pickup: it is removed at start if the save already holds its spell, and when the
 * player touches it, it saves the spell, shows its popup and story text, pauses the game, then
 * plays its collect particles and destroys itself once they finish. In the editor the gizmo pass
 * applies the chosen texture index and particle color.
 */
using UnityEngine;

public class Pickup_Script : MonoBehaviour {
	private Game_Data gameData;
	public GameObject mySprite;
	private Vector3 startingPoint;
	private bool goingUp = true;
	public ParticleSystem particleIdle;
	public ParticleSystem particleCollect;
	public Color particleColor = Color.red;
	private Color lastParticleColor = Color.red;
	public Texture[] MyTextures;
	public int myColor;
	private int lastColor;
	public PICKUP pickupType = PICKUP.JUMP1;
	public string pickupText;
	public string storyText;
	
	// Grab the game data
	void Awake() {		
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	// Initialize our stuff
	void Start() {
		// Keep track of where the pickup is
		startingPoint = this.gameObject.transform.position;
		// Store the texture
		mySprite.renderer.sharedMaterial.mainTexture = MyTextures[myColor];
		// These are sharedMaterial edits, so they reach every renderer using that material, not
		// just this pickup.
		mySprite.renderer.sharedMaterial.color = new Color(1,1,1,1);
		// Store the starting color
		particleIdle.startColor = particleColor;
		particleCollect.startColor = particleColor;

		if (gameData.SaveFile ().HasSpell (pickupType.ToString ())) {
			Destroy (this.gameObject);		
		}
	}

	void OnEnable()
	{
		particleCollect.gameObject.SetActive(false);
	}

	// Update the pickup
	void Update () {
		// Only fire this off if we're the collect animation
		if (!particleIdle.gameObject.activeSelf) {
			// Once the animation finishes, destroy this pickup
			if(!particleCollect.IsAlive(true))
				Destroy(this.gameObject);
			return;
		}

		// Move the pickup up and down, simple
		if (goingUp) {
			// Rises 0.125 per GetDelta unit until 0.25 above the start, then sinks back to the
			// start, so each half swing takes 2 delta units.
			this.transform.Translate(new Vector3(0, (.125f * gameData.GetDelta()), 0));
			if(this.transform.position.y > startingPoint.y+.25f){
				goingUp = false;
			}
		} else {
			this.transform.Translate(new Vector3(0, -(.125f * gameData.GetDelta()), 0));
			if(this.transform.position.y < startingPoint.y){
				goingUp = true;
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// Have to double check that we are inside
		if(collider.gameObject.tag == "Player") {
			gameData.DataRecord("Pickup-" + pickupType.ToString());
            particleCollect.gameObject.SetActive(true);
			particleIdle.gameObject.SetActive(false);
			mySprite.gameObject.SetActive(false);
			// Disabling the collider stops a second trigger from granting the spell again while
			// the collect particles play.
			this.gameObject.collider.enabled = false;
			gameData.SaveFile().AddSpell(pickupType.ToString());

            gameData.CreatePopup(pickupText);
			// Only the vertical speed is kept; horizontal motion is zeroed once the pause is
			// requested.
			float velo = gameData.thePlayer.rigidbody.velocity.y;
            gameData.textFactory.DisplayText(storyText);
            gameData.thePlayer.dropDown = true;
			gameData.PauseGame(true);
			gameData.thePlayer.rigidbody.velocity = new Vector3(0, velo, 0);
			gameData.theInterface.infoBook.CheckBook();

			if(pickupType == PICKUP.XRAY){
				// Picking up XRAY makes the room's hidden-area trigger recheck itself at once, if
				// the room has one.
				if(gameData.thePlayer.currentRoom.transform.FindChild("HIDDEN_TRIGGER")){
					HiddenArea_Trigger xray = (HiddenArea_Trigger) gameData.thePlayer.currentRoom.transform.FindChild("HIDDEN_TRIGGER").transform.FindChild("HiddenArea_Trigger_On").gameObject.GetComponent("HiddenArea_Trigger");
					xray.CheckXRay();
				}
			}
		}
	}

	void OnDrawGizmos(){
		if (lastColor != myColor) {
			lastColor = myColor;
			// An out-of-range index resets to 0 and returns; the next gizmo pass sees the change
			// and applies texture 0. E.g. with 3 textures, 5 becomes 0.
			if (myColor >= MyTextures.Length) {
				if (myColor == 0)
					return;
				myColor = 0;
				return;
			}
			mySprite.renderer.sharedMaterial.mainTexture = MyTextures [myColor];
		}

		if (lastParticleColor != particleColor) {
			lastParticleColor = particleColor;
			particleIdle.startColor = particleColor;
			particleCollect.startColor = particleColor;
		}
	}

}
