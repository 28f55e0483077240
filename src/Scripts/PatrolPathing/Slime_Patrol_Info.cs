/*
 * A placed marker that realigns a patrolling slime passed to UpdateObject. It acts only when the
 * slime's clockwise flag matches its own. It can override the slime's scale, sets its z rotation,
 * snaps it against an edge of the marker and can reverse its direction. The marker's localScale
 * serves as its size for the snapping. Falling white slimes are either skipped or have their fall
 * cancelled. ISOMETRIC stops the work before any transform change. Gizmos draw the arrow, coloured
 * by direction, for placing markers.
 */
using UnityEngine;

public class Slime_Patrol_Info : MonoBehaviour
{
    /// <summary>
    /// Absolute z angle in degrees given to the slime.
    /// </summary>
    public float intendedRotation = 0;
    /// <summary>
    /// Besides ISOMETRIC, which ends UpdateObject early, the arrow only changes how the gizmo is
    /// drawn.
    /// </summary>
    public DIRECTIONARROW ArrowDirection = DIRECTIONARROW.DOWN;
    public SNAPAXIS snapAxis = SNAPAXIS.BOTTOM_TO_RIGHT;
    /// <summary>
    /// When true, a matching slime leaves with the opposite flag, reversing its travel.
    /// </summary>
    public bool switchClockwise = false;
    public bool clockwise = true;
    /// <summary>
    /// A zero component keeps the slime's current value; the all-zero default leaves scale
    /// untouched.
    /// </summary>
    public Vector3 intendedScale = new Vector3(0, 0, 0);
    /// <summary>
    /// True skips a falling white slime; false clears its falling flag and processes it.
    /// </summary>
    public bool ignoreWhenDropping = true;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// True for the four axis-aligned arrows; false for the diagonals and ISOMETRIC.
    /// </summary>
    bool ArrowIsStraight(DIRECTIONARROW theArrow)
    {
        if (theArrow == DIRECTIONARROW.LEFT || theArrow == DIRECTIONARROW.RIGHT || theArrow == DIRECTIONARROW.UP || theArrow == DIRECTIONARROW.DOWN)
        {
            return true;
        }
        return false;
    }

