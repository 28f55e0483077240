using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues named story texts and types them word by word into top and bottom boxes for two speakers,
/// then handles each text's after-action.
/// </summary>
public class TextFactory : MonoBehaviour
{

    /// <summary>
    /// Wrap column in characters; rows are padded with spaces so each line break lands on a
    /// multiple of this.
    /// </summary>
    private const int maximumLineLength = 25;

    private Game_Data gameData;

    public ProfilePic goodWizardFace;
    public ProfilePic badWizardFace;
    public Dictionary<string, TextClass> textList;
    public List<TextClass> textToDo;
    public TextMesh flashText;
    public string FileName = "Story.txt";

    public float minLetterWaitTime = 0.2f;
    /// <summary>
    /// Countdown before the next letter; a letter may print only while it is negative.
    /// </summary>
    private float myLetterTime = -1;

    public Camera InterfaceCamera;

    /// <summary>
    /// Countdown after a text is fully typed; -1 means none, and dropping below 0 removes the front
    /// text.
    /// </summary>
    private float myFinishTime = -1;

    private string topText = string.Empty;
    private string bottomText = string.Empty;
    /// <summary>
    /// Source characters consumed so far; a box is done when this equals its source. An '@' is
    /// stored here as-is while the visible text gets padding and a newline.
    /// </summary>
    private string topTextTemp = string.Empty;
    private string bottomTextTemp = string.Empty;
    private string word = string.Empty;

    private string currentNextText = string.Empty;
    private bool current_goodWizardFirst = false;
    private bool current_goodWizardSecond = false;
    private bool currentShock = false;
    private bool firstChange = false;

    private bool finishCurrentText = false;
    private bool isOn = false;
    private int wordThisRound = 0;
    private int waitTime_WordsPerMin = 50;
    

    private bool loadedText = false;

    private bool headShotsDone;

    [System.Serializable]
    public class ProfilePic
    {
        public GameObject topPic;
        public GameObject bottomPic;
        public TextMesh topTextPlacement;
        public TextMesh bottomTextPlacement;


    }

    /// <summary>
    /// Value type: entries copied into textToDo are independent of those in textList.
    /// </summary>
    public struct TextClass
    {
        public string name;
        public bool goodWizardFirst;
        public bool goodWizardSecond;
        public string topText;
        public string bottomText;
        public string afterActionText;
        public bool freezeCharacter;
        public bool shockCharacter;
        public bool repeatable;
        public bool cancelIfInQueue;
    }

#region GeneralFunctions
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
        loadedText = false;
        flashText.text = "↑\nTap and Hold game window\nto Speed up the Story";

