/*
 * Shows health as a row of hearts. Health starts at hearts.Length, and MinusHealth hides the
 * highest heart still counted. Show reapplies the count after Hide. With 3 hearts, two hits leave
 * health 1 and only hearts[0] active, and at 0 further hits change nothing.
 */
using UnityEngine;

public class Life_Point_Collection : MonoBehaviour
{
	public GameObject[] hearts;
	private int health;

	void Awake()
	{
		health = hearts.Length;
	}

	public void Reset()
	{
		health = hearts.Length;
		Show();
	}

	public void MinusHealth()
	{
		if (health > 0)
		{
			health--;
			hearts[health].SetActive(false);
		}
	}

	public bool IsDead()
	{
		return health <= 0;
	}

	public int GetHealth()
	{
		return health;
	}

	public void Hide()
	{
		foreach (GameObject heart in hearts)
			heart.SetActive(false);
	}

	public void Show()
	{
		for (int i = 0; i < hearts.Length; i++)
			hearts[i].SetActive(i < health);
	}
}
