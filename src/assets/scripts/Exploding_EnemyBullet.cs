/*
 * Moves an enemy bullet in a straight line every frame at the velocity given by SetVelocity,
 * scaled by the game's delta. Hitting the player kills them and throws them back. Hitting the
 * player or a brick, or a fireball of high enough level, starts the death sequence: the sprite is
 * hidden, the collider disabled and particles played until they end, then the object is destroyed.
 */
using UnityEngine;

public class Exploding_EnemyBullet : MonoBehaviour
{
	private Game_Data gameData;

    private Vector3 myVel = new Vector2(0, 0);

    public ParticleSystem deathParticles;

    private bool destroyBullet = false;

    public int requiredFireballLevel = 1;

    public float throwbackSpeed = 10;

	private void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	// Update is called once per frame
	void Update()
	{
        if (destroyBullet)
        {
            // Once dying, the bullet stops moving and only waits for the particles to finish.
            if (!deathParticles.isPlaying) Destroy(gameObject);
            return;
        }
        gameObject.transform.position += myVel * gameData.GetDelta();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Controls>().PlayerDied();
            Vector3 dir = (gameObject.transform.position - collision.gameObject.transform.position);
            // dir points from the player to the bullet, so its negation pushes the player away
            // from the bullet at throwbackSpeed times that distance.
            collision.gameObject.rigidbody.velocity = -dir * throwbackSpeed;
        }
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Brick")
        {
            DestroyBullet();
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.tag == "Fireball")
        {
            collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
            // The fireball is spent whatever its level; only one at or above requiredFireballLevel
            // also destroys the bullet.
            if (collider.gameObject.GetComponent<Fireball_Script>().GetLevel() < requiredFireballLevel) return;
            DestroyBullet();
        }
    }

    public void DestroyBullet()
    {
        destroyBullet = true;
        gameObject.GetComponent<PackedSprite>().Hide(true);
        collider.enabled = false;
        deathParticles.gameObject.SetActive(true);
        deathParticles.Play();
    }

    public void SetVelocity(Vector2 vel)
    {
        myVel = new Vector3(vel.x, vel.y, 0);
    }
}
