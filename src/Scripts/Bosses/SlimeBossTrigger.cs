/*
 * Starts the slime boss fight when the player touches this bobbing object. The touch activates the
 * player's hearts, the boss and the barrier, then flies its sprite, spinning, into
 * moveTowardsObject and destroys itself on arrival. Until then it bobs in a quarter-unit band
 * above its starting height.
 */
using UnityEngine;

public class SlimeBossTrigger : MonoBehaviour
{
    Game_Data gameData;
    public SlimeBoss slimeBoss;
    public BossBarrier bossBarrier;
    Vector3 startingPoint;
    public GameObject mySprite;
    bool goingUp = true;
    public ParticleSystem particleIdle;
    public Color particleColor = Color.red;
    Color lastParticleColor = Color.red;
    public GameObject moveTowardsObject;
    bool movingIntoBoss = false;
    public string SlimeBossStarted_Text = "SlimeBoss_Started";

    void Awake()
    {
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
    }

    // Use this for initialization
    void Start()
    {
        // The starting height is the lower bound of the bob.
        startingPoint = this.gameObject.transform.position;
        particleIdle.startColor = particleColor;
    }

    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (movingIntoBoss)
        {
            // The sprite turns 70 degrees per second and moves 5 units per second; MoveTowards
            // lands exactly on the target, so the equality check ends the flight.
            mySprite.transform.eulerAngles = new Vector3(0, 0, (mySprite.gameObject.transform.eulerAngles.z - 70 * gameData.GetDelta()));
            mySprite.transform.position = Vector3.MoveTowards(mySprite.transform.position, moveTowardsObject.transform.position, 5 * gameData.GetDelta());
            if (mySprite.transform.position == moveTowardsObject.transform.position)
            {
                if (!gameData.inChallengeMode)
                {
                    gameData.textFactory.DisplayText(SlimeBossStarted_Text);
                }
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (goingUp)
            {
                // Translate moves along the object's own axes at 0.125 units per second: up until
                // more than 0.25 above the start, then down until below it, about 2 seconds each
                // way.
                transform.Translate(new Vector3(0, 0.125f * gameData.GetDelta(), 0));
                if (transform.position.y > startingPoint.y + 0.25f)
                {
                    goingUp = false;
                }
            }
            else
            {
                transform.Translate(new Vector3(0, -0.125f * gameData.GetDelta(), 0));
                if (transform.position.y < startingPoint.y)
                {
                    goingUp = true;
                }
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            gameData.thePlayer.ActivateHearts();
            // Disabling its own collider makes the start fire only once.
            this.gameObject.collider.enabled = false;
            particleIdle.gameObject.SetActive(false);
            slimeBoss.StartFight();
            bossBarrier.TurnOn();
            movingIntoBoss = true;
        }
    }

    #region Gizmos
    void OnDrawGizmos()
    {
        // Editor-side: a changed particleColor is pushed to the particle system, and the red X
        // marks where the sprite will fly.
        if (lastParticleColor != particleColor)
        {
            lastParticleColor = particleColor;
            particleIdle.startColor = particleColor;
        }
        Gizmos.color = Color.red;
        Gizmos.DrawLine(moveTowardsObject.gameObject.transform.position - new Vector3(0.25f, 0.25f, 0), moveTowardsObject.gameObject.transform.position + new Vector3(0.25f, 0.25f, 0));
        Gizmos.DrawLine(moveTowardsObject.gameObject.transform.position - new Vector3(0.25f, -0.25f, 0), moveTowardsObject.gameObject.transform.position + new Vector3(0.25f, -0.25f, 0));
    }

    #endregion
}
