/*
 * Shows pickup text in a TextMesh, wrapped at 27 characters, and on touch removes itself, resuming
 * the game unless more character-freezing text is queued.
 */
using System;
using UnityEngine;
public class Pickup_Popup : MonoBehaviour
{
	public TextMesh myText;

	private Game_Data gameData;
		
	private void Awake()
	{
		this.gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

    /// <summary>
    /// Greedy word wrap: each word is tried on the current line with a leading space, and when that
    /// exceeds lineLength or the word is "/n" the line is flushed. E.g. "aaa bbb" builds " aaa
    /// bbb", and the final Substring drops the leading space to give "aaa bbb".
    /// </summary>
    private string ResolveTextSize(string input, int lineLength)
    {
        // Split our text into a bunch of individual words
        string[] words = input.Split(" "[0]);
        string result = string.Empty;
        string line = string.Empty;
        foreach (string word in words)
        {
            string candidate = line + " " + word;
            if (candidate.Length > lineLength || word == "/n")
            {
                result = result + line + "\n";
                line = word.Replace("/n", string.Empty);
            }
            else
                line = candidate;
        }
        result += line;
        return result.Substring(1, result.Length - 1);
    }

    public void Popup(string theText)
    {
        this.myText.text = ResolveTextSize(theText, 27);
    }

	public void ButtonTouched(bool touched)
	{
		this.gameData.popupOnScreen = false;
        // Stays paused when the next queued text's after-action text freezes the character.
        if (this.gameData.textFactory.IsPlaying() && this.gameData.textFactory.textToDo[0].afterActionText != string.Empty && this.gameData.textFactory.textList[this.gameData.textFactory.textToDo[0].afterActionText].freezeCharacter)
        {
            //Dont unpause because we're showing more text
        }
        else
        {
            this.gameData.PauseGame(false);
            if (this.gameData.thePlayer && !this.gameData.thePlayer.isStone)
            {
                this.gameData.FreezePlayer(false);
            }
        }
		GameObject.Destroy(this.gameObject);
	}

	private void OnTouchUp()
	{
        ButtonTouched(false);
	}
}
