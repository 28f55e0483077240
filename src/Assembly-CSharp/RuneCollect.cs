/*
 * A bobbing rune that is either collected into the save, keyed by its parent object's name, or,
 * when not pickable, fades out and back or bursts on the player's touch. Start picks a random
 * look, a random wait puts the bobbing out of step, and MoveToPointAfterDelay can replace the bob
 * with a glide. Collecting shows a popup, freezes the player and, at 20 runes or more, records the
 * all-runes achievement.
 */
using UnityEngine;

public class RuneCollect : MonoBehaviour {
	private Game_Data gameData;
	public GameObject mySprite;
	private Vector3 startingPoint;
	private bool goingUp = true;
	public ParticleSystem particleIdle;
	public ParticleSystem particleCollect;
    public RuneType[] myPossibleRunes;
    public string pickupText;
    public string pickupText_20Runes;
    /// <summary>
    /// Delay before bobbing, 0 to 59/60 delta units, since the int Random.Range excludes 60.
    /// </summary>
    private float randomWaitTime;
    public bool canBeDestroyed;
    public bool canBePickedUp = true;
    private Vector3 forcedPos = Vector3.zero;
    private float forcedPosTimer;
    private bool phaseOut;

	// Grab the game data
	void Awake() {		
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
        this.randomWaitTime = Random.Range(0, 60) / 60f;
	}

	// Initialize our stuff
	void Start() {
		// Keep track of where the pickup is
		startingPoint = this.gameObject.transform.position;

        RuneType randomRune = myPossibleRunes[Random.Range(0, myPossibleRunes.Length)];

        this.particleIdle.startColor = randomRune.myParticleColor;
        this.particleCollect.startColor = randomRune.myParticleColor;
        // material, unlike sharedMaterial, gives this rune its own copy, so runes can differ in
        // texture and alpha.
        this.mySprite.renderer.material.mainTexture = randomRune.MyTexture;
        this.mySprite.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 359));

		// A pickable rune already saved under its parent's name is removed; non-pickable runes
		// stay.
		if (gameData.SaveFile ().HasRune (this.gameObject.transform.parent.gameObject.name) && this.canBePickedUp) {
			Destroy (this.gameObject);		
		}
	}

    void OnEnable()
    {
    }

    /// <summary>
    /// Once time has counted down in delta units, Update glides the rune to pos at 5 per unit
    /// instead of bobbing.
    /// </summary>
    public void MoveToPointAfterDelay(Vector3 pos, float time)
    {
        forcedPosTimer = time;
        forcedPos = pos;
    }

	// Update the pickup
	void Update () {
        // phaseOut drops alpha at 2 per unit; once it reaches 0 the next branch raises it again,
        // so from alpha 1 the rune vanishes over 0.5 units and returns over 0.5.
        if (phaseOut)
        {
            Color newAlpha = this.mySprite.renderer.material.color;
            newAlpha.a -= (2f * gameData.GetDelta());
            if (newAlpha.a <= 0) 
            {
                phaseOut = false;
            }
            this.mySprite.renderer.material.color = newAlpha;
        }
        else if(this.mySprite.renderer.material.color.a < 1)
        {
            Color newAlpha = this.mySprite.renderer.material.color;
            newAlpha.a += (2f * gameData.GetDelta());
            if (newAlpha.a >= 1) 
                newAlpha.a = 1;
            this.mySprite.renderer.material.color = newAlpha;
        }
        
        // During the wait the direction is rerolled each frame with even odds, so runes start
        // bobbing out of step.
        if (randomWaitTime > 0)
        {
            randomWaitTime -= gameData.GetDelta();
            goingUp = Random.Range(0, 10) < 5;
            return;
        }
        // Only fire this off if we're the collect animation
		if (!particleIdle.isPlaying) {

            // Once the animation finishes, destroy this pickup
            if (this.canBePickedUp || this.canBeDestroyed)
            {
                // Destroyed only after the collect burst stops; a rune neither pickable nor
                // destroyable keeps moving with its idle particles stopped.
                if (!particleCollect.isPlaying)
                {
                    Destroy(this.gameObject);
                }
                return;
            }
		}

        // A zero forcedPos means no target; while a target is set and its timer has run out, the
        // glide returns early and skips the bob.
        if (this.forcedPosTimer > 0)
        {
            this.forcedPosTimer -= gameData.GetDelta();
        }
        else if (this.forcedPos != Vector3.zero)
        {
            this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, forcedPos, 5 * gameData.GetDelta());
            return;
        }

		// Move the pickup up and down, simple
		if (goingUp) {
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
            // A non-pickable rune only fades out and back; if destroyable it also bursts, and
            // Update destroys it once the burst ends.
            if (!this.canBePickedUp)
            {
                if (canBeDestroyed)
                {
                    this.particleCollect.Play();
                    this.particleIdle.Stop();
                }
                phaseOut = true;
                return;
            }
            else
            {
                this.particleCollect.Play();
                this.particleIdle.Stop();
            }
            if (canBePickedUp)
            {
                string roomName = gameData.thePlayer.currentRoom.gameObject.name;
                roomName = roomName.Replace("(Clone)", string.Empty);
                gameData.DataRecord("GotRune_" + roomName);
                mySprite.SetActive(false);
                this.gameObject.collider.enabled = false;
                // Vertical speed is kept and horizontal motion zeroed after the player is frozen.
                float velo = gameData.thePlayer.rigidbody.velocity.y;
                gameData.SaveFile().AddRune(this.gameObject.transform.parent.gameObject.name);
                // In a web player build, the rune count is sent to the page's
                // kongregate.stats.submit JavaScript function.
                if (Application.isWebPlayer)
                {
                    Application.ExternalCall("kongregate.stats.submit", "collectRunes", gameData.SaveFile().runesCollected.Count);
                }
                // Below 20 saved runes the normal popup shows; at 20 or more the achievement is
                // recorded and requested, and the popup adds an unlock line when the alpha save
                // does not yet list it.
                if (gameData.SaveFile().runesCollected.Count < 20)
                {
                    gameData.CreatePopup(this.pickupText);
                }
                else
                {
                    gameData.DataRecord("CollectAllRunes");
                    AchievementManager.GetAchievement(AchID.Achievement_AllRunes);
                    if (gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_AllRunes))
                    {
                        gameData.CreatePopup(this.pickupText_20Runes);
                    }
                    else
                    {
                        gameData.CreatePopup(this.pickupText_20Runes + "\nAchievement Unlocked!");
                        gameData.DataRecord("Achievement_AllRunes");
                    }

                }
                gameData.FreezePlayer(true);
                gameData.thePlayer.dropDown = true;
                gameData.thePlayer.rigidbody.velocity = new Vector3(0, velo, 0);
            }
		}
	}

    /// <summary>
    /// Serializable so each possible rune's texture and particle color can be set in the Inspector.
    /// </summary>
    [System.Serializable]
    public class RuneType
    {
        public Texture MyTexture;
        public Color myParticleColor;
    }

	void OnDrawGizmos(){
	}

}
