/*
 * An on-screen button that turns touch messages into game input, choosing the action by myControl.
 * OnTouchDown and OnTouchUp both go through ButtonTouched, with true and false. The held controls
 * (LEFT to SHOOT) also store touchHeld and light keyLight. For the arrows and shrink, LateUpdate
 * reapplies the input every frame while the touch is held. The menu and book controls act on
 * release, except PAUSE, which acts on press.
 */
using UnityEngine;

public class Interface_Controls : MonoBehaviour
{
    public enum CONTROLTYPE
    {
        LEFT,
        RIGHT,
        JUMP,
        SHRINK,
        SHOOT,
        PAUSE,
        RESUME,
        QUIT,
        SPEEDUP,
        BOOK,
        CHAPTER,
        CLOSEBOOK
    }

    public CONTROLTYPE myControl;
    public GameObject keyLight;
    public int chapter;
    private bool touchHeld = false;
    private Game_Data gameData;

    void Awake()
    {
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
    }

    //Lit while its key or a touch holds it
    public void DisplayKeyLight(bool touched)
    {
        keyLight.SetActive(touched || touchHeld);
    }

    void ButtonTouched(bool touched)
    {
        // This relies on enum order: LEFT, RIGHT, JUMP, SHRINK and SHOOT are declared first, so <=
        // SHOOT picks exactly these five held controls. A new held control must be declared before
        // SHOOT, and any other control after it.
        if (myControl <= CONTROLTYPE.SHOOT)
        {
            touchHeld = touched;
            DisplayKeyLight(touched);
        }

        switch (myControl)
        {
            case CONTROLTYPE.LEFT:
                gameData.MoveButton(touched, DIRECTION.LEFT);
                break;
            case CONTROLTYPE.RIGHT:
                gameData.MoveButton(touched, DIRECTION.RIGHT);
                break;
            case CONTROLTYPE.JUMP:
                gameData.thePlayer.JumpButton(touched);
                break;
            case CONTROLTYPE.SHRINK:
                gameData.ShrinkButton(touched);
                break;
            case CONTROLTYPE.SHOOT:
                gameData.thePlayer.FireButton(touched);
                break;
            case CONTROLTYPE.SPEEDUP:
                // SPEEDUP doubles the text speed only while held; sliding the finger off also
                // releases it, through OnTouchMove_Out.
                if (touched)
                    gameData.DoubleTextSpeed();
                else
                    gameData.NormalTextspeed();
                break;
            case CONTROLTYPE.PAUSE:
                if (touched)
                {
                    gameData.PauseGame(true);
                    gameData.OpenPauseMenu();
                }
                break;
            case CONTROLTYPE.RESUME:
                if (!touched)
                    gameData.ClosePauseMenu();
                break;
            case CONTROLTYPE.QUIT:
                if (!touched)
                    gameData.CloseGame();
                break;
            case CONTROLTYPE.BOOK:
                // The book opens only when it is neither busy nor open. OpenUp may leave it busy,
                // and only then is the game paused and the pause button hidden.
                if (!touched && !gameData.theInterface.infoBook.busy && !gameData.theInterface.infoBook.open)
                {
                    gameData.theInterface.infoBook.OpenUp();

                    if (gameData.theInterface.infoBook.busy)
                    {
                        gameData.PauseGame(true);
                        gameData.theInterface.pauseButton.SetActive(false);
                    }
                }
                break;
            case CONTROLTYPE.CHAPTER:
                if (!touched)
                    gameData.theInterface.infoBook.SetText(chapter);
                break;
            case CONTROLTYPE.CLOSEBOOK:
                if (!touched)
                    gameData.theInterface.infoBook.Close();
                break;
        }
    }

    //A held arrow or shrink keeps pressing, as a held key does
    void LateUpdate()
    {
        if (!touchHeld)
            return;

        // A held LEFT writes -1 and a held RIGHT writes 1. If both are held, whichever LateUpdate
        // runs last that frame wins.
        if (myControl == CONTROLTYPE.LEFT)
            gameData.moveDir = -1;
        else if (myControl == CONTROLTYPE.RIGHT)
            gameData.moveDir = 1;
        else if (myControl == CONTROLTYPE.SHRINK)
            gameData.ShrinkButton(true);
    }

    void OnTouchDown()
    {
        ButtonTouched(true);
    }

    void OnTouchUp()
    {
        ButtonTouched(false);
    }

    //Sliding a finger between the arrows presses the one it enters
    void OnTouchMove_In()
    {
        if (myControl == CONTROLTYPE.LEFT || myControl == CONTROLTYPE.RIGHT)
            ButtonTouched(true);
    }

    void OnTouchMove_Out()
    {
        // Sliding off releases the held controls and SPEEDUP, but only the arrows are pressed
        // again by sliding back in. A finger that slides off JUMP, SHRINK or SHOOT and returns
        // does not press them again.
        if (myControl <= CONTROLTYPE.SHOOT || myControl == CONTROLTYPE.SPEEDUP)
            ButtonTouched(false);
    }
}
