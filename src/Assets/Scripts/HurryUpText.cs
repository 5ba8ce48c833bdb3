/*
 * Spawns a "HurryUpText" prefab from Resources that fades its GUITexture in to half alpha, waits
 * waitTime seconds, fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class HurryUpText : MonoBehaviour
{
	public float appearSpeed, fadeSpeed, waitTime;
	
	public static void CreateInstance ()
	{
		Instantiate(Resources.Load("HurryUpText"));
	}
	
	void Awake ()
	{
		StartCoroutine( FadeRoutine() );
	}
	
	IEnumerator FadeRoutine ()
	{
		GUITexture gText = guiTexture;
		do
		{
			// At appearSpeed 1, alpha rises about 1 per second, so reaching 0.5 takes about half a
			// second.
			gText.color += new Color (0,0,0, appearSpeed * Time.deltaTime);
			yield return null;
		}while(gText.color.a < 0.5f);
		yield return new WaitForSeconds(waitTime);
		do
		{
			gText.color -= new Color(0,0,0, fadeSpeed * Time.deltaTime);
			yield return null;
		}while(gText.color.a > 0);
		Destroy(gameObject);
	}
}
