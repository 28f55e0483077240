/*
 * Shows itself and its story text only when the save holds WATER but not JUMP2; otherwise it
 * deactivates at start.
 */
using UnityEngine;
public class Room11_Barrier : MonoBehaviour
{
	private Game_Data gameData;
    public Barrier myBarrier;
    public string storyText = "Room11_NewBarrier";
	private void Awake()
	{
		this.gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	private void Start()
	{
        if (!this.gameData.SaveFile().HasSpell("WATER") || this.gameData.SaveFile().HasSpell("JUMP2"))
        {
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameData.textFactory.DisplayText(this.storyText);
		}
	}
	private void Update()
	{
	}
}
