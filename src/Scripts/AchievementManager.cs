/*
 * Unlocks the achievement in the save data that SaveFileAlpha returns, then reports it to
 * GameCenterSingleton at full progress (100).
 */
using UnityEngine;

public class AchievementManager
{
	public static void GetAchievement(AchID theID)
	{
		Game_Data gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

		gameData.SaveFileAlpha().UnlockedAchievement(theID);
		GameCenterSingleton.Instance.AddAchievementProgress(theID.ToString(), 100);
	}
}
