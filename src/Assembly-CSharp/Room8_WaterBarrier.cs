/*
 * Deactivates its object at start once the save file holds the WATER spell.
 */
using UnityEngine;
public class Room8_WaterBarrier : MonoBehaviour
{
	private Game_Data gameData;
	private void Awake()
	{
		this.gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	private void Start()
	{
		if (this.gameData.SaveFile().HasSpell("WATER"))
		{
			base.gameObject.SetActive(false);
		}
	}
	private void Update()
	{
	}
}
