/*
 * Drives a pixel fade and color shift on this object's material. Awake reads the duration from the
 * GameUI on "Main Camera" and stores this instance statically. Initiate starts the two coroutines
 * and plays the clip, and End stops them both.
 */
using UnityEngine;
using System.Collections;

public class OldPixel : MonoBehaviour
{
	private static OldPixel script;
	public AudioClip audioClip;
	private float time;
	private Material material;
	private float value;
	
	void Awake ()
	{
		time = (GameObject.Find("Main Camera").GetComponent(typeof(GameUI)) as GameUI).time;
		material = renderer.material;
		script = this;
	}
	
	/// <summary>
	/// Acts on the last instance to run Awake, so Initiate needs one to exist.
	/// </summary>
	public static void Initiate ()
	{
		script.StartCoroutine(script.FadePixelRoutine());
		script.StartCoroutine(script.ChangeToRandomColorRoutine());
		if(script.audioClip) script.audio.PlayOneShot(script.audioClip);
	}
	
	IEnumerator FadePixelRoutine ()
	{
		do
		{
			// With time 4, _Cutoff rises by 0.25 per second and reaches 1 after 4 seconds.
			value += (1f/time * Time.deltaTime);
			material.SetFloat("_Cutoff", value);
			yield return null;
		}while(value > 0);
	}
	
	IEnumerator ChangeToRandomColorRoutine ()
	{	
		while(true)
		{
			// Picks a new random color every 3 seconds and eases toward it at twice the frame
			// time.
			Color color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
			float curTime = Time.time;
			do
			{
				material.color = Color.Lerp(material.color, color, Time.deltaTime * 2);
				yield return null;
			}while(Time.time < curTime + 3f);
		}
	}
	public static void End ()
	{
		script.StopAllCoroutines();
	}
}
