/*
 * Forces a full garbage collection every frameFreq frames; frameFreq must be nonzero.
 */
using UnityEngine;
using System;

public class GarbageCollection : MonoBehaviour
{

	public int frameFreq = 30;

	private void Update ()
	{
		if (Time.frameCount % frameFreq == 0) {
			GC.Collect ();
		}
	}
}
