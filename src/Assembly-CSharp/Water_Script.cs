using UnityEngine;
public class Water_Script : MonoBehaviour
{
    public bool dangerous;

    private void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider collider)
    {
        // Have to double check that we are inside
        if (collider.gameObject.tag == "Player")
        {
            // Set the player state to inwater
            collider.gameObject.GetComponent<Controls>().SetInWater(true, this.transform.position.y, this.dangerous);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Have to double check that we are inside
        if (collider.gameObject.tag == "Player")
        {
            // Only an exit above the water's origin Y clears the in-water state; leaving below it
            // keeps the player marked as in water.
            if (collider.gameObject.transform.position.y > this.gameObject.transform.position.y)
            {
                // Take the player out of the water
                collider.gameObject.GetComponent<Controls>().SetInWater(false, 0f, this.dangerous);
            }
        }
    }
}
