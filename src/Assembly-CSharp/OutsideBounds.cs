/*
 * Watches objects leaving this trigger volume: bullets, fire, barriers and platforms that leave
 * are destroyed, anything else is printed and recorded with the player's room, and a leaving
 * player dies without loss.
 */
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
		// The first Update that finds DetectOutsideBounds false sets it and resets the timer to
		// -1, so exits are ignored for about two seconds; if the flag was already set, the timer
		// only climbs from 0 to 1.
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
		string objectName = collider.gameObject.name.Replace("(Clone)", string.Empty).ToLower();
        if (objectName.Contains("bullet") || objectName.Contains("fire") || objectName.Contains("barrier") || objectName.Contains("platform"))
        {
            GameObject.Destroy(collider.gameObject);
            return;
        }
        print(objectName + ":" + collider.gameObject.transform.position);
		this.gameData.DataRecord("OutOfBounds_" + gameData.thePlayer.currentRoom.name.Replace("(Clone)", string.Empty) + "_" + objectName);
        if (objectName.Equals("player"))
        {
            gameData.thePlayer.PlayerDied_NoLoss();
        }
	}
}
