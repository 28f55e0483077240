/*
 * Hooks the game into the Kongregate web API. Startup asks the page script to initialise the API
 * and to name OnKongregateAPILoaded as its callback, which stores the user's id, name and token in
 * static fields.
 */
using UnityEngine;
using System;

public class Kongregate : MonoBehaviour
{
	private static bool isKongregateReady = false;
	private static int userID = -1;
	private static string username = "";
	private static string gameAuthToken = "";
	
	public Kongregate()
	{
	}
	
	// Called by Kongregate when the API is ready for calls.
	private void OnKongregateAPILoaded(string userInfoString)
	{
		isKongregateReady = true;
		//Separate user parameters by using pipes "|" between them
		String[] userInfoParams = userInfoString.Split( new char[] { '|' });
		// Fields are read by position, so the string needs at least three parts, and the first
		// must parse as an integer.
		userID = Convert.ToInt32(userInfoParams[0]);
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
	}
	
	public static void Startup(string name)
	{
		if (Application.isWebPlayer) {
			// Backslashes are doubled before quotes are escaped, so a name like a'b becomes a\'b
			// inside the single-quoted JavaScript string.
			string safeName = name == null ? null : name.Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval( "if(typeof(kongregateUnitySupport) != 'undefined')"+ 
			                          "{ kongregateUnitySupport.initAPI('" + safeName + "', 'OnKongregateAPILoaded');};" );
		}
	}
}
