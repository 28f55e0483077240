/*
 * A boss projectile that moves each frame by the velocity from SetVelocity, scaled by Game_Data's
 * delta; until that call it stays still. Hitting the player kills them when doesDamage is set.
 * Hitting the player or a brick destroys the bullet, while a fireball entering its trigger is
 * destroyed instead.
 */
using UnityEngine;

public class Boss_Bullets : MonoBehaviour
{
	Game_Data gameData;

	public bool doesDamage = true;

	Vector3 myVel = Vector3.zero;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void Update()
	{
		gameObject.transform.position += myVel * gameData.GetDelta();
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player" && doesDamage)
			collision.gameObject.GetComponent<Controls>().PlayerDied();

		if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Brick")
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Fireball")
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
	}

	public void SetVelocity(Vector3 vel)
	{
		myVel = vel;
	}
}
