/*
 * Plays the ending cutscene as a state machine that advances one step per frame. It starts when a
 * fireball hits this trigger after the jelly boss is dead, which freezes the player and sets the
 * first step. From there Update runs flashes and ghost moves, story text, the player being shot
 * and turned to stone, a camera zoom and typed-out end stats. Every timed step scales its speed by
 * the game data's delta times text speed, and a positive waitTime holds the machine until it
 * counts down. The menu button then calls MenuButtonClicked, which fades to black, records finish
 * statistics and achievements, and hands off to the game data's finished-game handling.
 */
using UnityEngine;

public class FinalRoomTrigger : MonoBehaviour {

  /// <summary>
  /// Looked up in Awake from the object named GAME_DATA. Every step reads delta, text speed, the
  /// player and the save file through it.
  /// </summary>
  private Game_Data gameData;

  public GameObject theRoom;
  public Texture roomTextureNormal, roomTextureBroken;
  public string finalStoryStart;
  public string finalStoryStart_100Percent;
  public string finalStoryPart2;
  public string finalStoryPart3;
  public GameObject theFlash;
  public GameObject blackFlash;
  public Ghost2 theGhost;
  public GameObject moveGhost1;
  public GameObject moveGhost2, moveGhost3;
  public GameObject moveGhost_ToPlayer;
  /// <summary>
  /// Alpha change per scaled second, in 0–255 units. The default 510 gives 510/255 = 2 alpha per
  /// second, so a full fade takes half a scaled second.
  /// </summary>
  public float flashSpeed = 510;

  public GameObject playerMoveupPos;
  public PackedSprite ghostBullet;
  public GameObject bulletPos;
  public GameObject playerGlow;
  public TextMesh TheEndText;
  public TextMesh TimeText;
  public TextMesh DeathsText;
  public TextMesh PercentText;
  public GameObject menuButton;

  /// <summary>
  /// Update has a branch only for some of these steps. None and Finished have no branch, so the
  /// machine sits idle on them.
  /// </summary>
  private enum AnimationStep
  {
    None = 0,
    WaitForText1,
    WaitForFlash,
    WaitForFlash2,
    MoveGhost1,
    MoveGhost2,
    WaitForText2,
    Shock1,
    Shock2,
    GhostShoot,
    WaitForBlack1,
    WaitForBlack2,
    MovePlayerUp,
    FadeBlackOut_WhiteIn,
    WaitForFlash3,
    WaitForText3,
    MoveGhost3,
    MoveGhost_ToPlayer,
    WaitForText2_1,
    ZoomCamera,
    ShowEndText,
    ShowTimeText,
    ShowDeathsText,
    ShowCompleteText,
    ShowMenuButton,
    WaitForBlack3,
    Finished,
  };
  private AnimationStep myAnimStep;
  /// <summary>
  /// Pause in scaled seconds. While it is above zero, Update only counts it down and no step runs.
  /// </summary>
  private float waitTime = 0;
  public ParticleSystem myParticles;

  /// <summary>
  /// Each flag lets one statistics group record only once. WaitForBlack3 is entered again after
  /// every early return for an achievement popup.
  /// </summary>
  private bool reportedFinish = false;
  private bool reported100 = false;
  private bool reportedDeaths = false;
  private bool reportedTimed = false;

  private void Awake()
  {
    gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
  }

  // Use this for initialization
  void Start () 
  {
    // These writes go to shared materials, so a previous run can leave its values behind. Start
    // resets both overlays to fully transparent and the room to its intact texture.
    theFlash.renderer.sharedMaterial.color = new Color(1f, 1f, 1f, 0);

    blackFlash.renderer.sharedMaterial.color = new Color (0f, 0f, 0f, 0);
    theGhost.mySprite.Hide(true);
    ghostBullet.Hide(true);
    theRoom.renderer.sharedMaterial.mainTexture = roomTextureNormal;

    // The glow waits at the origin until MovePlayerUp starts placing it beside the player.
    playerGlow.transform.position = Vector3.zero;

    TheEndText.text = string.Empty;
    TimeText.text = string.Empty;
    DeathsText.text = string.Empty;
    PercentText.text = string.Empty;

    // Hidden until the ShowMenuButton step turns it on.
    menuButton.SetActive(false);
  }
	
