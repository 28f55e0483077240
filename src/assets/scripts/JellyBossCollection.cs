using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coordinates the boss jellies. It counts how many have emerged and how many have fully died,
/// chooses who shoots next, and tracks the one-heart-apart achievement. The counts assume exactly
/// four jellies.
/// </summary>
public class JellyBossCollection : MonoBehaviour {
	
	private Game_Data gameData; //Game data, keeps track of our game
	
	public Controls player; //Player in the scene
	
	public List<JellyBoss> jellyBosses; //List of the current boss jellys
	
	public MovingPlatform movingPlatform; //The platform we can drop through
	
	private int jellysActivated = 0; //Jellys that have emerged from the ground
	private int jellysCurrentlyShooting = 0; //Jellys who are still shooting
	
	public LightExplosion myLight; //Light explosion that happens after all 4 are dead
	
	private int trueDeaths = 0; //Amount of jellys that have stopped shaking and dissapeared.
	public string DeadBoss_Text = "JellyBoss_Dead"; //Text that pops up when we complete the game.
	
	private bool achievementComplete = true; //If we get the achievement, where no jelly is more than 1 heart above or below another
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
			
	}
	
	void OnEnable(){
		myLight.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each JellyBossExplosionTrigger calls this once. The fourth call starts the fight: the
	/// counter goes from 0 to -1, which passes the &lt;= 0 check and picks the first shooters.
	/// </summary>
	public void JellyActivated(){
		gameData.FreezePlayer(false);
		jellysActivated++;
		movingPlatform.TurnOn();
		//When all 4 activated, we get to start the next part.
		if(jellysActivated == 4){
			
			if(gameData.inChallengeMode){
				gameData.DataRecord("ChallengeJelly_Start");
			}
			else{
				gameData.DataRecord("NormalJelly_Start");
			}
			
			gameData.thePlayer.ActivateHearts();
			FinishedShooting(null);
		}
	}
	
	//One jelly has died
	public void JellyDead(JellyBoss jelly){
		//Remove them from the list
		jellyBosses.Remove(jelly);
		// Passing null decrements the shooter count even if this jelly wasn't shooting. The <= 0
		// test absorbs negative counts, so the fight never waits on a dead shooter.
		FinishedShooting(null); //Just to make sure our game doesn't hang up on me.
	}
	
	//The jelly boss finally dies and disappears, when the last one does, blow up and get steam achievement.
	public void JellyFinishedDying(){
		trueDeaths++;
		//If all are dead, big explosion OMG!
		if(trueDeaths == 4){
			gameData.FreezePlayer(false);
			
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			if(!gameData.inChallengeMode){
				gameData.DataRecord("NormalJelly_Killed");
				gameData.textFactory.DisplayText(DeadBoss_Text);
				gameData.SaveFile().SetJellyBossDead();
			}
			else{
				if(Application.isWebPlayer)
				{
					Application.ExternalCall("kongregate.stats.submit", "ChallengeMode", 1);
				}
			
				if(!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_ChallengeMode)){
					gameData.DataRecord("Achievement_ChallengeMode");
				}
				else{
					gameData.DataRecord("ChallengeMode_CompletedAgain");
				}
				AchievementManager.GetAchievement(AchID.Achievement_ChallengeMode);
				//Ugly, but works
				gameData.CreatePopup("Challenge Mode Complete! Congraulations!\nAchievement Unlocked!");
				myLight.GoToMenu();
			}
			
			//Unlock achievement
			if(achievementComplete){
				
				if(!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_JellyBoss)){
					gameData.DataRecord("Achievement_JellyBoss");
				}
				AchievementManager.GetAchievement(AchID.Achievement_JellyBoss);
				//No time to do this right i've realized
				gameData.textFactory.ClearAfterCurrent();
				gameData.CreatePopup("Defeat the final boss, with all enemies staying within 1 heart of each other. \n Achievement Unlocked!","Achievement_JellyBoss");
			}
		}
	}
	
	//One jelly has finish shooting
	public void FinishedShooting(JellyBoss lastShooter){
		//First check to make sure that jellies don't get X hearts apart.
		foreach(JellyBoss jelly in jellyBosses){ //check the first jelly
			// Dead jellies are removed from the list, but destroyed entries compare equal to null
			// and are skipped here.
			if(jelly == null) continue;
			foreach(JellyBoss innerjelly in jellyBosses){ //against the other jellies
				if(innerjelly == jelly || innerjelly == null) continue;
				//If their health difference is greater than 1, don't get the achievement
				if(Mathf.Abs(jelly.myHearts.GetHealth() - innerjelly.myHearts.GetHealth()) > 1){ 
					achievementComplete = false;
				}
			}
		}
		
		
		//They've all stopped shooting, decide who shoots next
		jellysCurrentlyShooting--;
		// Bullets per jelly are 5 minus the number alive: 4 alive gives 1 bullet, 3 gives 2, 2
		// gives 3, and the last one gets 4.
		if(jellysCurrentlyShooting <= 0 && jellyBosses.Count > 0){
			//Only 1 left
			if(jellyBosses.Count == 1){
				jellyBosses[0].SetCanShoot(5 - jellyBosses.Count);
				jellysCurrentlyShooting = 1;
			}
			//2 or more, decide 2
			else{
				//First one
				int firstJelly = Random.Range(0,jellyBosses.Count);
				// The jelly that just shot isn't picked first. With null, any index is accepted.
				while(jellyBosses[firstJelly] == lastShooter){
					firstJelly = Random.Range(0,jellyBosses.Count);
				}
				//Second one
				int secondJelly = firstJelly;
				// With exactly two left, the second pick must be the only other index, so
				// lastShooter is allowed then. Otherwise this loop could never end.
				while(secondJelly == firstJelly || (jellyBosses.Count > 2 && jellyBosses[secondJelly] == lastShooter) ){
					secondJelly = Random.Range(0,jellyBosses.Count);
				}
				jellyBosses[firstJelly].SetCanShoot(5 - jellyBosses.Count);
				jellyBosses[secondJelly].SetCanShoot(5 - jellyBosses.Count);
				jellysCurrentlyShooting = 2;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
