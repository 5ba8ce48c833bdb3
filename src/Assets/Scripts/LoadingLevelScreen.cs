/*
 * Loads a scene by way of the "LoadingScreen" scene, with the real target kept in static fields
 * across the load.
 */
using UnityEngine;
using System.Collections;

public class LoadingLevelScreen : MonoBehaviour
{
	/// <summary>
	/// A value of -1 means the name field holds the target instead.
	/// </summary>
	static int nextLevelToLoad = -1;
	static string nextLevelNameToLoad = "";
	
	public static void LoadLevel (int index)
	{
		nextLevelToLoad = index;
		// Each overload clears the other field so an older request cannot take over.
		nextLevelNameToLoad = "";
		Application.LoadLevel("LoadingScreen");
	}
	
	public static void LoadLevel (string name)
	{
		nextLevelNameToLoad = name;
		nextLevelToLoad = -1;
		Application.LoadLevel("LoadingScreen");
	}
	
	IEnumerator Start ()
	{
		// Waits 0.1 s inside the loading scene before starting the real load.
		yield return new WaitForSeconds(0.1f);
		if(nextLevelToLoad == -1)
		Application.LoadLevel(nextLevelNameToLoad);
		else
			Application.LoadLevel(nextLevelToLoad);
	}
}
