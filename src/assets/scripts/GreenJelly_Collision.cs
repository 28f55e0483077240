/*
 * Throws the player away from the jelly on both solid and trigger contact by setting the player's
 * velocity.
 */
using UnityEngine;

public class GreenJelly_Collision : MonoBehaviour {

	public float throwbackSpeed = 10;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag=="Player"){
			
			// The vector runs from the player to the jelly and is not normalised, so the push
			// grows with distance: a 0.5 offset with the default 10 gives speed 5.
			Vector3 dir=gameObject.transform.position-collision.gameObject.transform.position;
			
			collision.gameObject.rigidbody.velocity = -dir*throwbackSpeed;
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag=="Player"){	
			Vector3 dir=gameObject.transform.position-collider.gameObject.transform.position;
			
			collider.gameObject.rigidbody.velocity = -dir*throwbackSpeed;
			
		}
	}
}