	// Update is called once per frame
  void Update()
  {
    // A pending pause takes priority: no animation step runs on a frame where waitTime is still
    // positive.
    if (waitTime > 0)
    {
		  waitTime -= gameData.GetDelta() * gameData.GetTextSpeed();
    }
    else if (myAnimStep == AnimationStep.WaitForFlash)
    {
      // White fade-in. At the default speed it goes from 0 to full in about 0.5 scaled seconds.
      theFlash.renderer.sharedMaterial.color = new Color(1f, 1f, 1f,
        theFlash.renderer.material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

      if (theFlash.renderer.material.color.a >= 1)
      {
        myAnimStep = AnimationStep.WaitForFlash2;

        // The ghost is moved onto the player while the screen is fully white. Its own depth is
        // kept, and it is still hidden.
        theGhost.transform.position = new Vector3(
          gameData.thePlayer.transform.position.x,
          gameData.thePlayer.transform.position.y,
          theGhost.transform.position.z);

        // The room is swapped to its broken texture while the white flash covers the change.
        theRoom.renderer.sharedMaterial.mainTexture = roomTextureBroken;
      }
    }
    else if (myAnimStep == AnimationStep.WaitForFlash2)
    {
      theFlash.renderer.sharedMaterial.color = new Color(1f, 1f, 1f,
          theFlash.renderer.material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

      if (theFlash.renderer.material.color.a <= 0)
      {
        theGhost.mySprite.Hide(false);
        myAnimStep = AnimationStep.MoveGhost1;

        // A completion percentage above 99 picks the alternate opening text. That text is left
        // playing while the ghost moves.
        if (gameData.SaveFile().getPercentage() > 99)
        {
          gameData.textFactory.DisplayText(finalStoryStart_100Percent);
        }
        else
        {
          gameData.textFactory.DisplayText(finalStoryStart);
        }
      }
    }
    else if (myAnimStep == AnimationStep.MoveGhost1)
    {
      // MoveTowards lands exactly on the target once the remaining distance is below one step.
      // That is why the exact equality check below can succeed.
      theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position, 
        moveGhost1.transform.position, (2.5f) * (gameData.GetDelta() * gameData.GetTextSpeed()));
      if (theGhost.gameObject.transform.position == moveGhost1.transform.position)
      {
        theGhost.StartIdle();
        myAnimStep = AnimationStep.WaitForText1;
      }
    }
    else if (myAnimStep == AnimationStep.WaitForText1)
    {
      // Waits for the text started at the end of the first flash to finish.
      if (!gameData.textFactory.IsPlaying())
      {
        myAnimStep = AnimationStep.WaitForBlack1;
      }
    }
    else if (myAnimStep == AnimationStep.WaitForBlack1)
    {
      // Black fade-in. The setup below runs only once the screen is fully black.
      blackFlash.renderer.sharedMaterial.color = new Color(0f, 0f, 0f, 
        blackFlash.renderer.material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
      if (blackFlash.renderer.material.color.a >= 1)
      {
        // Sets the player's depth to -2. WaitForFlash3 puts it back to 0.
        gameData.thePlayer.transform.position = new Vector3(
          gameData.thePlayer.transform.position.x,
          gameData.thePlayer.transform.position.y,
          -2);

        // Forces the ghost's x scale negative and the player's positive, so the two face in
        // opposite directions.
        theGhost.transform.localScale = new Vector3(-Mathf.Abs(theGhost.transform.localScale.x),
          theGhost.transform.localScale.y,
          theGhost.transform.localScale.z);

        gameData.thePlayer.transform.localScale = new Vector3(Mathf.Abs(gameData.thePlayer.transform.localScale.x),
          gameData.thePlayer.transform.localScale.y,
          gameData.thePlayer.transform.localScale.z);

        myAnimStep = AnimationStep.MovePlayerUp;

        // Scripted control replaces input and animation, and gravity is turned off so that
        // MoveTowards can lift the player without falling back.
        gameData.thePlayer.overrideMovement = true;
        gameData.thePlayer.overrideAnimations = true;
        gameData.thePlayer.dropDown = false;

        gameData.FreezePlayer(true);
        gameData.thePlayer.rigidbody.useGravity = false;
      }
    }
    else if (myAnimStep == AnimationStep.MovePlayerUp)
    {
      // Lifts the player at 3 units per scaled second. The glow follows one unit further along z.
      gameData.thePlayer.transform.position = Vector3.MoveTowards(gameData.thePlayer.transform.position,
        playerMoveupPos.transform.position, 3f * (gameData.GetDelta() * gameData.GetTextSpeed()));

      Vector3 playerPos = gameData.thePlayer.transform.position;
      playerPos.z = gameData.thePlayer.transform.position.z + 1;
      playerGlow.transform.position = playerPos;

      if (gameData.thePlayer.transform.position == playerMoveupPos.transform.position)
      {
        myAnimStep = AnimationStep.GhostShoot;
        // The bullet starts at the ghost's position. The ghost plays Move for one frame, and the
        // next branch switches it back to Idle.
        ghostBullet.transform.position = theGhost.transform.position;
        ghostBullet.Hide(false);

        theGhost.mySprite.PlayAnim("Move");
      }
    }
    else if (myAnimStep == AnimationStep.GhostShoot)
    {
      if (theGhost.mySprite.GetCurAnim().name == "Move")
      {
        theGhost.mySprite.PlayAnim("Idle");
      }

      // The bullet moves at 1 unit per scaled second toward wherever the player is now.
      ghostBullet.transform.position = Vector3.MoveTowards(ghostBullet.transform.position, 
        gameData.thePlayer.transform.position, 1 * (gameData.GetDelta() * gameData.GetTextSpeed()));

      if (ghostBullet.transform.position == gameData.thePlayer.transform.position)
      {
        myAnimStep = AnimationStep.FadeBlackOut_WhiteIn;
      }
    }
    else if (myAnimStep == AnimationStep.FadeBlackOut_WhiteIn)
    {
      // Cross-fade: black fades out while white fades in at the same rate. Both must finish before
      // the step ends.
      blackFlash.renderer.sharedMaterial.color = new Color(0f, 0f, 0f,
        blackFlash.renderer.material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

      theFlash.renderer.sharedMaterial.color = new Color(1f, 1f, 1f,
        theFlash.renderer.material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

      if (blackFlash.renderer.sharedMaterial.color.a <= 0 &&
        theFlash.renderer.sharedMaterial.color.a >= 1)
      {
        // The player is turned to stone while the screen is fully white. The bullet and glow are
        // removed at the same moment.
        gameData.thePlayer.TurnToStone();
        myAnimStep = AnimationStep.WaitForFlash3;
        ghostBullet.gameObject.SetActive(false);
        playerGlow.SetActive(false);
      }
    }
    else if (myAnimStep == AnimationStep.WaitForFlash3)
    {
      // White fade-out. Afterwards, gravity and dropDown let the stone player fall, and depth
      // returns to 0.
      theFlash.renderer.sharedMaterial.color = new Color(1f, 1f, 1f,
          theFlash.renderer.material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

      if (theFlash.renderer.material.color.a <= 0)
      {
        gameData.thePlayer.dropDown = true;
        gameData.thePlayer.overrideMovement = true;
        gameData.thePlayer.rigidbody.useGravity = true;
        gameData.thePlayer.transform.position = new Vector3(gameData.thePlayer.transform.position.x,
          gameData.thePlayer.transform.position.y,
          0);

        myAnimStep = AnimationStep.MoveGhost_ToPlayer;
      }
    }
    else if (myAnimStep == AnimationStep.MoveGhost_ToPlayer)
    {
      // The ghost moves to the player at 1.5 units per scaled second. The second story text starts
      // only when it arrives.
      theGhost.transform.position = Vector3.MoveTowards(theGhost.transform.position,
        moveGhost_ToPlayer.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));

      if (theGhost.transform.position == moveGhost_ToPlayer.transform.position)
      {
        myAnimStep = AnimationStep.WaitForText2;
        gameData.textFactory.DisplayText(finalStoryPart2);
      }
    }
    else if (myAnimStep == AnimationStep.WaitForText2)
    {
      if (!gameData.textFactory.IsPlaying())
      {
        // Flips the ghost's facing, then pauses for 2 scaled seconds before WaitForText2_1 can
        // run.
        theGhost.transform.localScale = new Vector3(-theGhost.transform.localScale.x,
          theGhost.transform.localScale.y,
          theGhost.transform.localScale.z);

        waitTime = 2;
        myAnimStep = AnimationStep.WaitForText2_1;
      }
    }
    else if (myAnimStep == AnimationStep.WaitForText2_1)
    {
      // This step has no condition. It runs on the first frame after the pause, starting the last
      // text while the ghost moves on.
      myAnimStep = AnimationStep.MoveGhost2;
      gameData.textFactory.DisplayText(finalStoryPart3);
      theGhost.mySprite.PlayAnim("Move");
    }
    else if (myAnimStep == AnimationStep.MoveGhost2)
    {
      theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position,
        moveGhost2.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
      if (theGhost.gameObject.transform.position == moveGhost2.transform.position)
      {
        myAnimStep = AnimationStep.MoveGhost3;
      }
    }
    else if (myAnimStep == AnimationStep.MoveGhost3)
    {
      theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position,
        moveGhost3.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
      // Both conditions are needed: the ghost must have reached the last point and the final text
      // must be finished before the zoom starts.
      if (theGhost.gameObject.transform.position == moveGhost3.transform.position &&
        !gameData.textFactory.IsPlaying())
      {
        myAnimStep = AnimationStep.ZoomCamera;
      }
    }
    else if (myAnimStep == AnimationStep.ZoomCamera)
    {
      // The vertical move runs at 0.25 units per scaled second. Its target is just below the
      // player and at z 0.
      Camera.main.transform.position = Vector3.MoveTowards(
        Camera.main.transform.position, new Vector3(
          Camera.main.transform.position.x,
          gameData.thePlayer.transform.position.y - 0.1413574f,
          0),
          0.25f * (gameData.GetDelta() * gameData.GetTextSpeed()));

      // The horizontal move is separate and runs at 0.5 units per scaled second, twice the
      // vertical rate.
      Camera.main.transform.position = Vector3.MoveTowards(
         Camera.main.transform.position, new Vector3(
          gameData.thePlayer.transform.position.x,
          Camera.main.transform.position.y,
          Camera.main.transform.position.z),
          0.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));

      // The orthographic size shrinks toward 1 at 0.5 per scaled second. A size already below 1 is
      // snapped up to 1.
      if (Camera.main.orthographicSize > 1)
      {
        Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, 1,
          0.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
      }
      else if (Camera.main.orthographicSize < 1)
      {
        Camera.main.orthographicSize = 1;
      }

      // The zoom ends only when the camera sits exactly on the offset point below the player and
      // the size is exactly 1. A 1.5-second pause follows.
      if (Camera.main.transform.position == new Vector3(
        gameData.thePlayer.transform.position.x,
        gameData.thePlayer.transform.position.y - 0.1413574f,
        Camera.main.transform.position.z) &&
        Camera.main.orthographicSize == 1)
      {
        waitTime = 1.5f;
        myAnimStep = AnimationStep.ShowEndText;
      }
    }
    else if (myAnimStep == AnimationStep.ShowEndText)
    {
      // Typewriter effect: each pass appends the next character of the target. Each character then
      // waits the target's length divided by 120, so "The End" waits 7/120 ≈ 0.058 scaled seconds
      // per letter.
      if (TheEndText.text != "The End")
      {
        TheEndText.text += "The End".Substring(TheEndText.text.Length, 1);
        waitTime = "The End".Length / 120.0f;
      }
      else
      {
        waitTime = 1.5f;
        myAnimStep = AnimationStep.ShowTimeText;
      }
    }
    else if (myAnimStep == AnimationStep.ShowTimeText)
    {
      // Same typewriter effect with a target built from the save. For example, a 12-character line
      // waits 0.1 per character.
      if (TimeText.text != "Time: " + gameData.SaveFile().getTimePlayed_str())
      {
        TimeText.text += ("Time: " + gameData.SaveFile().getTimePlayed_str()).Substring(TimeText.text.Length, 1);
        waitTime = ("Time: " + gameData.SaveFile().getTimePlayed_str()).Length / 120.0f;
      }
      else
      {
        waitTime = 1.5f;
        myAnimStep = AnimationStep.ShowDeathsText;
      }
    }
    else if (myAnimStep == AnimationStep.ShowDeathsText)
    {
      if (DeathsText.text != "Deaths: " + gameData.SaveFile().getDeaths())
      {
        DeathsText.text += ("Deaths: " + gameData.SaveFile().getDeaths()).Substring(DeathsText.text.Length, 1);
        waitTime = ("Deaths: " + gameData.SaveFile().getDeaths()).Length / 120.0f;
      }
      else
      {
        waitTime = 1.5f;

        // This clears the dontSave flag that the trigger set before BeatenGame runs. The
        // completion text in the next step reads the percentage only after this call.
        gameData.dontSave = false;
        gameData.SaveFile().BeatenGame();

        gameData.theInterface.interfaceText.UpdateText();
        myAnimStep = AnimationStep.ShowCompleteText;
      }
    }
    else if (myAnimStep == AnimationStep.ShowCompleteText)
    {
      if (PercentText.text != gameData.SaveFile().getPercentage() + "% Completed!")
      {
        PercentText.text += (gameData.SaveFile().getPercentage() + "% Completed!").Substring(PercentText.text.Length, 1);
        waitTime = (gameData.SaveFile().getPercentage() + "% Completed!").Length / 120.0f;
      }
      else
      {
        waitTime = 1.5f;
        myAnimStep = AnimationStep.ShowMenuButton;
      }
    }
    else if (myAnimStep == AnimationStep.ShowMenuButton)
    {
      // Web player builds send an external stat call. The speed-up control is then hidden and the
      // button shown, and the machine idles until MenuButtonClicked.
      if (Application.isWebPlayer)
      {
        Application.ExternalCall("kongregate.stats.submit", "MageVsGame", 1);
      }

      gameData.theInterface.speedUp.SetActive(false);
      menuButton.SetActive(true);
      myAnimStep = AnimationStep.Finished;
    }
    else if (myAnimStep == AnimationStep.WaitForBlack3)
    {
      // Runs every frame while the screen darkens: the speed-up control comes back, alpha rises,
      // and the save is marked finished.
      gameData.theInterface.speedUp.SetActive(true);

      blackFlash.renderer.sharedMaterial.color = new Color(0f, 0f, 0f,
      blackFlash.renderer.material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
      gameData.SaveFile().gameFinished = true;

      // Waits for full black with no popup on screen. Each achievement popup sets waitTime to 1
      // and returns, so the remaining checks resume only after the pause and after that popup is
      // gone.
      if (blackFlash.renderer.material.color.a >= 1 && !gameData.popupOnScreen)
      {
        // Restores a full-screen viewport and a 4:3 aspect before the game leaves the ending.
        Camera.main.rect = new Rect(0f, 0f, 1f, 1f);
        Camera.main.aspect = 1.3333f;

        if (!reportedFinish)
        {
          gameData.DataRecord("Finished_Game");
          AchievementManager.GetAchievement(AchID.Achievement_FinishGame);

          reportedFinish = true;
        }

        // If the finish achievement is not yet in the alpha save, this shows a popup and leaves
        // the frame. The checks below are skipped on that pass.
        if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_FinishGame))
        {
          gameData.DataRecord("Achievement_FinishedGame");
          gameData.CreatePopup("Achievement Unlocked!\nCompleted the game!");
          waitTime = 1;
          return;
        }
        else
        {
          if (!reportedDeaths)
          {
            reportedDeaths = true;

            // Only the first matching bucket is recorded. For example, 30 deaths records the
            // under-50 key, and 0 deaths records the under-10 key plus the no-deaths key below.
            if (gameData.SaveFile().getDeaths() < 10)
            {
              gameData.DataRecord("FinishGame_LessThan10Deaths");
            }
            else if (gameData.SaveFile().getDeaths() < 25)
            {
              gameData.DataRecord("FinishGame_LessThan25Deaths");
            }
            else if (gameData.SaveFile().getDeaths() < 50)
            {
              gameData.DataRecord("FinishGame_LessThan50Deaths");
            }
            else if (gameData.SaveFile().getDeaths() < 100)
            {
              gameData.DataRecord("FinishGame_LessThan100Deaths");
            }
            else if (gameData.SaveFile().getDeaths() < 250)
            {
              gameData.DataRecord("FinishGame_LessThan250Deaths");
            }
            else
            {
              gameData.DataRecord("FinishGame_MoreThan250Deaths");
            }

            if (gameData.SaveFile().getDeaths() == 0)
            {
              gameData.DataRecord("FinishGame_NoDeaths");
              AchievementManager.GetAchievement(AchID.Achievement_NoDeaths);

              if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_NoDeaths))
              {
                gameData.DataRecord("Achievement_NoDeaths");
                gameData.SaveFileAlpha().UnlockedAchievement(AchID.Achievement_NoDeaths);
                gameData.CreatePopup("Achievement Unlocked!\nCompleted the game with no deaths!");
                waitTime = 1;
                return;
              }
            }
          }

          // The under-achievement-time check comes first, so the 60, 90 and 120 keys are recorded
          // only when it fails. A time of 4000 exceeds 3600 but not 5400, so it records the
          // 90-minute key.
          if (!reportedTimed)
          {
            reportedTimed = true;
            if (gameData.SaveFile().TimeIsUnderAchievementTime())
            {
              gameData.DataRecord("FinishGame_UnderTime");
              AchievementManager.GetAchievement(AchID.Achievement_TimedGame);

              if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_TimedGame))
              {
                gameData.DataRecord("Achievement_Timed");
                gameData.CreatePopup("Achievement Unlocked!\nCompleted the game in under 30 minutes!");
                waitTime = 1;
                return;
              }
            }
            else if (gameData.SaveFile().getTimePlayed() <= 60 * 60)
            {
              gameData.DataRecord("FinishGame_60Mins");
            }
            else if (gameData.SaveFile().getTimePlayed() <= 60 * 90)
            {
              gameData.DataRecord("FinishGame_90Mins");
            }
            else if (gameData.SaveFile().getTimePlayed() <= 60 * 120)
            {
              gameData.DataRecord("FinishGame_120Mins");
            }
            else
            {
              gameData.DataRecord("FinishGame_MoreThan120Mins");
            }
          }

          if (!reported100)
          {
            reported100 = true;

            // Only exactly 100 earns the achievement. For example, 80 records the 75 key, 50
            // records the 50 key, and 49 records the under-50 key.
            if (gameData.SaveFile().getPercentage() == 100)
            {
              gameData.DataRecord("FinishGame_100Percent");
              AchievementManager.GetAchievement(AchID.Achievement_100Percent);

              if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_100Percent))
              {
                gameData.DataRecord("Achievement_100Percent");
                gameData.CreatePopup("Achievement Unlocked!\nCompleted the game with 100% complete!");
                waitTime = 1;
                return;
              }
            }
            else if (gameData.SaveFile().getPercentage() > 74)
            {
              gameData.DataRecord("FinishGame_75Percent");
            }
            else if (gameData.SaveFile().getPercentage() > 49)
            {
              gameData.DataRecord("FinishGame_50Percent");
            }
            else
            {
              gameData.DataRecord("FinishGame_LessThan50Percent");
            }
          }

