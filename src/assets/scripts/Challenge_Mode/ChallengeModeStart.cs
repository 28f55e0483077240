using UnityEngine;

// A boss room's challenge door: puts the player on the room's boss trigger, so the fight starts through it.
public class ChallengeModeStart : MonoBehaviour
{
	protected Game_Data gameData;
	public GameObject bossTrigger;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	public virtual void StartChallenge()
	{
		gameData.thePlayer.transform.position = bossTrigger.transform.position;
	}
}
