/*
 * Once StartFunction is called, the totem waits a random delay and then spawns a pentagram. After
 * 1.5 seconds it strikes every Viking in the scene with huge damage, one every 0.1 seconds, and
 * repeats. Each wait checks whether the game has ended and stops the cycle if it has.
 */
using System.Collections;
using UnityEngine;

public class Totem : MonoBehaviour
{
	public Transform lightningEffect;
	public Transform pentagram;
	public int timeMin = 100;
	public int timeMax = 100;

	public void StartFunction()
	{
		// This uses the integer overload, so the delay is whole seconds; with both limits at 100
		// it is 100.
		float x = Random.Range(timeMin, timeMax);
		StartCoroutine(WaitForXSeconds(x));
	}

	private IEnumerator WaitForXSeconds(float x)
	{
		yield return new WaitForSeconds(x);
		StartCoroutine(KillVikings(x));
	}

	private IEnumerator KillVikings(float time)
	{
		Transform t = transform;
		Instantiate(pentagram, new Vector3(t.position.x, 0f, t.position.z), Quaternion.identity);
		EnemyObj script = GetComponent<EnemyObj>();
		script.PlayRandomAudio(script.attackClip);
		yield return new WaitForSeconds(1.5f);
		if (GameUI.thisScript.ended)
		{
			yield break;
		}
		Viking[] vikings = FindObjectsOfType(typeof(Viking)) as Viking[];
		int i = 0;
		while (i < vikings.Length)
		{
			Instantiate(lightningEffect, new Vector3(vikings[i].t.position.x, 1.5f, vikings[i].t.position.z), Quaternion.identity);
			vikings[i].SubstractHealth(10000000, new Color(0.6f, 0.4f, 0.4f));
			yield return new WaitForSeconds(0.1f);
			if (GameUI.thisScript.ended)
			{
				yield break;
			}
			i++;
		}
		// The cycle repeats with the same delay rather than drawing a new one.
		StartCoroutine(WaitForXSeconds(time));
	}
}
