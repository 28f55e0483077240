using UnityEngine;

public class ForcedShrink : MonoBehaviour {
  public bool forceShrink = false;
	// Use this for initialization
	void Awake () 
  {
	}

  void Start()
  {
  }

  private void OnTriggerEnter(Collider collider)
  {
    if (collider.gameObject.tag != "Player")
    {
      return;
    }

    // Player objects must carry a Controls component. The flag is passed through unchanged.
    collider.gameObject.GetComponent<Controls>().ForceShrink(forceShrink);
  }
	
	// Update is called once per frame
	void Update () {
	}
}
