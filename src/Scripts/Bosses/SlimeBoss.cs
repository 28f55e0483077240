/*
 * Runs the slime boss fight. After StartFight the boss plays StartSuck and waits for Rest. From
 * then on, a fireball makes it sad, and when the sad countdown ends it spits a volley of up to ten
 * slimes toward alternating shoot points, then rests again. Spitting shrinks the body and
 * collider, and swallowing a non-spinning slime grows them back; totalSlimesInside tracks that
 * stock. SlimeDeath counts live slimes down and removes a heart at 20, 10 and 0. Once the hearts
 * report dead or no slimes live, Update paces the boss between two run markers, and a player
 * landing on top finishes it.
 */
using UnityEngine;

public class SlimeBoss : MonoBehaviour
{
    Game_Data gameData;
    public LightExplosion myLight;
    public Life_Point_Collection myHearts;
    public PackedSprite mySprite;
    bool fightStarted = false;
    /// <summary>
    /// SpitOutEnemy indexes entries 0, 1 and 2, so the array needs at least three prefabs; which
    /// one spawns depends on a random roll and the mode.
    /// </summary>
    public GameObject[] SlimeEnemy_Prefab;
    public GameObject mouthPos;
    public GameObject slimeCollection;
    /// <summary>
    /// Cached in Start; while it is still the zero vector, OnDrawGizmos falls back to the live
    /// mouthPos.
    /// </summary>
    Vector3 mouthPosConst = new Vector3(0, 0, 0);
    /// <summary>
    /// Offsets added to the cached mouth position. Each spit aims at one of them, and the same
    /// index is never used twice in a row when more than one exists.
    /// </summary>
    public Vector3[] slimeShootLocations;
    Vector3[] constSlimeShootLocations;
    public GameObject leftRunPos;
    public GameObject rightRunPos;
    bool runningRight = false;
    bool clockwiseSwitch = true;
    bool slimeBossDead = false;
    int lastShot = 0;
    int enemiesToShoot = 0;
    /// <summary>
    /// Counts down from sadTimer seconds after a fireball hit; a volley starts when it crosses
    /// zero.
    /// </summary>
    float mySadTimer = 0;
    float sadTimer = 1.5f;
    bool shooting = false;
    /// <summary>
    /// SlimeDeath lowers this; at 0 the boss stops attacking and starts running.
    /// </summary>
    int totalSlimesAlive = 30;
    /// <summary>
    /// Spitting lowers this and swallowing raises it; it caps each volley's size.
    /// </summary>
    int totalSlimesInside = 30;
    /// <summary>
    /// Direction of the push given to a touching player, scaled by 15 in OnCollisionEnter;
    /// OnDrawGizmos clamps each component to -1..1.
    /// </summary>
    public Vector2 knockBack = new Vector2(0, 1);
    public string SlimeBossShot_Text = "SlimeBoss_Shot";
    public string SlimeBossNoSlimesLeft_Text = "SlimeBoss_AlmostDead";
    public string SlimeBossKilled_Text = "SlimeBoss_Dead";
    public bool startSucking = false;
    /// <summary>
    /// Cleared the first time a slime is swallowed back; it gates the achievement on the kill.
    /// </summary>
    bool achievement_Complete = true;
    public ParticleSystem myDeathParticles1;
    public ParticleSystem myDeathParticles2;
    public ParticleSystem myDeathParticles3;
    // Use this for initialization


    void Awake()
    {
        // Every other method uses gameData, so an object named GAME_DATA with a Game_Data
        // component must exist before this runs.
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

    }

    void Start()
    {
        mouthPosConst = mouthPos.transform.position;
        myHearts.Hide();
        // The collider stays off until StartFight, so neither fireballs nor the player can touch
        // the boss before then.
        collider.enabled = false;
    }

