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
		
		RaycastHit hit;
		
		RaycastHit hit2;
		
		if
		(
		 Physics.Raycast(gameObject.transform.position, 
						new Vector3(0,-1,0),out hit,100, 
						1 << LayerMask.NameToLayer("Player")
						 )

		 &&  Physics.Raycast(gameObject.transform.position, 
						new Vector3(0,-1,0),out hit2,100, 
						1 << LayerMask.NameToLayer("Physics_Stop")
						 )

		 && hit.distance<hit2.distance)
		{
			falling = true;	
			gameObject.transform.eulerAngles = new Vector3(0,0,0);
			
			gameObject.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(hit.point);
			
			gameObject.GetComponent<Slime_Patrol_Script>().SetSpinning();
		}
	}
}
