using UnityEngine;

/// <summary>
/// Moves through locations, which are offsets from parentRoom, and carries the player while they
/// stand on it.
/// </summary>
public class MovingPlatform : MonoBehaviour {
	private Game_Data gameData;
	public Vector3[] locations;
	public bool reverse = true;
	public float mySpeed = 1f;
	private bool increment = true;
	public bool setNewLocation;
    private int direction;
	public int startingIndex;

    public Vector3 differentStartingSpot = new Vector3(0, 0, 0);
    public bool startAtDifferentSpot;
    public bool setDifferentSpot;

    private GameObject movingTarget;
    public GameObject parentRoom;

    private Vector3 myMovement = new Vector3(0, 0, 0);
    public bool isActive = true;
    
	// Grab the game data
	void Awake() {		
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	// Initialize our stuff
	void OnEnable() {
		setNewLocation = false;
        // startingIndex must be a valid index into locations, and locations needs at least one
        // entry unless startAtDifferentSpot is set.
        direction = startingIndex;
        if (!startAtDifferentSpot)
            this.gameObject.transform.position = new Vector3(this.parentRoom.transform.position.x + locations[direction].x, this.parentRoom.transform.position.y + locations[direction].y, this.gameObject.transform.position.z);
        else
            this.gameObject.transform.position = this.parentRoom.transform.position + differentStartingSpot;
        
        // With fewer than two locations there is no next target, so myMovement stays as it was
        // (zero on first enable).
        if (locations.Length < 2)
            return;

		// This is a unit direction only; Update applies mySpeed and the frame delta.
		myMovement = (parentRoom.transform.position + locations[direction]) - this.gameObject.transform.position;
		myMovement.Normalize ();
	}

	// When the player lands on us, carry them along
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player") {
			collision.gameObject.GetComponent<Controls>().grounded = true;
            movingTarget = collision.gameObject;
            gameData.thePlayer.doubleJump = false;
            gameData.thePlayer.grounded = true;
        }
	}

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            gameData.thePlayer.doubleJump = false;
            movingTarget = null;
        }
    }

	public void TurnOn(){
        isActive = true;
	}

	public void TurnOff(){
        isActive = false;
	}
	
	// Update this platform!
	void Update () {
		if (locations.Length == 0 || !isActive)
			return;

		// Move towards the next location
		this.gameObject.transform.position += myMovement * mySpeed * gameData.GetDelta();

        // The player gets the same step as the platform, so they ride along instead of being left
        // behind.
        if (movingTarget)
        {
            movingTarget.transform.position += myMovement * mySpeed*gameData.GetDelta(); //Then adjust the player position if there is one set
            gameData.thePlayer.grounded = true;
            gameData.thePlayer.doubleJump = false;
        }

        // Let's see if we should move to the next location
		// If the distance from my location to the next is the same or smaller than the distance from my location to the next minus a bit, we should move to the next
		float distFromLocation = Vector3.Distance (this.gameObject.transform.position, parentRoom.transform.position + locations [direction]);
		// This is the length of one frame's step, so a location counts as reached once the
		// platform is within one step of it. Example: speed 2 and delta 0.016 give a threshold of
		// 0.032.
		float nextPosition = Vector3.Distance ((parentRoom.transform.position + locations [direction]) - myMovement * mySpeed *gameData.GetDelta(), parentRoom.transform.position + locations [direction]);
		if (distFromLocation <= nextPosition) {
			// If we're going in order, increment, otherwise decrement
			if (increment)
				direction += 1;
			else
				direction -= 1;

			// Check to see if we're at the end of the axis and whether we should turn around
			if (direction == locations.Length - 1 && reverse == true)
				increment = false;
			else if (direction == 0 && reverse == true)
				increment = true;

			// Keep it in the bounds of our array
			if (direction == locations.Length) {
				direction = 0;
			}

			// The direction is recomputed from the actual position, so an overshoot on arrival
			// does not build up over laps.
			myMovement = (parentRoom.transform.position + locations [direction]) - this.gameObject.transform.position;
			myMovement.Normalize ();
		}
	}

	// Draw where we are going
	void OnDrawGizmos() {
        // Walks up the hierarchy to the first ancestor whose name contains "ROOM". If there is
        // none, nothing is drawn.
        if (this.parentRoom == null)
        {
            if (this.gameObject.transform.parent == null)
                return;
            GameObject parentObj = this.gameObject.transform.parent.gameObject;
            
            while (!parentObj.name.Contains("ROOM"))
            {
                if (parentObj.transform.parent == null)
                    return;
                parentObj = parentObj.transform.parent.gameObject;
            }
            this.parentRoom = parentObj;
        }

        // An inspector toggle that stores the current offset as the start spot, then clears itself
        // so it applies once.
        if (setDifferentSpot)
        {
            setDifferentSpot = false;
            differentStartingSpot = this.gameObject.transform.position - this.parentRoom.transform.position;
        }




		for (int i = 0; i < locations.Length; i++) {
            // Fills only the first entry whose X and Y are both zero with the current offset, then
            // clears the toggle.
            if (setNewLocation)
            {
                if (locations[i] == new Vector3(0, 0, locations[i].z))
                {
                    locations[i] = this.gameObject.transform.position - this.parentRoom.transform.position;
                    setNewLocation = false;
                }
            }
            // The colour is re-rolled on every redraw; the first location is always white.
            int randColor = Random.Range(0, 3);
            if (randColor == 0) Gizmos.color = Color.red;
            else if (randColor == 1) Gizmos.color = Color.cyan;
            else if (randColor == 2) Gizmos.color = Color.green;
            else if (randColor == 3) Gizmos.color = Color.yellow;
            if (i == 0) Gizmos.color = Color.white;
            // Draws an X with arms 0.25 from the centre at each location, flattened to z 0.
            Gizmos.DrawLine(new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0)-new Vector3(.25f, .25f, 0), new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) + new Vector3(.25f, .25f, 0));
            Gizmos.DrawLine(new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) - new Vector3(.25f, -.25f, 0), new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) + new Vector3(.25f, -.25f, 0));
        }
	}
}