          // Reached only once every group has run without an early return. It hands off to the
          // game data and sets None, which stops the machine.
          gameData.FinishedGame();
          myAnimStep = AnimationStep.None;
        }
      }
    }
  }

  /// <summary>
  /// Called by the end-screen menu button. It starts the final fade and statistics step.
  /// </summary>
  public void MenuButtonClicked()
  {
    myAnimStep = AnimationStep.WaitForBlack3;
  }

  private void OnTriggerEnter(Collider collider)
  {
    // Any tag other than Player or Fireball is ignored, and those contacts play no particles.
    if (collider.gameObject.tag != "Player" &&
      collider.gameObject.tag != "Fireball")
    {
      return;
    }

    if (collider.gameObject.tag == "Player")
    {
      // The player is knocked back with a fixed velocity on every entry.
      collider.gameObject.rigidbody.velocity = new Vector3(20, 5, 0);
    }

    if (collider.gameObject.tag == "Fireball")
    {
      collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
      // Fireballs are always destroyed, but the ending starts only once the jelly boss is dead.
      // Disabling this collider keeps the sequence from starting again.
      if (gameData.SaveFile().jellyBossDead)
      {
        gameObject.collider.enabled = false;
        gameData.stopCounting = true;
        // Data is saved before dontSave is set and before the player is frozen. The vertical
        // velocity is kept, so the player keeps falling or rising while horizontal motion stops.
        gameData.SaveFile().SaveData();
        gameData.theInterface.pauseButton.SetActive(false);
        gameData.dontSave = true;
        float velY = gameData.thePlayer.rigidbody.velocity.y;
        gameData.FreezePlayer(true);
        gameData.thePlayer.dropDown = true;
        gameData.thePlayer.rigidbody.velocity = new Vector3(0, velY, 0);
        myAnimStep = AnimationStep.WaitForFlash;
      }
    }

    // Particles restart on every player or fireball contact, whether or not the ending starts.
    myParticles.Clear();
    myParticles.Play();
  }

  /// <summary>
  /// Marks the ghost waypoints, bullet point and lift target in the editor view.
  /// </summary>
  private void OnDrawGizmos()
  {
    Gizmos.DrawSphere(moveGhost1.transform.position, .25f);
    Gizmos.DrawSphere(moveGhost2.transform.position, .25f);
    Gizmos.DrawSphere(moveGhost3.transform.position, .25f);
    Gizmos.DrawSphere(bulletPos.transform.position, .25f);
    Gizmos.DrawSphere(playerMoveupPos.transform.position, .25f);
  }
}
