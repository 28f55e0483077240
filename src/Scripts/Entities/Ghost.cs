/*
 * Drives a ghost that idles around a point, flies toward a room's centre or door when told to, and
 * finally dives into the player. MoveToCenter, SlamIntoDoor and PossessPlayer only set flags and
 * targets. Update reads those flags in priority order (finished, centre move, door move,
 * possession, idle float) and runs one movement per frame. Each speed is scaled by the game delta
 * times text speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghost : MonoBehaviour
{
	private Game_Data gameData;
	private Vector3 centralPosition;
	public ParticleSystem myParticles;
	
	List<Vector3> floatPositions;
	private int myIndex;
	private float myTimer = 2f;
	
	public GameObject centralRoomPosition;
	public GameObject doorPosition;
	private Vector3 halfWayCentertoDoor;
	public PackedSprite mySprite;
	
	[HideInInspector]
	public bool moveToCenter = false,moveToDoor = false;
	
	/// <summary>
	/// Base Slerp fraction for idle floating; MoveToCenter doubles it and PossessPlayer quadruples
	/// it.
	/// </summary>
	private float originalRadius = 0.001f;
	private float myRadius = 0.001f;
	
	private Vector3 topLeft;
	private int possessionStep = 0;
	[HideInInspector]
	public bool finishedPossesion = false;
	private bool startedPossesion = false;
	private float possessionDistance;
	
	private void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
		myParticles.gameObject.SetActive (false);
	}
	
	
	private void Start ()
	{
		myRadius = originalRadius;
		
		centralPosition = gameObject.transform.position;
		floatPositions = new List<Vector3> ();
		floatPositions.Add (new Vector3 (-1f, -1f, 0));
		floatPositions.Add (new Vector3 (1f, -1f, 0));
		floatPositions.Add (new Vector3 (1, 1f, 0));
		floatPositions.Add (new Vector3 (-1, 1f, 0));
		
		halfWayCentertoDoor = doorPosition.transform.position + ((centralRoomPosition.transform.position - doorPosition.transform.position) / 2);
		
	}
	
	
	
	public void PossessPlayer ()
	{
		topLeft = gameObject.transform.position - new Vector3 (0.61455f, -0.5487072f, 0);
		// Measured from the dive start point, so the shrink in step 2 begins at scale 1.
		possessionDistance = Vector3.Distance (topLeft, gameData.thePlayer.gameObject.transform.position);
		mySprite.PlayAnim ("Dive");
		startedPossesion = true;
		possessionStep = 1;
		moveToDoor = false;
		moveToCenter = false;
		myRadius = (originalRadius*4);
	}
	
	public void MoveToCenter ()
	{
		mySprite.PlayAnim ("Idle");
		centralPosition = centralRoomPosition.transform.position;
		myRadius = (originalRadius *2);
		moveToCenter = true;

	}
	
	public void SlamIntoDoor ()
	{
		mySprite.PlayAnim ("Move");
		centralPosition = doorPosition.transform.position;
		moveToDoor = true;
	}
	
	private void Update ()
	{
		if (finishedPossesion) {
			return;
		}

		// If SlamIntoDoor runs during the centre move, both flags are set and the ghost heads for
		// the door–centre midpoint instead. Arriving there hides the particles and clears both
		// flags.
		if (moveToCenter) {
			if (moveToDoor) {
				if (gameObject.transform.position != halfWayCentertoDoor) {
					gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, halfWayCentertoDoor, 2 * (gameData.GetDelta () * gameData.GetTextSpeed ()));
				} else {
					myParticles.gameObject.SetActive (false);
					moveToDoor = false;
					moveToCenter = false;
				}
			} else {

				if (gameObject.transform.position != centralPosition) {
					gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, centralPosition, 1 * (gameData.GetDelta () * gameData.GetTextSpeed ()));
				} else {
					moveToDoor = false;
					moveToCenter = false;
				}
			}
			return;
		}
		// A door move on its own never clears itself; it runs until another call changes the
		// flags.
		if (moveToDoor) {
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, doorPosition.transform.position, 3 * (gameData.GetDelta () * gameData.GetTextSpeed ()));
			return;
		}
		
		if (startedPossesion) {
			if (possessionStep == 1) {
				gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, topLeft, 2 * (gameData.GetDelta () * gameData.GetTextSpeed ()));
				// MoveTowards returns the target exactly once it is within one step, so this
				// equality ends the phase.
				if (gameObject.transform.position == topLeft) {
					possessionStep = 2;
				}
			} else if (possessionStep == 2) {


				gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, gameData.thePlayer.transform.position, 2 * (gameData.GetDelta () * gameData.GetTextSpeed ()));
				
				// Scale follows the remaining distance: with possessionDistance 4 and 2 left,
				// scale is 0.5. It is clamped to 0.25 just below.
				gameObject.transform.localScale = new Vector3 (1, 1, 1) * (Vector3.Distance (gameObject.transform.position, gameData.thePlayer.transform.position) / possessionDistance);

				if(gameObject.transform.localScale.x < 0.25){
					gameObject.transform.localScale = new Vector3(0.25f,0.25f,0.25f);
				}

				// The target is the player's current position, so the dive ends only when it
				// catches up. The player then turns evil and this ghost stops updating.
				if (gameObject.transform.position == gameData.thePlayer.transform.position) {
					gameData.thePlayer.playerSprite.PlayAnim ("Good_To_Evil");
					mySprite.Hide (true);
					startedPossesion = false;
					finishedPossesion = true;
				}
			}
			return;
		}
		
		// Each frame covers a small fixed fraction of the remaining gap toward one of four corners
		// around centralPosition. The ghost may not reach a corner before the 2-unit timer moves
		// it on to the next one, wrapping after the fourth.
		gameObject.transform.position = Vector3.Slerp (gameObject.transform.position, centralPosition + floatPositions [myIndex], myRadius);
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
		// Only an object named exactly Ghost_Trigger starts the centre move, with a fresh particle
		// burst.
		if (collider.gameObject.name == "Ghost_Trigger") {
			myParticles.gameObject.SetActive (true);
			myParticles.Clear ();
			myParticles.Play ();
			mySprite.PlayAnim ("Idle");
			MoveToCenter ();
		}
	}
}
