using UnityEngine;

/// <summary>
/// Waits for a JellyBounce to touch it and plays its light explosion. When the light has switched
/// itself off, it enables its boss jelly, reports the activation, and removes itself.
/// </summary>
public class JellyBossExplosionTrigger : MonoBehaviour {

	public JellyBoss_LightExplosion myLight;
	public JellyBoss myJellyBoss;
	
	public Room_To_Room doorToTurnOff;
	
	private bool triggered = false;
	
	void Start(){
	}
	
	void OnEnable(){
		myLight.gameObject.SetActive(false);
		myJellyBoss.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		//Wait for the explosion to finish, then finish changes
		if(triggered && !myLight.gameObject.activeSelf){
			myJellyBoss.gameObject.SetActive(true);
			myJellyBoss.jellyBossCollection.JellyActivated();
			// Destroy is deferred to the end of the frame, so the door is still turned off below.
			Destroy(gameObject);
			if(doorToTurnOff != null){
				doorToTurnOff.gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter(Collider collider){
		//If we hit a jelly, yay!
		if(collider.gameObject.GetComponent("JellyBounce") != null){
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			collider.gameObject.SetActive(false);
			triggered = true;
		}
	}
}
