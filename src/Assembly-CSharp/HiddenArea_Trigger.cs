/*
 * Hides an area under a cover that is deactivated when the player enters the trigger. If the save
 * has the XRAY spell, the cover's shared material turns half transparent, and so does every object
 * that uses that material.
 */
using UnityEngine;

public class HiddenArea_Trigger : MonoBehaviour
{
	private Game_Data gameData;
	public GameObject cover;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void Start()
	{
		CheckXRay();
	}

	public void CheckXRay()
	{
		if (gameData.SaveFile().HasSpell("XRAY"))
			cover.renderer.sharedMaterial.color = new Color(1, 1, 1, 0.5f);
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
			cover.SetActive(false);
	}
}
