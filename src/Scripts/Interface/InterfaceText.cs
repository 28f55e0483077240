/*
 * Fills the stat labels when UpdateText is called; Update is empty, so the labels change only on
 * that call.
 */
using UnityEngine;

public class InterfaceText : MonoBehaviour
{

	private Game_Data gameData;
	public TextMesh percent, runes, time,spells,deaths;

	private void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
	}
	
	private void Update ()
	{

	}

	public void UpdateText(){
		// Challenge mode blanks every label except time, which shows a mode banner. Rune and
		// spellbook totals are fixed at 20 and 12.
		if (gameData.inChallengeMode) {
			time.text = "Challenge Mode!";
			percent.text = string.Empty;
			runes.text = string.Empty;
			spells.text = string.Empty;
			deaths.text = string.Empty;
		} else {
			percent.text = "Complete: " + gameData.SaveFile().getPercentage() + "%";
			runes.text = "Runes: " + gameData.SaveFile().runesCollected.Count + " / 20";
			time.text = "Time: " + gameData.SaveFile().getTimePlayed_str();
			spells.text = "Spellbooks: "+ gameData.SaveFile().spellsUnlocked.Count+ " / 12";
			deaths.text = "Deaths: " + gameData.SaveFile().getDeaths();
		}
	}
}
