using System;
using UnityEngine;
public class OutsideBounds : MonoBehaviour
{
	private Game_Data gameData;
    private float timeSinceStarted;

	// Use this for initialization
	private void Start ()
	{
		this.gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
	}

	// Update is called once per frame
	private void Update ()
	{
        if (timeSinceStarted < 1)
            timeSinceStarted += Time.deltaTime;
		if (this.gameData.DetectOutsideBounds)
		{
			return;
		}
		this.gameData.DetectOutsideBounds = true;
        this.timeSinceStarted = -1;
	}

	private void OnTriggerExit(Collider collider)
	{
        if (timeSinceStarted < 1)
            return;
		string text = collider.gameObject.name.Replace("(Clone)", string.Empty).ToLower();
        if (text.Contains("bullet") || text.Contains("fire") || text.Contains("barrier") || text.Contains("platform"))
        {
            GameObject.Destroy(collider.gameObject);
            return;
        }
        print(text + ":" + collider.gameObject.transform.position);
		this.gameData.DataRecord("OutOfBounds_" + gameData.thePlayer.currentRoom.name.Replace("(Clone)", string.Empty) + "_" + text);
        if (text.Equals("player"))
        {
            gameData.thePlayer.PlayerDied_NoLoss();
        }
	}
}
