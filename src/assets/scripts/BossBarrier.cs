/*
 * Keeps its blocking object hidden from Awake until TurnOn shows it.
 */
using UnityEngine;

public class BossBarrier : MonoBehaviour
{
	public GameObject blockingObject;

	void Awake()
	{
		blockingObject.SetActive(false);
	}

	public void TurnOn()
	{
		blockingObject.SetActive(true);
	}
}