    void OnEnable()
    {
        myHearts.Reset();
        fightStarted = false;
        myLight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Logs the start under a mode-specific key, enables contact and plays StartSuck; Update holds
    /// the fight until the sprite reaches Rest.
    /// </summary>
    public void StartFight()
    {
        if (gameData.inChallengeMode)
        {
            gameData.DataRecord("ChallengeSlime_Start");
        }
        else
        {
            gameData.DataRecord("NormalSlime_Start");
        }
        startSucking = true;
        collider.enabled = true;
        mySprite.PlayAnim("StartSuck");
    }

    public void SlimeDeath()
    {
        totalSlimesAlive--;

        // Starting from 30, the 10th, 20th and 30th deaths each remove one heart; other counts
        // change nothing.
        if (totalSlimesAlive == 20)
        {
            myHearts.MinusHealth();
        }
        else if (totalSlimesAlive == 10)
        {
            myHearts.MinusHealth();
        }
        else if (totalSlimesAlive == 0)
        {
            myHearts.MinusHealth();
            mySprite.PlayAnim("Sad");
            if (!gameData.inChallengeMode)
            {
                gameData.textFactory.DisplayText(SlimeBossNoSlimesLeft_Text);
            }
        }
    }

    public void SpitOutEnemy()
    {
        // No spitting once every slime is dead.
        if (totalSlimesAlive <= 0)
        {
            return;
        }
        gameData.DetectOutsideBounds = false;
        int randomEnemy;
        GameObject spitEnemy = null;
        // The roll is 0..29 (the int upper bound is excluded). Challenge mode: 0-10 gives prefab 1
        // (11 in 30), otherwise prefab 2. Normal mode: 0-5 gives prefab 2 (6 in 30), 6-10 prefab 1
        // (5 in 30), 11-29 prefab 0 (19 in 30).
        randomEnemy = Random.Range(0, 30);

        if (gameData.inChallengeMode)
        {
            if (randomEnemy < 11)
            {
                spitEnemy = Instantiate(SlimeEnemy_Prefab[1], mouthPos.transform.position, this.gameObject.transform.rotation) as GameObject;
            }
            else
            {
                spitEnemy = Instantiate(SlimeEnemy_Prefab[2], mouthPos.transform.position, this.gameObject.transform.rotation) as GameObject;
            }
        }
        else
        {
            if (randomEnemy < 6)
            {
                spitEnemy = Instantiate(SlimeEnemy_Prefab[2], mouthPos.transform.position, this.gameObject.transform.rotation) as GameObject;
            }
            else if (randomEnemy < 11)
            {
                spitEnemy = Instantiate(SlimeEnemy_Prefab[1], mouthPos.transform.position, this.gameObject.transform.rotation) as GameObject;
            }
            else
            {
                spitEnemy = Instantiate(SlimeEnemy_Prefab[0], mouthPos.transform.position, this.gameObject.transform.rotation) as GameObject;
            }
        }
        // Re-rolls until the index differs from the previous shot; with a single location the loop
        // is skipped and that location is reused.
        int nextShot = lastShot;
        while (nextShot == lastShot && slimeShootLocations.Length > 1)
        {
            nextShot = Random.Range(0, slimeShootLocations.Length);
        }
        lastShot = nextShot;
        spitEnemy.transform.parent = slimeCollection.transform;
        spitEnemy.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(mouthPosConst + slimeShootLocations[nextShot]);
        spitEnemy.GetComponent<Slime_Patrol_Script>().SetSpinning();

        // Slimes carrying White_Slime_Fall always spin clockwise; others alternate, and the switch
        // flips on every spit either way.
        if (spitEnemy.GetComponent("White_Slime_Fall") != null)
        {
            spitEnemy.GetComponent<Slime_Patrol_Script>().SetClockwise(true);
        }
        else
        {
            spitEnemy.GetComponent<Slime_Patrol_Script>().SetClockwise(clockwiseSwitch);
        }
        spitEnemy.GetComponent<Slime_Patrol_Script>().SetBoss(this);
        clockwiseSwitch = !clockwiseSwitch;
        // Takes 0.03 off the x and y scale and 0.09 off the sphere radius, the exact inverse of a
        // swallow in OnCollisionEnter; a volley of ten removes 0.3 of scale and 0.9 of radius.
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x - 0.03f, this.gameObject.transform.localScale.y - 0.03f, this.gameObject.transform.localScale.z);
        totalSlimesInside--;
        this.gameObject.GetComponent<SphereCollider>().radius = this.gameObject.GetComponent<SphereCollider>().radius - 0.09f;
    }

