/// <summary>
/// Lazily creates one shared instance on first access and calls Initialize, which here does
/// nothing; AddAchievementProgress always returns false.
/// </summary>
public class GameCenterSingleton 
{	
	private static GameCenterSingleton instance;

	public static GameCenterSingleton Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameCenterSingleton();
				instance.Initialize();
			}

			return instance;
		}
	}


    public bool AddAchievementProgress(string achievementID, float percentageToAdd)
    {
        return false;
    }

    public void Initialize()
    {
    }

}
