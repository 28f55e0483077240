using UnityEngine;

public class JellyRepel : MonoBehaviour {

	public Vector2 myKnockback = new Vector2(0,1); //Force it applies to the player, can only be up and down.

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//Done with Collisions
	}
	
	//When the player touches the spikes
	void OnCollisionEnter(Collision collision){
		//Knock the player away
		if(collision.gameObject.tag == "Player"){
			// This replaces the player's velocity rather than adding to it. With both parts kept
			// within ±1, each axis gets at most 10.
			collision.gameObject.rigidbody.velocity = myKnockback*10;
		}
	}
	
	//Destroy fireballs
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	/// <summary>
	/// The clamp runs only when gizmos are drawn, so a value set in code at runtime is not limited.
	/// </summary>
	void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		//Some Limiting
		if(myKnockback.x > 1){
			myKnockback = new Vector2(1,myKnockback.y);
		}
		if(myKnockback.x < -1){
			myKnockback = new Vector2(-1,myKnockback.y);
		}
		if(myKnockback.y > 1){
			myKnockback = new Vector2(myKnockback.x,1);
		}
		if(myKnockback.y < -1){
			myKnockback = new Vector2(myKnockback.x,-1);
		}
		
		//Draw to show where it's going
		Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position+new Vector3(myKnockback.x,myKnockback.y,0)*5);
	}
}