    void OnTriggerEnter(Collider collider)
    {
        // While running, only the run markers matter. The left marker makes the x scale negative
        // and sets runningRight; the right marker does the reverse. Fireballs are ignored in this
        // phase and during StartSuck.
        if (myHearts.IsDead() || totalSlimesAlive == 0)
        {
            if (collider.gameObject == leftRunPos)
            {
                this.gameObject.transform.localScale = new Vector3((-Mathf.Abs(this.gameObject.transform.localScale.x)), this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
                runningRight = true;
            }
            else if (collider.gameObject == rightRunPos)
            {
                this.gameObject.transform.localScale = new Vector3((Mathf.Abs(this.gameObject.transform.localScale.x)), this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
                runningRight = false;
            }
            return;
        }

        if (startSucking)
        {
            return;
        }
        if (collider.gameObject.tag == "Fireball")
        {
            collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
            // The fireball is consumed either way, but it starts the 1.5 s countdown only when
            // none is running and no volley is in progress.
            if (mySadTimer <= 0 && !shooting)
            {
                mySadTimer = sadTimer;
                mySprite.PlayAnim("Sad");
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Once the hearts are dead, contact matters only as the finishing stomp; the return also
        // stops knockback and swallowing.
        if (myHearts.IsDead())
        {
            // Counts as a stomp when the player's y minus half its y scale is above the boss
            // centre. Example: a player at y 2.0 with scale 1 has a bottom of 1.5, which beats a
            // boss at y 1.2.
            if (collision.gameObject.tag == "Player")
            {
                // Player is above us, KILL SLIME
                if ((collision.gameObject.transform.position.y - (collision.gameObject.transform.localScale.y / 2)) > this.gameObject.transform.position.y)
                {
                    // Turning the collider off lets the kill happen only once.
                    this.gameObject.collider.enabled = false;
                    mySprite.Hide(true);
                    myDeathParticles1.Play();
                    myDeathParticles2.Play();
                    myDeathParticles3.Play();
                    myLight.gameObject.SetActive(true);
                    myLight.exploding = true;
                    if (!gameData.inChallengeMode)
                    {
                        gameData.DataRecord("NormalSlime_Killed");
                        gameData.textFactory.DisplayText(SlimeBossKilled_Text);
                        gameData.SaveFile().SetSlimeBossDead();
                    }
                    else
                    {
                        // In challenge mode nothing is saved; instead myLight is given the next
                        // location, the spider boss room with a ChallengeStart entry.
                        gameData.DataRecord("ChallengeSlime_Killed");
                        myLight.NextLocation("ROOM_A26_BOSSROOM_SPIDER", "ChallengeStart");
                    }
                    // Awarded only if no slime was swallowed back during the fight.
                    if (achievement_Complete)
                    {
                        gameData.DataRecord("Achievement_SlimeBoss");
                        AchievementManager.GetAchievement(AchID.Achievement_SlimeBoss);
                        gameData.textFactory.ClearAfterCurrent();
                        gameData.CreatePopup("Defeated the Slime Boss without him healing!\nAchievement Unlocked!", "Achievement_SlimeBoss");
                    }

                }
            }
            return;
        }

        // A slime still spinning from a spit is left alone. Otherwise it is destroyed and returned
        // to the stock, and the boss grows by the 0.03 scale and 0.09 radius a spit removes.
        if (collision.gameObject.tag == "Enemy")
        {
            if (collision.gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning())
            {
                return;
            }
            achievement_Complete = false;
            totalSlimesInside++;
            Destroy(collision.gameObject);
            this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + 0.03f, this.gameObject.transform.localScale.y + 0.03f, this.gameObject.transform.localScale.z);
            this.gameObject.GetComponent<SphereCollider>().radius = this.gameObject.GetComponent<SphereCollider>().radius + 0.09f;
        }
        else if (collision.gameObject.tag == "Player")
        {
            // With the default (0, 1), the player is launched straight up at 15 units per second.
            collision.gameObject.rigidbody.velocity = (knockBack * 15f);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (slimeBossDead)
        {
            return;
        }
        // Running phase: the boss moves 1 unit per second of game delta along x, and the run
        // markers flip its direction.
        if (myHearts.IsDead() || totalSlimesAlive <= 0)
        {
            if (runningRight)
            {
                this.gameObject.transform.position = this.gameObject.transform.position + new Vector3(1f * gameData.GetDelta(), 0, 0);
            }
            else
            {
                this.gameObject.transform.position = this.gameObject.transform.position - new Vector3(1f * gameData.GetDelta(), 0, 0);
            }
            return;
        }
        // Waits for the current animation to be Rest before enabling the fight and clearing
        // shooting.
        if (startSucking)
        {
            if (mySprite.GetCurAnim().name == "Rest")
            {
                startSucking = false;
                fightStarted = true;
                shooting = false;
            }
            return;
        }

        if (!fightStarted)
        {
            return;
        }

        // While the countdown runs, the boss does nothing else. When it crosses zero, a volley of
        // 10 starts, capped by the stock; for example, 7 slimes inside gives 7.
        if (mySadTimer > 0)
        {
            mySadTimer -= gameData.GetDelta();
            if (mySadTimer <= 0)
            {
                mySprite.PlayAnim("Shoot");
                shooting = true;
                enemiesToShoot = 10;
                if (enemiesToShoot > totalSlimesInside)
                {
                    enemiesToShoot = totalSlimesInside;
                }
            }
            else
            {
                return;
            }
        }
        // After Shoot finishes, one slime is spat per frame. At zero the volley ends with Rest,
        // plus the text outside challenge mode; a stock of 0 ends it at once.
        if (shooting && !mySprite.IsAnimating())
        {
            if (enemiesToShoot == 0)
            {
                if (!gameData.inChallengeMode)
                {
                    gameData.textFactory.DisplayText(SlimeBossShot_Text);
                }
                shooting = false;
                mySprite.PlayAnim("Rest");
            }
            else
            {
                SpitOutEnemy();
                enemiesToShoot--;
            }
        }
    }

    #region Gizmos

    /// <summary>
    /// Marks each shoot target with a yellow sphere and draws knockBack three units long. The clamp
    /// here keeps each axis of the push within 15 once gizmos have been drawn.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        foreach (Vector3 pos in slimeShootLocations)
        {
            if (mouthPosConst == new Vector3(0, 0, 0))
            {
                Gizmos.DrawSphere(mouthPos.transform.position + pos, 0.25f);
            }
            else
            {
                Gizmos.DrawSphere(mouthPosConst + pos, 0.25f);
            }
        }
        if (knockBack.x > 1)
            knockBack = new Vector2(1, knockBack.y);
        if (knockBack.x < -1)
            knockBack = new Vector2(-1, knockBack.y);

        if (knockBack.y > 1)
            knockBack = new Vector2(knockBack.x, 1);
        if (knockBack.y < -1)
            knockBack = new Vector2(knockBack.x, -1);

        Gizmos.DrawLine(this.gameObject.transform.position,
            this.gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0) * 3f);
    }

    #endregion

}
