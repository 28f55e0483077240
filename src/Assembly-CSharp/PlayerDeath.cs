/*
 * Plays the death transition on an interface layer: a scaled copy of the player appears where the
 * player was on screen, a black overlay fades in, the copy moves to the interface camera, grows,
 * explodes and shrinks, a new player is made at the stored room and door, and the overlay fades
 * out. Respawn starts it and Update advances one ANIM phase at a time. Once the save records a
 * death, later runs skip the copy and explosion and fade 2.5 times faster; challenge mode closes
 * the game instead of respawning.
 */
using UnityEngine;
public class PlayerDeath : MonoBehaviour
{
	private Game_Data gameData;
    /// <summary>
    /// Current step; NONE means idle, which IsOn reports.
    /// </summary>
    private PlayerDeath.ANIM myPhase;
	public GameObject blackMesh;
    public GameObject myPlayer;
    public ParticleSystem explosionParticles;
    private string roomSpawn;
    private string doorSpawn;
    /// <summary>
    /// Largest distance the copy moves toward the interface camera per Update, not scaled by delta.
    /// </summary>
    public float moveTimer = .25f;
    public float zoomSize = 2f;
    /// <summary>
    /// Overlay alpha change per GetCoreDelta unit; repeat deaths use 2.5 times this.
    /// </summary>
    public float blackTimer = .5f;
	private void Awake()
	{
		this.gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	private void Start()
	{
		// Keeps this object active but hides the overlay, explosion and copy until a death starts.
		base.gameObject.SetActive(true);
		this.blackMesh.SetActive(false);
        this.explosionParticles.gameObject.SetActive(false);
        this.myPlayer.SetActive(false);
	}
    /// <summary>
    /// Resets the overlay to transparent and leaves the explosion stopped and cleared, so its later
    /// Play starts from the beginning; Update only runs while this object is active.
    /// </summary>
    public void TurnOn()
    {
        this.gameObject.SetActive(true);
        this.blackMesh.SetActive(false);
        this.blackMesh.renderer.sharedMaterial.color = new Color(0, 0, 0, 0);
        this.myPlayer.SetActive(false);
        this.explosionParticles.gameObject.SetActive(true);
        this.explosionParticles.Stop();
        this.explosionParticles.Clear();
    }
	/// <summary>
	/// Phases run in order from PHASE1 to PHASE7, then back to NONE.
	/// </summary>
	private enum ANIM
	{
		NONE,
		PHASE1,
		PHASE2,
		PHASE3,
		PHASE4,
		PHASE5,
		PHASE6,
        PHASE7
	}
    private void Update()
    {
		// PHASE1 fades the overlay to half alpha. E.g. with blackTimer 0.5 that takes 1 delta unit
		// on a first death, and 0.4 on a later one at 1.25 per unit.
		if (this.myPhase == PlayerDeath.ANIM.PHASE1)
		{
            if (this.blackMesh.renderer.sharedMaterial.color.a < .5)
			{
                if (this.gameData.saveIO.HasDied())
                {
                    this.blackMesh.renderer.sharedMaterial.color += new Color(0, 0, 0, this.blackTimer * 2.5f * gameData.GetCoreDelta());
                }
                else
                {
                    this.blackMesh.renderer.sharedMaterial.color += new Color(0, 0, 0, this.blackTimer * gameData.GetCoreDelta());
                }
			}
			else
			{
				this.myPhase = PlayerDeath.ANIM.PHASE2;
			}
		}
		else if (this.myPhase == PlayerDeath.ANIM.PHASE2)
		{
            if (!this.gameData.saveIO.HasDied())
            {
                if (this.blackMesh.renderer.sharedMaterial.color.a < 1)
                {
                    this.blackMesh.renderer.sharedMaterial.color += new Color(0, 0, 0, this.blackTimer * gameData.GetCoreDelta());
                }
                // z stays one below the overlay's z so the copy keeps its depth relative to it
                // while moving.
                Vector3 newPos = Vector3.MoveTowards(myPlayer.transform.position, this.gameData.InterfaceCamera.gameObject.transform.position, moveTimer);
                newPos.z = this.blackMesh.transform.position.z - 1;
                myPlayer.transform.position = newPos;
                // Grows the scale magnitude toward 3 at 1.5 per unit while keeping its sign, so a
                // flipped copy stays flipped; a scale of exactly 0 never changes.
                if (this.myPlayer.transform.localScale.x < 3)
                {
                    if (this.myPlayer.transform.localScale.x > 0)
                        this.myPlayer.gameObject.transform.localScale += new Vector3(1.5f, 0, 0) * gameData.GetCoreDelta();
                    else if (this.myPlayer.transform.localScale.x > -3)
                    {
                        if (this.myPlayer.transform.localScale.x < 0)
                            this.myPlayer.gameObject.transform.localScale -= new Vector3(1.5f, 0, 0) * gameData.GetCoreDelta();
                    }
                }
                if (this.myPlayer.transform.localScale.y < 3)
                {
                    if (this.myPlayer.transform.localScale.y > 0)
                        this.myPlayer.gameObject.transform.localScale += new Vector3(0, 1.5f, 0) * gameData.GetCoreDelta();
                    else if (this.myPlayer.transform.localScale.y > -3)
                    {
                        if (this.myPlayer.transform.localScale.y < 0)
                            this.myPlayer.gameObject.transform.localScale -= new Vector3(0, 1.5f, 0) * gameData.GetCoreDelta();
                    }
                }
            }
            else
            {
                this.blackMesh.renderer.sharedMaterial.color += new Color(0, 0, 0, this.blackTimer * 2.5f * gameData.GetCoreDelta());
            }
            
            // A repeat death only waits for a fully black overlay; a first death also needs the
            // copy at the camera and at full size.
            if (this.blackMesh.renderer.sharedMaterial.color.a >= 1 && this.gameData.saveIO.HasDied())
            {
                this.myPhase = PlayerDeath.ANIM.PHASE3;
            }
            else if (this.blackMesh.renderer.sharedMaterial.color.a >= 1)
            {
                // The int casts truncate toward zero, so positions count as equal when they share
                // a whole-number part, e.g. 2.1 and 2.9.
                if ((int)myPlayer.transform.position.x == (int)this.gameData.InterfaceCamera.gameObject.transform.position.x)
                {
                    if ((int)myPlayer.transform.position.y == (int)this.gameData.InterfaceCamera.gameObject.transform.position.y)
                    {
                        if (myPlayer.transform.localScale.x >= 3 || myPlayer.transform.localScale.x <= -3)
                        {
                            if (myPlayer.transform.localScale.y >= 3 || myPlayer.transform.localScale.y <= -3)
                            {
                                this.myPhase = PlayerDeath.ANIM.PHASE3;
                                this.explosionParticles.Play();
                            }
                        }
                    }
                }
            }
		}
		else if (this.myPhase == PlayerDeath.ANIM.PHASE3)
		{
            if (this.gameData.saveIO.HasDied())
            {
                this.myPhase = PlayerDeath.ANIM.PHASE4;
                return;
            }
            // Shrinks each axis magnitude at 2 per unit until within 0.1 of zero; only the y axis
            // decides the move to PHASE4.
            if (this.myPlayer.transform.localScale.x > .1f)
                this.myPlayer.gameObject.transform.localScale -= new Vector3(2f, 0, 0) * gameData.GetCoreDelta();
            else if (this.myPlayer.transform.localScale.x < -.1f)
                this.myPlayer.gameObject.transform.localScale += new Vector3(2f, 0, 0) * gameData.GetCoreDelta();
            if (this.myPlayer.transform.localScale.y > .1f)
            {
                this.myPlayer.gameObject.transform.localScale -= new Vector3(0, 2f, 0) * gameData.GetCoreDelta();
            }
            else if (this.myPlayer.transform.localScale.y < -.1f)
            {
                this.myPlayer.gameObject.transform.localScale += new Vector3(0, 2f, 0) * gameData.GetCoreDelta();
            }
            else
            {
                this.myPhase = PlayerDeath.ANIM.PHASE4;
            }
		}
		else if (this.myPhase == PlayerDeath.ANIM.PHASE4)
		{	
            this.myPlayer.SetActive(false);          
			this.myPhase = PlayerDeath.ANIM.PHASE5;
            // In challenge mode the game is closed and everything reset to idle instead of
            // creating a new player.
            if (this.gameData.inChallengeMode)
            {
                this.myPlayer.SetActive(true);
                this.gameData.CloseGame();
                this.myPhase = PlayerDeath.ANIM.NONE;
                this.blackMesh.SetActive(false);
                this.explosionParticles.gameObject.SetActive(false);
                this.myPlayer.SetActive(false);
            }
            else                            
            {
                // The new player's sprite stays hidden until PHASE7, so it appears only after the
                // overlay clears.
                this.gameData.NewPlayer(this.roomSpawn, this.doorSpawn);
                this.gameData.thePlayer.playerSprite.Hide(true);
            }
        }
		else if (this.myPhase == PlayerDeath.ANIM.PHASE5)
		{
            if (this.gameData.saveIO.HasDied())
            {
                this.myPhase = PlayerDeath.ANIM.PHASE6;
            }
            else if (this.explosionParticles.time > explosionParticles.duration / 2f)
            {
				this.myPhase = PlayerDeath.ANIM.PHASE6;
			}
		}
        else if (this.myPhase == PlayerDeath.ANIM.PHASE6)
        {
            // PHASE6 fades the overlay back to transparent at the same rates as PHASE1.
            if (this.blackMesh.renderer.sharedMaterial.color.a > 0)
            {
                if (this.gameData.saveIO.HasDied())
                {
                    this.blackMesh.renderer.sharedMaterial.color -= new Color(0, 0, 0, this.blackTimer * 2.5f * gameData.GetCoreDelta());
                }
                else
                {
                    this.blackMesh.renderer.sharedMaterial.color -= new Color(0, 0, 0, this.blackTimer * gameData.GetCoreDelta());
                }
            }
            else
            {
                this.myPhase = PlayerDeath.ANIM.PHASE7;
            }
        }
        else if (this.myPhase == PlayerDeath.ANIM.PHASE7)
        {
            // Marking the death in the save switches every later run to the short path.
            this.gameData.saveIO.SetHasDied();
            this.gameData.thePlayer.RespawnParticles();
            this.gameData.thePlayer.playerSprite.Hide(false);
            this.myPhase = PlayerDeath.ANIM.NONE;
        }
    }
    /// <summary>
    /// Stores the room and door names for PHASE4, hides the real player and shows a clear overlay.
    /// </summary>
    public void Respawn(Room_Info theRoom, GameObject theDoor)
    {
        this.roomSpawn = theRoom.name;
        this.doorSpawn = theDoor.name;
        this.myPhase = PlayerDeath.ANIM.PHASE1;
        Vector3 scale = this.gameData.thePlayer.gameObject.transform.localScale;
        scale.z = 1;
        // Maps the player from main camera space to interface camera space by the ratio of
        // orthographic sizes. E.g. interface size 10 and main size 5 give ratio 2, so a player 1
        // unit right of the main camera at scale 1 appears 2 units right of the interface camera
        // at scale 2.
        scale *= (this.gameData.InterfaceCamera.orthographicSize / Camera.main.orthographicSize);
        myPlayer.transform.localScale = scale;
        Vector3 relativeCamPos = this.gameData.thePlayer.transform.position - Camera.main.transform.position;
        relativeCamPos = this.gameData.InterfaceCamera.transform.position + (relativeCamPos * (this.gameData.InterfaceCamera.orthographicSize / Camera.main.orthographicSize));
        relativeCamPos.z = this.blackMesh.transform.position.z - 1;
        this.myPlayer.transform.position = relativeCamPos;
        // The copy is shown only on a first death.
        if(!this.gameData.saveIO.HasDied()) this.myPlayer.SetActive(true);
        this.gameData.thePlayer.gameObject.SetActive(false);
		// The alpha is reset here because the shared material keeps whatever alpha the last run
		// left.
		this.blackMesh.renderer.sharedMaterial.color = new Color(0, 0, 0, 0);
		this.blackMesh.SetActive(true);

        
    }
    public bool IsOn()
    {
        return this.myPhase != PlayerDeath.ANIM.NONE;
    }
}