    public void UpdateObject(GameObject theObject)
    {
        // Markers for the other direction are ignored, so slimes patrolling the opposite way pass
        // without being realigned.
        if (theObject.GetComponent<Slime_Patrol_Script>().clockwise == clockwise)
        {
            if (theObject.GetComponent("White_Slime_Fall") != null)
            {
                // Only slimes carrying White_Slime_Fall can be mid-fall; the check runs before
                // ISOMETRIC, so an ISOMETRIC marker can still cancel a fall.
                if (theObject.GetComponent<White_Slime_Fall>().falling)
                {
                    if (ignoreWhenDropping)
                    {
                        return;
                    }
                    theObject.GetComponent<White_Slime_Fall>().falling = false;
                }
            }
            if (ArrowDirection == DIRECTIONARROW.ISOMETRIC)
            {
                return;
            }
            Vector3 wantedScale = theObject.transform.localScale;
            // Each non-zero axis overrides that axis alone. For example, (0, -1, 0) applied to a
            // slime of scale (1, 1, 1) gives (1, -1, 1).
            if (intendedScale != new Vector3(0, 0, 0))
            {
                if (intendedScale.x != 0)
                {
                    wantedScale.x = intendedScale.x;
                }
                if (intendedScale.y != 0)
                {
                    wantedScale.y = intendedScale.y;
                }
                if (intendedScale.z != 0)
                {
                    wantedScale.z = intendedScale.z;
                }
            }
            // Scale is set before snapping because the snap uses the new size; absolute values
            // make mirrored slimes measure the same.
            theObject.transform.localScale = wantedScale;
            theObject.transform.eulerAngles = new Vector3(0, 0, intendedRotation);
            Vector3 theScale = new Vector3(Mathf.Abs(theObject.transform.localScale.x), Mathf.Abs(theObject.transform.localScale.y), Mathf.Abs(theObject.transform.localScale.z));
            // Each case moves one axis only. Example for BOTTOM_TO_RIGHT: marker x 0 and width 2,
            // slime 1 wide and 0.5 tall, gives x = 0 + 1 - 0.25 + 0.5 = 1.25. Any other value
            // leaves the position alone.
            if (snapAxis == SNAPAXIS.BOTTOM_TO_RIGHT)
            {
                theObject.transform.position = new Vector3(this.gameObject.transform.position.x + (this.gameObject.transform.localScale.x / 2) - (theScale.y / 2) + (theScale.x / 2), theObject.transform.position.y, theObject.transform.position.z);
            }
            else if (snapAxis == SNAPAXIS.BOTTOM_TO_LEFT)
            {
                // The slime's centre ends up half its width outside the marker's left edge.
                theObject.transform.position = new Vector3(this.gameObject.transform.position.x - (this.gameObject.transform.localScale.x / 2) - (theScale.x / 2), theObject.transform.position.y, theObject.transform.position.z);
            }
            else if (snapAxis == SNAPAXIS.BOTTOM_TO_TOP)
            {
                theObject.transform.position = new Vector3(theObject.transform.position.x, this.gameObject.transform.position.y + (this.gameObject.transform.localScale.y / 2) + (theScale.y / 2), theObject.transform.position.z);
            }
            else if (snapAxis == SNAPAXIS.BOTTOM_TO_BOTTOM)
            {
                theObject.transform.position = new Vector3(theObject.transform.position.x, this.gameObject.transform.position.y - (this.gameObject.transform.localScale.y / 2) - (theScale.y / 2), theObject.transform.position.z);
            }
            else if (snapAxis == SNAPAXIS.TOP_LEFT)
            {
                // Uses the slime's full height past the marker's left edge; e.g. a 0.5-tall slime
                // at a marker at x 0 and width 2 lands at x -1.5.
                theObject.transform.position = new Vector3(this.gameObject.transform.position.x - (this.gameObject.transform.localScale.x / 2) - (theScale.y), theObject.transform.position.y, theObject.transform.position.z);
            }
            else if (snapAxis == SNAPAXIS.TOP_BOTTOM)
            {
                // Measured down from the marker's bottom edge by half the slime's width, then
                // raised by half its height.
                theObject.transform.position = new Vector3(theObject.transform.position.x, this.gameObject.transform.position.y - (this.gameObject.transform.localScale.y / 2) - (theScale.x / 2) + (theScale.y / 2), theObject.transform.position.z);
            }

            // The slime's flag equals clockwise here, so this always reverses it.
            if (switchClockwise)
            {
                theObject.GetComponent<Slime_Patrol_Script>().clockwise = !clockwise;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Gizmos
    /// <summary>
    /// Red means clockwise and blue counter-clockwise. Each direction draws a one-unit arrow:
    /// straight ones get 0.1 head strokes, diagonal ones 0.2 strokes along the axes. ISOMETRIC
    /// draws no arrow, only a white dot, and every marker gets a 0.1 dot at its position.
    /// </summary>
    void OnDrawGizmos()
    {
        if (clockwise)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.blue;
        }

        if (ArrowDirection == DIRECTIONARROW.UP)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(0, 1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(0, 1, 0), this.gameObject.transform.position + new Vector3(0, 1, 0) + new Vector3(-0.1f, -0.1f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(0, 1, 0), this.gameObject.transform.position + new Vector3(0, 1, 0) + new Vector3(0.1f, -0.1f, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.DOWN)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(0, -1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(0, -1, 0), this.gameObject.transform.position + new Vector3(0, -1, 0) + new Vector3(-0.1f, 0.1f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(0, -1, 0), this.gameObject.transform.position + new Vector3(0, -1, 0) + new Vector3(0.1f, 0.1f, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.RIGHT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(1, 0, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, 0, 0), this.gameObject.transform.position + new Vector3(1, 0, 0) + new Vector3(-0.1f, -0.1f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, 0, 0), this.gameObject.transform.position + new Vector3(1, 0, 0) + new Vector3(-0.1f, 0.1f, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.LEFT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(-1, 0, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, 0, 0), this.gameObject.transform.position + new Vector3(-1, 0, 0) + new Vector3(0.1f, -0.1f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, 0, 0), this.gameObject.transform.position + new Vector3(-1, 0, 0) + new Vector3(0.1f, 0.1f, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.DOWNLEFT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(-1, -1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, -1, 0), this.gameObject.transform.position + new Vector3(-1, -1, 0) + new Vector3(0, 0.2f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, -1, 0), this.gameObject.transform.position + new Vector3(-1, -1, 0) + new Vector3(0.2f, 0, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.DOWNRIGHT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(1, -1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, -1, 0), this.gameObject.transform.position + new Vector3(1, -1, 0) + new Vector3(0, 0.2f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, -1, 0), this.gameObject.transform.position + new Vector3(1, -1, 0) + new Vector3(-0.2f, 0, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.UPLEFT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(-1, 1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, 1, 0), this.gameObject.transform.position + new Vector3(-1, 1, 0) + new Vector3(0, -0.2f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(-1, 1, 0), this.gameObject.transform.position + new Vector3(-1, 1, 0) + new Vector3(0.2f, 0, 0));
        }
        else if (ArrowDirection == DIRECTIONARROW.UPRIGHT)
        {
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + new Vector3(1, 1, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, 1, 0), this.gameObject.transform.position + new Vector3(1, 1, 0) + new Vector3(0, -0.2f, 0));
            Gizmos.DrawLine(this.gameObject.transform.position + new Vector3(1, 1, 0), this.gameObject.transform.position + new Vector3(1, 1, 0) + new Vector3(-0.2f, 0, 0));
        }

        if (ArrowDirection == DIRECTIONARROW.ISOMETRIC)
        {
            Gizmos.color = Color.white;
        }
        Gizmos.DrawSphere(this.gameObject.transform.position, 0.1f);

    }

    #endregion

}
