/*
 * Handles the main menu buttons. Each button plays a click sound, and Start and Quit act one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	AudioClip clip;
	
	void Awake ()
	{
		// A value of -1 is Unity's NeverSleep, so the screen stays on.
		Screen.sleepTimeout = -1;
		clip = Resources.Load("ButteonSound_02", typeof(AudioClip)) as AudioClip;
		audio.clip = clip;
	}
	
	public void StartGame () 
	{
		audio.Play();
		// After one second, loads build index 1 through the loading screen.
		StartCoroutine(StartLevel(1, 1));
	}
	
	public void Options ()
	{
		audio.Play();
	}
	
	public void About ()
	{
		audio.Play();
		// Toggles the About window between shown and hidden.
		AboutScript.gameObj.SetActive( !AboutScript.gameObj.activeInHierarchy);
	}
	
	public void Quit ()
	{
		audio.Play();
		StartCoroutine(QuitGame(1));
	}
	
	IEnumerator StartLevel (int levelIndex, float time)
	{
		yield return new WaitForSeconds(time);
		LoadingLevelScreen.LoadLevel(levelIndex);
	}
	
	IEnumerator QuitGame (float time)
	{
		yield return new WaitForSeconds(time);
		Application.Quit();
	}
}
