/*
 * Drops a patrolling slime onto the player once the player passes beneath it with nothing solid in
 * between.
 */
using UnityEngine;


public class Blue_Slime_Fall : MonoBehaviour 
{
	public bool falling;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning() || falling)
			return;
		
		RaycastHit playerHit;
		
		RaycastHit stopHit;
		
		// Both rays go 100 units down; the slime falls only if the player is hit before any
		// Physics_Stop surface, e.g. player at 3 and floor at 5, and not at all when no stop is
		// found.
		if
		(
		 Physics.Raycast(gameObject.transform.position, 
						new Vector3(0,-1,0),out playerHit,100, 
						1 << LayerMask.NameToLayer("Player")
						 )

		 &&  Physics.Raycast(gameObject.transform.position, 
						new Vector3(0,-1,0),out stopHit,100, 
						1 << LayerMask.NameToLayer("Physics_Stop")
						 )

		 && playerHit.distance<stopHit.distance)
		{
			falling = true;	
			gameObject.transform.eulerAngles = new Vector3(0,0,0);
			
			gameObject.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(playerHit.point);
			
			gameObject.GetComponent<Slime_Patrol_Script>().SetSpinning();
		}
	}
}
