/*
 * Destroyed by a fireball whose level is at least requiredLevel; every fireball that enters its
 * trigger is itself destroyed, whether or not the wall breaks.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
	public int requiredLevel = 1;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Fireball")
		{
			Fireball_Script fireball = collider.gameObject.GetComponent<Fireball_Script>();

			if (fireball.GetLevel() >= requiredLevel)
				Destroy(gameObject);

			fireball.DestroyFireball();
		}
	}
}
