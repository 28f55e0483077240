/*
 * Makes a sprite float in a loop around the point where StartIdle was called; until that call,
 * Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghost2 : MonoBehaviour
{
	private Game_Data gameData;
	private Vector3 centralPosition;

	List<Vector3> floatPositions;
	private int myIndex;
	private float myTimer = 2f;
	[HideInInspector]
	public PackedSprite mySprite;
	
	public bool idleFloat;
	
	private float myRadius = 0.001f;

	private void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
		mySprite = gameObject.GetComponent<PackedSprite>();
	}
	
	
	private void Start ()
	{
		floatPositions = new List<Vector3> ();
		floatPositions.Add (new Vector3 (-1f, -1f, 0));
		floatPositions.Add (new Vector3 (1f, -1f, 0));
		floatPositions.Add (new Vector3 (1, 1f, 0));
		floatPositions.Add (new Vector3 (-1, 1f, 0));
	}
	
	public void StartIdle(){
		centralPosition = gameObject.transform.position;
		idleFloat = true;
	}


	private void Update ()
	{
		if (!idleFloat) {
			return;
		}

		// Only x and y take the corner offset; z keeps the object's current depth.
		Vector3 moveTo = new Vector3(centralPosition.x+floatPositions [myIndex].x,centralPosition.y+floatPositions [myIndex].y,gameObject.transform.position.z);
		// A fixed Slerp fraction of 0.001 per frame eases toward the corner. Every 2 units of
		// scaled time the target moves to the next of the four corners, wrapping back to the
		// first.
		gameObject.transform.position = Vector3.Slerp (gameObject.transform.position, moveTo, myRadius);
		myTimer -= (gameData.GetDelta () * gameData.GetTextSpeed ());
		if (myTimer <= 0) {
			myIndex++;
			if (myIndex > floatPositions.Count - 1) {
				myIndex = 0;
			}
			myTimer = 2f;
		}
	}
	private void OnTriggerEnter (Collider collider)
	{
	}
}
