/*
 * Starts the queen spider fight the first time the player enters this trigger: it turns on the
 * player's hearts, shows the start text outside challenge mode, starts the spider's fight and
 * raises the boss barrier.
 */
using UnityEngine;

public class WebTrigger_Script : MonoBehaviour
{
	private Game_Data gameData;
	public QueenSpider_Script queenSpider;
	public BossBarrier bossBarrier;

	private bool started = false;

	public string textToShow = "SpiderBoss_FightStarted";

	// Use this for initialization
	void Awake ()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void OnEnable()
	{
		// Clearing the flag on each enable lets the fight start again after this object is
		// switched off and on.
		started = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player" & !started)
		{
			started = true;
			gameData.thePlayer.ActivateHearts();
			if(!gameData.inChallengeMode) gameData.textFactory.DisplayText(textToShow);
			queenSpider.FightStarted();
			bossBarrier.TurnOn();
		}
	}

	void OnDrawGizmos()
	{
	}
}
