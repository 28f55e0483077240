/*
 * Moves a fired projectile in a straight line at its set velocity times Game_Data's delta. On
 * touching a brick or a fireball blocker, it hides its sprite and plays death particles before
 * destroying itself.
 */
using UnityEngine;

public class Fireball_Script : MonoBehaviour
{
	Game_Data gameData;
	
	Vector3 myVelocity = new Vector3(0f, 0f, 0f);
	public PackedSprite mySprite;

	public ParticleSystem deathParticles;
	
	int myLevel = 1;
	
	public bool destroyFireball = false;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	public int GetLevel()
	{
		return myLevel;
	} 
	
	public void SetLevel(int newLevel)
	{
		myLevel = newLevel;	
		
		// The level picks the animation by name, so level 3 plays "Shoot_Level3".
		mySprite.PlayAnim("Shoot_Level" + newLevel);
	}

	void Update ()
	{
		if (destroyFireball)
		{
			// After DestroyFireball, movement stops and the object waits until the particles,
			// including child systems, have finished.
			if (!deathParticles.IsAlive(true))
			{	
				Object.Destroy(gameObject);
			}
			return;
		}
		
		gameObject.transform.position += (myVelocity * gameData.GetDelta());
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Brick" || collider.gameObject.tag == "Block_Just_Fireball")
		{
			DestroyFireball();
		}
	}
	
	public void SetVelocity(Vector3 newVel)
	{
		myVelocity = newVel;
	}
	
	public void DestroyFireball()
	{
		destroyFireball = true;
		gameObject.collider.enabled = false;
		mySprite.gameObject.SetActive(false);
		deathParticles.Play();
	}
}
