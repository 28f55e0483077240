/*
 * Takes fireball hits on one web of the queen spider fight. Fireballs are destroyed on contact,
 * but they cost health only while hearts are shown. When the hearts run out, the spider's
 * WebAttacked is called and the web and its hearts are hidden.
 */
using UnityEngine;

public class WebTarget_Script : MonoBehaviour
{
	public QueenSpider_Script bossSpider;
	public GameObject myObject;

	public Life_Point_Collection myHearts;

	private bool showHearts = true;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	void Reset()
	{
		myHearts.Reset();
		myHearts.Hide();
	}

	void OnEnable()
	{
	}

	private void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			Destroy(collider.gameObject);	
			if(!showHearts) return;
			myHearts.MinusHealth();
			if(myHearts.IsDead())
			{
				bossSpider.WebAttacked();
				myObject.SetActive(false);
				myHearts.Hide();
			}
		}
	}

	public void ShowHearts(bool show)
	{
		showHearts = show;
		gameObject.SetActive(show);
		if(show)
		{
			myHearts.Show();
		}else{
			myHearts.Hide();
		}
	}

	void Update ()
	{
	}
}
