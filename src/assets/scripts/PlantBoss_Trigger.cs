/*
 * Starts the plant boss fight when the player enters this trigger: it gives the player hearts,
 * wakes the minions through StartFight, raises both barriers and shows the story text outside
 * challenge mode.
 */
using UnityEngine;

public class PlantBoss_Trigger : MonoBehaviour 
{
	private Game_Data gameData;
	
	public BigPod_Script bigPod;
	public BossBarrier bossBarrier;
	public BossBarrier bossBarrier2;
	
	public string storyTrigger;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

	}
	
	
	
	// Use this for initialization
	void OnEnable () 
	{
		 
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	void OnTriggerEnter(Collider collider)
	{		
	  	if (collider.gameObject.tag == "Player") 
		{		
			// Disabling its own collider makes the trigger fire only once.
			GetComponent<Collider>().enabled = false;
			
			gameData.thePlayer.ActivateHearts();
			
			bigPod.StartFight();	
			
			bossBarrier.TurnOn();
			bossBarrier2.TurnOn();
			
			if(!gameData.inChallengeMode)
			{
				gameData.textFactory.DisplayText(storyTrigger);
			}
		}
	}
	
	
	void OnDrawGizmos()
	{	
		
	} 
             
}
