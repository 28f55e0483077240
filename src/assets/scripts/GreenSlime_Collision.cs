using UnityEngine;

public class GreenSlime_Collision : MonoBehaviour {


	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag=="Player"){
			
			// Pushes the player away at 10 times the distance between centres.
			Vector3 dir=gameObject.transform.position-collision.gameObject.transform.position;
			
			collision.gameObject.rigidbody.velocity = -dir*10;
		}
	}
}
