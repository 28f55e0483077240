/*
 * Shows a named story text when the player or a fireball enters this trigger collider, provided
 * the save file meets a chosen condition on spells or boss state. Awake fetches the shared game
 * data object. OnTriggerEnter filters by tag, asks TriggerAccepted, then may clear queued text,
 * hands TextToShow to the text factory and may make the player drop down. It then destroys the
 * trigger object so it cannot fire again.
 */
using UnityEngine;

public class StoryTrigger : MonoBehaviour
{

    private Game_Data gameData;
    public string TextToShow;
    public bool dropPlayer;
    public bool clearText;

    public enum TriggerObject
    {
        Player,
        Fireball
    }
    ;

    public enum TriggerNeeded
    {
        None,
        Fireball1_NotHave,
        Fireball1_Have,
        Jump_NotHave,
        DoubleJump_NotHave,
        DoubleJump_Have_Shrink_NotHave,
        Water_NotHave,
        Dash_NotHave,
        Dash_Have,
        Dash_Have_Wand3_NotHave,
        JellyBossDead,
        JellyBossNotDead
    }
    ;

    public TriggerNeeded myTrigger;

    public TriggerObject myTriggerObject;


    void Awake()
    {
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Checks myTrigger against the save file: spell ownership or whether the jelly boss is dead;
    /// None passes.
    /// </summary>
    private bool TriggerAccepted()
    {
        // Challenge mode blocks every story trigger before any condition is checked.
        if(gameData.inChallengeMode)
        {
            return false; //no story triggers in challenge mode.

        }

        switch(myTrigger)
        {
            case TriggerNeeded.Fireball1_Have:
                return gameData.SaveFile().HasSpell("Wand1");

            case TriggerNeeded.Fireball1_NotHave:
                return !gameData.SaveFile().HasSpell("Wand1");

            case TriggerNeeded.Water_NotHave:
				return !gameData.SaveFile().HasSpell("Water");

            case TriggerNeeded.Jump_NotHave:
                return !gameData.SaveFile().HasSpell("Jump1");

            case TriggerNeeded.DoubleJump_NotHave:
                return !gameData.SaveFile().HasSpell("Jump2");

            case TriggerNeeded.DoubleJump_Have_Shrink_NotHave:
                return gameData.SaveFile().HasSpell("Jump2") && !gameData.SaveFile().HasSpell("Shrink");

            case TriggerNeeded.Dash_NotHave:
                return !gameData.SaveFile().HasSpell("Dash");

            case TriggerNeeded.Dash_Have:
                return gameData.SaveFile().HasSpell("Dash");
            case TriggerNeeded.JellyBossDead:
                return gameData.SaveFile().jellyBossDead;
            case TriggerNeeded.Dash_Have_Wand3_NotHave:
                return gameData.SaveFile().HasSpell("Dash") && !gameData.SaveFile().HasSpell("Wand3");
            case TriggerNeeded.JellyBossNotDead:
                return !gameData.SaveFile().jellyBossDead;
            case TriggerNeeded.None:
                return true;
        }

        // Reached only by a value outside the listed cases, which is then accepted.
        return true;


    }

    /// <summary>
    /// For example, a Fireball entering a trigger set to Player returns at the second check.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            if(myTriggerObject != TriggerObject.Player)
            {
                return;
            }
        }
        
        if(collider.gameObject.tag == "Fireball")
        {
            if(myTriggerObject != TriggerObject.Fireball)
            {
                return;
            }

        }

        // The two checks above reject only a mismatched Player or Fireball; any other tag stops
        // here.
        if (collider.gameObject.tag != "Player" && collider.gameObject.tag != "Fireball")
        {
            return;
        }

        if(!TriggerAccepted())
        {
            return;
        }


        // Drops queued texts after the one now playing, so this text is not delayed behind older
        // story pieces.
        if (clearText)
        {
            gameData.textFactory.ClearAfterCurrent();

        }

        
        gameData.textFactory.DisplayText(TextToShow);

        //If displayed via fireball, don't drop the player
        //shenanigans will ensue.(Text before falling on level1)
        if (collider.gameObject.tag == "Player")
        {
            if(dropPlayer)
                gameData.thePlayer.dropDown = true;
        }
        
        
        // The object is destroyed even if the text factory declined the text, for example a
        // non-repeatable story already seen.
        Destroy(this.gameObject);
    }


    void Update()
    {

    }
}
