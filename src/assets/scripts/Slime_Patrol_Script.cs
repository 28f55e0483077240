/*
 * Moves a slime along its local X axis, with the direction set by the sign of its X scale, and
 * turns it at patrol markers through each marker's Slime_Patrol_Info. A slime set spinning rotates
 * its sprite and travels toward a stored point, which is how White_Slime_Fall drops it onto the
 * player. A fireball of high enough level kills it with particles and a save-file tally, while a
 * kill zone removes it at once; both report to a SlimeBoss if one is set.
 */
using System;
using UnityEngine;

public class Slime_Patrol_Script : MonoBehaviour
{
	private Game_Data gameData;
	public PackedSprite mySprite;

    public float Speed = 0.5f;

    /// <summary>
    /// Update negates this when the X scale is positive, so a clockwise slime moves toward local -X
    /// and any other toward +X.
    /// </summary>
    private Vector3 movement = new Vector3(1,0,0);

    public bool clockwise = true;

    public bool spinning = false;
    private Vector3 SpinDirection = new Vector3(0,0,0);

	[HideInInspector] public GameObject lastDirectionObject;

    private bool destroySlime = false;

    public ParticleSystem deathParticles;

    public int requiredFireballLevel = 1;

    public SlimeBoss bossSlime;

	private void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void OnEnable()
	{
        SetClockwise(clockwise);
	}

    public void SetClockwise(bool clock)
    {
        clockwise = clock;
        // Clockwise forces a positive X scale and anything else a negative one, keeping the
        // magnitude; a scale x of -2 set clockwise becomes 2.
        float scaleX = clockwise ? Mathf.Abs(gameObject.transform.localScale.x) : -Mathf.Abs(gameObject.transform.localScale.x);
        gameObject.transform.localScale = new Vector3(scaleX, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }

    public void DestroySlime()
    {
        // The flag stops a second call from replaying particles or notifying the boss twice.
        if (destroySlime) return;

        mySprite.gameObject.SetActive(false);
        collider.enabled = false;
        destroySlime = true;
        deathParticles.Play();
        if(bossSlime != null) bossSlime.SlimeDeath();
    }

    public void DestroySlime_Quiet()
    {
        Destroy(gameObject);
    }

    public void SetBoss(SlimeBoss boss)
    {
        bossSlime = boss;
    }

    private void OnTriggerStay(Collider collider)
    {
        // Runs on every frame of overlap, so a slime that stops spinning while inside a kill zone
        // dies then. Spinning slimes pass through. The removal is instant, with no particles or
        // tally.
        if ((collider.gameObject.tag == "SlimeKill_OnEnter") && !IsSpinning())
        {
		    if (destroySlime) return;
		    gameObject.collider.enabled = false;
            if (bossSlime != null) bossSlime.SlimeDeath();
            DestroySlime_Quiet();
        }
    }

	private void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == "Patrol_Info")
		{
			// Ignoring the marker it last turned at stops one marker being handled twice in a row.
			if (collider.gameObject == lastDirectionObject) return;
            // A falling White or Blue slime that reaches a marker dies instead of turning; a White
            // one with LittleSlimeDeath also loses its collider first.
            if (gameObject.GetComponent("White_Slime_Fall") != null && gameObject.GetComponent<White_Slime_Fall>().falling)
            {
                if(gameObject.GetComponent("LittleSlimeDeath") != null) gameObject.collider.enabled = false;
                DestroySlime();
                return;
            }
            if (gameObject.GetComponent("Blue_Slime_Fall") != null && gameObject.GetComponent<Blue_Slime_Fall>().falling)
            {
                DestroySlime();
                return;
            }
			lastDirectionObject = collider.gameObject;
            // Reaching a new marker ends a spin and straightens the sprite before the marker
            // updates this slime.
            if (spinning)
            {
                spinning = false;
                mySprite.gameObject.transform.eulerAngles = new Vector3(0,0,0);
            }
			collider.gameObject.GetComponent<Slime_Patrol_Info>().UpdateObject(this.gameObject);
		}
        else if (collider.gameObject.tag == "Fireball")
        {
            // Spinning slimes ignore fireballs, leaving the fireball intact.
            if (gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning()) return;
            collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
            // The fireball is spent even when its level is too low to kill.
            if (collider.gameObject.GetComponent<Fireball_Script>().GetLevel() < requiredFireballLevel) return;
            gameData.SaveFile().KilledSlime();
            // requiredFireballLevel 1 to 4 picks which coloured enemy tally is added to; any other
            // level adds only to the slime count.
            if (requiredFireballLevel == 1)
            {
                gameData.SaveFile().KilledGreenEnemy();
            }
            else if (requiredFireballLevel == 2)
            {
                gameData.SaveFile().KilledRedEnemy();
            }
            else if (requiredFireballLevel == 3)
            {
                gameData.SaveFile().KilledBlueEnemy();
            }
            else if (requiredFireballLevel == 4)
            {
                gameData.SaveFile().KilledWhiteEnemy();
            }
            DestroySlime();
        }
		else if (collider.gameObject.tag != "Player" && collider.gameObject.tag != "SlimeKill_OnEnter")
		{
			// Any other collider except the player and kill zones is set to ignore this slime's
			// collider in later contacts.
			Physics.IgnoreCollision(collider, gameObject.collider);
		}
	}

    public bool IsSpinning()
    {
        return spinning;
    }

    public void SetSpinning()
    {
        spinning = true;
    }

    public void SetDirectionToSpin(Vector3 spinDir)
    {
        // Stores the normalised direction from the slime to the given point, with z cleared after
        // normalising.
        SpinDirection = spinDir - gameObject.transform.position;
        SpinDirection.Normalize();
        SpinDirection.z = 0;
    }

	void Update()
	{
        if (destroySlime)
        {
            // After dying the slime stops moving and destroys itself once its particles are no
            // longer alive.
            if (!deathParticles.IsAlive()) Destroy(gameObject);
            return;
        }
        if(spinning)
        {
            // While spinning, the sprite turns 300 degrees per unit of delta and the slime moves
            // along SpinDirection at 5 times Speed, or 2.5 times for a slime with Blue_Slime_Fall.
            mySprite.gameObject.transform.Rotate(new Vector3(0, 0, 300f * gameData.GetDelta()));
            if (gameObject.GetComponent("Blue_Slime_Fall") != null)
            {
                gameObject.transform.Translate(SpinDirection * Speed * 2.5f * gameData.GetDelta(), Space.Self);
            }
            else
            {
                gameObject.transform.Translate(SpinDirection * Speed * 5f * gameData.GetDelta(), Space.Self);
            }
        }
        else if(gameObject.transform.localScale.x > 0)
        {
            gameObject.transform.Translate(-movement * Speed * gameData.GetDelta(), Space.Self);
        }
        else
        {
            gameObject.transform.Translate(movement * Speed * gameData.GetDelta(), Space.Self);
        }
    }

    void OnDrawGizmos()
    {

    }
}
