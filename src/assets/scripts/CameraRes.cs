using UnityEngine;

/// <summary>
/// Empty component: the constructor, Start and Update do nothing.
/// </summary>
public class CameraRes : MonoBehaviour
{
	public CameraRes()
	{
	}

	private void Start()
	{

	}
	
	// Update is called once per frame
	private void Update()
	{
	}
}