        if(Application.isEditor || Application.isWebPlayer)
            flashText.text += "\nor hold the Fire button!";
	}

    //Clear all text that's after the current one, used in the case of a story trigger clearing text, as sometimes it's
    //delayed based on previously loaded story pieces
    public void ClearAfterCurrent()
    {
        // Keeps textToDo[0], the text on screen; clearing currentNextText stops its after-action
        // text being queued.
        while(textToDo.Count > 1)
        {
            textToDo.RemoveAt(1);
            
        }

        currentNextText = string.Empty;
    }

    public void TurnOff()
    {
        isOn = false;
    }
    public void TurnOn()
    {
        isOn = true;
        // Start empties the queue and hides flashText, so flashText is shown again after it.
        Start();
        flashText.gameObject.SetActive(true);



    }

    public void ClearText()
    {
        // Start reactivates the four text boxes; they are hidden again just below.
        Start();

        //Clear the text on screen.
        goodWizardFace.topTextPlacement.gameObject.SetActive(false);
        goodWizardFace.bottomTextPlacement.gameObject.SetActive(false);
        badWizardFace.topTextPlacement.gameObject.SetActive(false);
        badWizardFace.bottomTextPlacement.gameObject.SetActive(false);

        // With no countdown pending, DisplayText can start a new text at once.
        myFinishTime = -1;
        // Zero, not negative: Update tests before subtracting, so the next letter waits at least
        // one pass.
        myLetterTime = 0;

        currentNextText = string.Empty;
        currentShock = false;


    }

    public void OnEnable()
    {
    }

    //If the game data is poorly modified via PlayerPrefs, could
    //interfere with this, however text trigger is very fail-safe.
    public bool FinishedLoading()
    {
        return loadedText;
    }

    public void LoadStoryData()
    {
        string text = gameData.fileIO.GetData(FileName);

        // Splits on '\n' only, so the file needs LF line endings for the "true" and "null"
        // comparisons to match.
        string[] lines = text.Split("\n"[0]);

        textList = new Dictionary<string, TextClass>();

		// Each record is ten lines: name, first speaker, second speaker, top text, bottom text,
		// after-action, freeze, shock, repeatable, cancelIfInQueue. Flags are true only for "true"
		// in any case. A trailing partial record is skipped; e.g. 25 lines give 2 records.
		for (int i = 0; i + 9 < lines.Length; i += 10) {

			TextClass newText;
			newText = new TextClass ();
			
			//Get the first speaker
			newText.goodWizardFirst = lines [i + 1].ToLower () == "true";
			
			//Get the second speaker
			newText.goodWizardSecond = lines [i + 2].ToLower () == "true";
			
			//Get the top text
			newText.topText = lines [i + 3];
			// The literal "null" marks an empty box; this test is case-sensitive.
			if (newText.topText == "null") {
				newText.topText = string.Empty;
			}
			//Get the bottom text
			newText.bottomText = lines [i + 4];
			if (newText.bottomText == "null") {
				newText.bottomText = string.Empty;
			} 
			//Get the after action text
			newText.afterActionText = lines [i + 5].ToString ().ToUpper ();
			// Upper-cased first, so any casing of "null" clears it, and a real value matches the
			// upper-cased keys.
			if (newText.afterActionText == "NULL") {
				newText.afterActionText = string.Empty;
			}

			//Get the freeze char
			newText.freezeCharacter = lines [i + 6].ToLower () == "true";
			
			//Get the shocker char
			newText.shockCharacter = lines [i + 7].ToLower () == "true";

            //Get repeatable
            newText.repeatable = lines[i + 8].ToLower() == "true";

            //Get cancel trigger repeatable
            newText.cancelIfInQueue = lines[i + 9].ToLower() == "true";

			//Get the name
			newText.name = lines [i].ToString ().ToUpper ();
			
			
			// Keys are upper-cased so lookups ignore case; a duplicate name makes Dictionary.Add
			// throw ArgumentException.
			textList.Add (lines [i].ToString ().ToUpper (), newText);
		}

        loadedText = true;
    }

    #endregion

    void Start()
    {
        
        finishCurrentText = false;
        // A new list replaces the old one, dropping everything queued.
        textToDo = new List<TextClass>();
        textToDo.Clear();
        goodWizardFace.topTextPlacement.text = " ";
        goodWizardFace.bottomTextPlacement.text = " ";
        badWizardFace.topTextPlacement.text = " ";
        badWizardFace.bottomTextPlacement.text = " ";
        goodWizardFace.topTextPlacement.gameObject.SetActive(true);
        goodWizardFace.bottomTextPlacement.gameObject.SetActive(true);
        badWizardFace.topTextPlacement.gameObject.SetActive(true);
        badWizardFace.bottomTextPlacement.gameObject.SetActive(true);

        goodWizardFace.bottomPic.gameObject.SetActive(false);
        goodWizardFace.topPic.gameObject.SetActive(false);
        badWizardFace.bottomPic.gameObject.SetActive(false);
        badWizardFace.topPic.gameObject.SetActive(false);

        topText = string.Empty;
        bottomText = string.Empty;

        flashText.gameObject.SetActive(false);

    }

    public void DisplayText(string textName)
    {
        if (flashText.gameObject.activeSelf)
        {
            flashText.gameObject.SetActive(false);

        }

        // Upper-cased to match the keys built in LoadStoryData.
        textName = textName.ToUpper();

        //Don't allow multiple instancing of the same text
        if(textToDo.Count > 0)
        {
            if(textToDo[0].name == textName)
                return;

        }

        // Any other name must be a key in textList; the indexer lookups below throw otherwise.
        if (textName == "NULL" || textName == string.Empty)
            return;

        //Check if the player has viewed this story and if it's repeatable
        //Don't display if it's already been shown and it's not repeatable
        if(gameData.SaveFile().hasSeenStory(textName))
        {
            if (!textList[textName].repeatable)
                return;


        }

        //Cancel a text if a current one is in queue, and the cancel variable is true;
        if(textToDo.Count > 0)
        {
            if (textList[textName].cancelIfInQueue)
                return;


        }

        //Check the rest of the story list to see if this text already exists
        foreach (TextClass queuedText in textToDo)
        {
            //Don't allow duplicates
            if (queuedText.name == textName)
                return;
        }

        textToDo.Add(textList[textName]);

        //Freeze the character for any dialog
        if (textList[textName].freezeCharacter)
        {
            gameData.FreezePlayer(true);
        }

        // Typing starts here only when this is the sole entry and no finish countdown runs;
        // otherwise Update reaches it through ShowNewText.
        if(textToDo.Count == 1 && myFinishTime <= 0)
        {
            ShowNewText();
        }
    }

    public bool IsPlaying()
    {
        return (textToDo.Count > 0);
    }

    public bool IsPlaying(string name)
    {
        name = name.ToUpper();

        if (textToDo.Count == 0)
            return false;

        //Can't just check the current text against textName, due to text transitions load on delay
        if (textToDo[0].name == name && finishCurrentText)
            return true;

        return (textToDo[0].name == name);
    }
    private void Shock()
    {
        //Check for freeze key before appending, in case text has been combined on transition,
        //We should not default to no freeze.
        if(currentNextText == string.Empty)
        {
            currentNextText += "_@Unfreeze";
        }
        else if(!textList[currentNextText].freezeCharacter)
        {
            currentNextText += "_@Unfreeze";
        }
        // E.g. an empty after-action sends "_@Unfreeze" and a non-freezing "FOO" sends
        // "FOO_@Unfreeze"; the after-action is then consumed.
        gameData.thePlayer.Electrocute(currentNextText);
        currentNextText = string.Empty;
    }

    private void ShowNewText()
    {
        //Display any text hooks if there's no more text to do.
        if (textToDo.Count <= 0)
        {
            if(currentNextText != string.Empty){
                // DisplayText may call back into ShowNewText, which replaces currentNextText with
                // the new text's own after-action.
                DisplayText(currentNextText);

            }
            return;
        }

        //Check first if you're repeating old dialogs.
        if (gameData.SaveFile().hasSeenStory(textToDo[0].name))
        {
            if (!textList[textToDo[0].name].repeatable)
            {
                textToDo.RemoveAt(0);
                return; //Don't retrigger

            }


        }

        current_goodWizardFirst = textToDo[0].goodWizardFirst;
        current_goodWizardSecond = textToDo[0].goodWizardSecond;
        currentNextText = textToDo[0].afterActionText;
        currentShock = textToDo[0].shockCharacter;
        badWizardFace.topPic.SetActive(false);
        badWizardFace.bottomPic.SetActive(false);
        goodWizardFace.topPic.SetActive(false);
        goodWizardFace.bottomPic.SetActive(false);

        finishCurrentText = false;
        topText = string.Empty;
        bottomText = string.Empty;
        topTextTemp = string.Empty;
        bottomTextTemp = string.Empty;
        word = string.Empty;
        // The first bottom-box step only swaps portraits and pauses; no bottom letter prints on
        // it.
        firstChange = true;
        wordThisRound = 0;

        badWizardFace.topTextPlacement.text = string.Empty;
        badWizardFace.bottomTextPlacement.text = string.Empty;

        goodWizardFace.topTextPlacement.text = string.Empty;
        goodWizardFace.bottomTextPlacement.text = string.Empty;

        //Check for freeze status
        if(textToDo[0].freezeCharacter){
            if(!gameData.thePlayer.overrideAnimations)
                gameData.thePlayer.playerSprite.PlayAnim("Left_Idle");

        }

        // Top portraits are set on the next printing pass in Update.
        headShotsDone = false;
    }

    
    void Update()
    {

        // Nothing advances, finish countdowns included, while the player dies or the factory is
        // off.
        if (gameData.PlayerIsDying() || !isOn)
            return;

        // The body runs about GetTextSpeed times per frame and at least once: 2.5 gives three
        // passes, 0.5 gives one.
        float loopTimes = gameData.GetTextSpeed();

        do
        {
            //Print the next letter, only if there's text left and the lettertime has run out
            if (textToDo.Count > 0 && myFinishTime < 0 && myLetterTime < 0)
            {

                if (!headShotsDone)
                {
                    if (current_goodWizardFirst)
                    {
                        badWizardFace.topPic.SetActive(false);
                        goodWizardFace.topPic.SetActive(true);
                    }
                    else
                    {
                        badWizardFace.topPic.SetActive(true);
                        goodWizardFace.topPic.SetActive(false);
                    }
                    headShotsDone = true;

                }

                //Get the next letter and loop through the letters
                if (!finishCurrentText)
                {
                    //logic for words by word
                    if (topTextTemp != textToDo[0].topText && textToDo[0].topText != string.Empty)
                    {
                        //Make sure there are no remaining letters in the word yet.
                        if (word != string.Empty)
                        {
                            // '@' forces a line break: topText is padded to one short of the next
                            // 25-column boundary, then the newline fills it; e.g. length 10 pads
                            // to 24, then 25.
                            if (word.Substring(0, 1) == "@")
                            {
                                int nextColumnLength = ((topText.Length + 1 + maximumLineLength) / maximumLineLength);

                                while (nextColumnLength != ((topText.Length + 1) / maximumLineLength))
                                {
                                    topText += " ";

                                }
                                topText += "\n";
                                topTextTemp += "@";
                            }
                            else
                            {

                                topText += word.Substring(0, 1);
                                topTextTemp += word.Substring(0, 1);
                            }
                            //Shake off the first letter.
                            word = word.Substring(1, word.Length - 1);
                        //Display the next word.
                        }
                        else
                        {
                            // Collects the next word from where topTextTemp ends, up to and
                            // including a space or newline.
                            for (int i = topTextTemp.Length; i < textToDo[0].topText.Length; i++)
                            {
                                //Start creating the next word.
                                word += textToDo[0].topText.Substring(i, 1);

                                //Break when you find a full word or a returns.
                                if (textToDo[0].topText.Substring(i, 1) == " " || textToDo[0].topText.Substring(i, 1) == "\n")
                                    break;


                            }

                            // Counts words shown, which sets the finish wait.
                            wordThisRound++;
                            

                            //Add a word... see if it's greater than the column length.
                            //if it is, add spaces to the end and a return, then proceed with the word.

                            if ((topText.Length / maximumLineLength) < ((topText.Length + word.Length) / maximumLineLength))
                            {
                                // ie:  [text 23, size: 25][Next Word size: 4] math:     27 / 25, or 1 /25
                                // Should be equal, as 1 / 25 is 0, and 27 for 29 - 31.
                                int nextColumnLength = ((topText.Length + 1 + word.Length) / maximumLineLength);

                                // Padding stops one short of the boundary so the newline fills the
                                // last column and the word starts the next row.
                                while (nextColumnLength != ((topText.Length + 1) / maximumLineLength))
                                {
                                    topText += " ";

                                }
                                topText += "\n";


                            }




                        }
                    }
                    //Print bottom
                    else if (bottomTextTemp != textToDo[0].bottomText && textToDo[0].bottomText != string.Empty)
                    {
                        
                        // Runs once per text before the bottom box: portraits swap and three
                        // letter times pass only when the two speakers differ.
                        if (firstChange)
                        {
                            //Hide the previous letter
                            word = string.Empty;
                            if (current_goodWizardSecond && !current_goodWizardFirst)
                            {
                                badWizardFace.bottomPic.SetActive(false);
                                goodWizardFace.bottomPic.SetActive(true);
                                myLetterTime = minLetterWaitTime * 3;
                            }
                            else if (!current_goodWizardSecond && current_goodWizardFirst)
                            {
                                badWizardFace.bottomPic.SetActive(true);
                                goodWizardFace.bottomPic.SetActive(false);
                                myLetterTime = minLetterWaitTime * 3;
                            }
                            firstChange = false;
                        }
                        //Make sure there are no remaining letters in the word yet.
                        else if (word != string.Empty)
                        {
                            if (word.Substring(0, 1) == "@")
                            {
                                // Same '@' line break as the top box.
                                int nextColumnLength = ((bottomText.Length + 1 + maximumLineLength) / maximumLineLength);

                                while (nextColumnLength != ((bottomText.Length + 1) / maximumLineLength))
                                {
                                    bottomText += " ";

                                }
                                bottomText += "\n";
                                bottomTextTemp += "@";
                            }
                            else
                            {
                                bottomText += word.Substring(0, 1);
                                bottomTextTemp += word.Substring(0, 1);
                            }
                            
                            //Shake off the first letter.
                            word = word.Substring(1, word.Length - 1);
                        //Display the next word.
                        }
                        else
                        {
                            for (int i = bottomTextTemp.Length; i < textToDo[0].bottomText.Length; i++)
                            {
                                //Start creating the next word.
                                word += textToDo[0].bottomText.Substring(i, 1);

                                //Break when you find a full word or a returns.
                                if (textToDo[0].bottomText.Substring(i, 1) == " " || textToDo[0].bottomText.Substring(i, 1) == "\n")
                                    break;


                            }

                            wordThisRound++;

                            //Add a word... see if it's greater than the column length.
                            //if it is, add spaces to the end and a return, then proceed with the word.

                            if ((bottomText.Length / maximumLineLength) < ((bottomText.Length + word.Length) / maximumLineLength))
                            {
                                // ie:  [text 23, size: 25][Next Word size: 4] math:     27 / 25, or 1 /25
                                // Should be equal, as 1 / 25 is 0, and 27 for 29 - 31.
                                int nextColumnLength = ((bottomText.Length + 1 + word.Length) / maximumLineLength);

                                // Same padding as the top box.
                                while (nextColumnLength != ((bottomText.Length + 1) / maximumLineLength))
                                {
                                    bottomText += " ";

                                }
                                bottomText += "\n";


                            }




                        }

                    }
                    else
                    {
                        finishCurrentText = true;
                        //If this text has an ending action, wait to remove it.
                        //if there are any other text boxes queued up, build them into this one.
                        //The last text box will check the "next" variable when deciding to remove

                        //No wait time if this is the last box
                        if (textToDo.Count == 1 && currentNextText == string.Empty)
                        {
                            // Zero still counts as finishing: the countdown below removes the text
                            // as soon as any time is subtracted.
                            myFinishTime = 0;
                        }
                        else if (currentShock)
                        {
                            // Shock texts wait less: 12 words give (50/60 × 12) / 8 = 1.25 s,
                            // against 1.67 s with / 6.
                            myFinishTime = ((waitTime_WordsPerMin / 60f) * wordThisRound) / 8;
                        }
                        else
                        {
                            myFinishTime = ((waitTime_WordsPerMin / 60f) * wordThisRound) / 6;

                        }
                    }

                    //Only print one letter per frame || wait time between letters
                    myLetterTime = Mathf.Max(myLetterTime, minLetterWaitTime);
                }

            }

            if (myFinishTime >= 0)
            {
                if (gameData.popupOnScreen)
                {
                    myFinishTime -= gameData.GetCoreDelta();

                }
                else
                {
                    myFinishTime -= gameData.GetDelta();
                }

                if (myFinishTime < 0)
                {
                    //Only change character state if there's more text remaining, or the current text isn't electrocution.
                    if(textToDo.Count > 0){
                            
                        // Shock texts leave unfreezing to Shock, which passes "_@Unfreeze" to
                        // Electrocute. Otherwise the player stays frozen if the next text freezes,
                        // an after-action follows, or a popup is up.
                        if(!currentShock)
                        {
                            if(textToDo.Count > 1)
                            {
                                if (!textToDo[1].freezeCharacter && !gameData.popupOnScreen){
                                        gameData.FreezePlayer(false);
                                }
                            }
                            else if(currentNextText == string.Empty && !gameData.popupOnScreen){
                                gameData.FreezePlayer(false);
                            }
                        }
                            

                        // Recorded as seen before removal, so a non-repeatable text is skipped if
                        // queued again.
                        gameData.SaveFile().AddNewStoryTrigger(textToDo[0].name);
                    
                        //Cause an electrocution
                        if(currentShock)
                        {
                            // Runs while textToDo[0] is still the finished text, and consumes
                            // currentNextText so an emptied queue gets no after-action.
                            Shock();
                                   
                        }
                        	
                        textToDo.RemoveAt(0);

                    }
                        
                    
                    // Also runs with an empty queue, where it queues the pending after-action
                    // text.
                    ShowNewText();
                    
                }
            }

            if (myLetterTime >= 0)
            {
                // Each pass subtracts delta × speed and there are about speed passes, so speed 2
                // drains the wait four times as fast as speed 1.
                myLetterTime -= gameData.GetCoreDelta() * gameData.GetTextSpeed();

            }

            //Topper

            if (current_goodWizardFirst)
            {
                // The active speaker's box gets the text and the other is emptied every pass, so a
                // speaker change moves it at once.
                if (!goodWizardFace.topTextPlacement.gameObject.activeSelf)
                {
                    goodWizardFace.topTextPlacement.gameObject.SetActive(true);
                }

                if (badWizardFace.topTextPlacement.gameObject.activeSelf)
                {
                    badWizardFace.topTextPlacement.gameObject.SetActive(false);
                }

                goodWizardFace.topTextPlacement.text = topText;
                badWizardFace.topTextPlacement.text = string.Empty;
            }
            else
            {
                if (goodWizardFace.topTextPlacement.gameObject.activeSelf)
                {
                    goodWizardFace.topTextPlacement.gameObject.SetActive(false);
                }

                if (!badWizardFace.topTextPlacement.gameObject.activeSelf)
                {
                    badWizardFace.topTextPlacement.gameObject.SetActive(true);
                }

                goodWizardFace.topTextPlacement.text = string.Empty;
                badWizardFace.topTextPlacement.text = topText;
            }

            if (current_goodWizardSecond)
            {
                if (!goodWizardFace.bottomTextPlacement.gameObject.activeSelf)
                {
                    goodWizardFace.bottomTextPlacement.gameObject.SetActive(true);
                }

                if (badWizardFace.bottomTextPlacement.gameObject.activeSelf)
                {
                    badWizardFace.bottomTextPlacement.gameObject.SetActive(false);
                }

                goodWizardFace.bottomTextPlacement.text = bottomText;
                badWizardFace.bottomTextPlacement.text = string.Empty;
            }
            else
            {
                if (goodWizardFace.bottomTextPlacement.gameObject.activeSelf)
                {
                    goodWizardFace.bottomTextPlacement.gameObject.SetActive(false);
                }

                if (!badWizardFace.bottomTextPlacement.gameObject.activeSelf)
                {
                    badWizardFace.bottomTextPlacement.gameObject.SetActive(true);
                }

                goodWizardFace.bottomTextPlacement.text = string.Empty;
                badWizardFace.bottomTextPlacement.text = bottomText;
            }
            loopTimes--;
        }
        while (loopTimes > 0);
    }

    void OnDrawGizmos()
    {
    }
}
