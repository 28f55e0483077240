/*
 * Holds per-room settings. ActivateRoom centres the main camera on the room, keeping the camera's
 * z, and applies the room's orthographic size. SetupAdSpace trims the camera viewport for an ad
 * banner and moves the pause button to match.
 */
using UnityEngine;

public class Room_Info : MonoBehaviour
{
	private Game_Data gameData;
	public ROOMEFFECT myRoomEffect = ROOMEFFECT.NONE;
	public bool bossRoom = false;
	public float cameraSize = 5f;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	public bool IsBossRoom()
	{
		return bossRoom;
	}

	public void ActivateRoom()
	{
		Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
		Camera.main.orthographicSize = cameraSize;
	}

	public void SetupAdSpace(bool showAds, TheInterface theInterface)
	{
		if (showAds)
		{
			float adSpace = GetDeviceType.getAdHeight_Landscape() / Screen.height;

			Camera.main.rect = new Rect(0, 0, 1, 1 - adSpace);
			// Height 1 - adSpace keeps the bottom of the view, so the cut is at the top. For
			// example, adSpace 0.125 with an interface camera size of 5 (10 units tall) moves the
			// pause button down 1.25 units.
			theInterface.MovePauseDown(adSpace * gameData.InterfaceCamera.orthographicSize * 2);
		}
		else
		{
			Camera.main.rect = new Rect(0, 0, 1, 1);
			theInterface.MovePauseDown(0);
		}
	}
}
