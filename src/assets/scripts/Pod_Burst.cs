using UnityEngine;

public class Pod_Burst : MonoBehaviour 
{	
	public Vector2 knockBack = new Vector2(0,1);
	
	// Use this for initialization
	void Start () 
	{		
		
	}
	 
	void OnTriggerEnter(Collider collider)
	{	
		// Knock Player Back when hit
		if (collider.gameObject.tag == "Player") 
		{
			// Create Knockback velocity
			collider.gameObject.GetComponent<Rigidbody>().velocity = knockBack*10;
		}
		
		// Destroy Fireballs if they hit the pod
		if (collider.gameObject.tag == "Fireball") 
		{
			// Fireballs are destroyed even though the pod takes no damage here.
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		
		// Editor gizmo drawing writes the clamped value back into the field, for example (2,0.5)
		// becomes (1,0.5).
		if(knockBack.x>1)
		{
			knockBack = new Vector2(1,knockBack.y);	
		}
		if(knockBack.x<-1)
		{
			knockBack = new Vector2(-1,knockBack.y);	
		}
		
		if(knockBack.y>1)
		{
			knockBack = new Vector2(knockBack.x,1);	
		}
		if(knockBack.y<-1)
		{
			knockBack = new Vector2(knockBack.x,-1);	
		}
		
		Gizmos.DrawLine( gameObject.transform.position, gameObject.transform.position+new Vector3(knockBack.x,knockBack.y,0));
	}   
}
