/*
 * Drops a sprite when the player enters this object's trigger, then climbs it back to where it
 * started. The sprite falls at fallSpeed until it is one local Y scale below this object's own
 * position, plays Climb and rises at upSpeed until it reaches the position stored in Awake, where
 * it snaps back and plays Idle. Its animation is paused at first and starts after its own random
 * delay.
 */
using System; 
using UnityEngine;

public class Fall_Enemy : MonoBehaviour
{
	private Game_Data gameData;

	public float fallSpeed = 1;

	public float upSpeed = 0.5f;

	public PackedSprite mySprite;

    bool falling = false;// The monster is currently falling
    bool goingUp = false; // The monster is currently going up
    Vector3 startingPos = new Vector3();

	private float randomStartTime = 0;

	private void Awake()
	{
		startingPos = mySprite.gameObject.transform.position;
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		// Range(0,30)/30 gives a delay from 0 to 1, counted down by GetDelta; a roll of 15 waits
		// 0.5.
		randomStartTime = UnityEngine.Random.Range(0f,30f)/30.0f;
		mySprite.PauseAnim();
	}

	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if(randomStartTime > 0)
		{
			randomStartTime -= gameData.GetDelta();
			if(randomStartTime <= 0)
			{
				mySprite.Start();
			}
		}

        if (falling)
        {
            mySprite.gameObject.transform.position -= new Vector3(0, fallSpeed * gameData.GetDelta(), 0); // Fall down

            // Example: with this object at y 10 and a sprite scale y of 2, the fall ends once the
            // sprite is at y 8 or below.
            if (mySprite.gameObject.transform.position.y <= gameObject.transform.position.y - mySprite.gameObject.transform.localScale.y)
            {
                falling = false;
                goingUp = true;
				mySprite.PlayAnim("Climb");
            }
        }

        if (goingUp)
        {
            mySprite.gameObject.transform.position += new Vector3(0, upSpeed * gameData.GetDelta(), 0); // move the monster up

            // Reaching the start height clears both flags and snaps the sprite exactly onto
            // startingPos, so any overshoot from the last step is removed.
            if (mySprite.gameObject.transform.position.y >= startingPos.y)
            {
                goingUp = false;
                falling = false;
                mySprite.gameObject.transform.position = startingPos;
				mySprite.PlayAnim("Idle");
            }
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
			mySprite.PlayAnim("Fall");
            falling = true;
        }
    }
}
