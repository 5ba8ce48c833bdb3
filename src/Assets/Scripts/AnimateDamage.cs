/*
 * Shows a number that floats upward. A text object is taken from the pool named Texts and given
 * the value, then a coroutine raises it one unit per second for one second and returns it to the
 * same pool. The owner overloads also record the spawned object as that owner's lastDamageText.
 */
using UnityEngine;
using System.Collections;

public class AnimateDamage : MonoBehaviour
{
	public static AnimateDamage ShowDamageText (Vector3 position, int value)
	{
		AnimateDamage text = PoolManager.pools["Texts"].Spawn(position).GetComponent<AnimateDamage>();
		text.guiText.text = value.ToString();
		text.StartCoroutine(text.RiseRoutine());
		return text;
	}
	
	public static void ShowDamageText (Vector3 position, int value, Viking owner)
	{
		owner.lastDamageText = ShowDamageText(position, value).gameObject;
	}
	
	public static void ShowDamageText (Vector3 position, int value, EnemyObj owner)
	{
		owner.lastDamageText = ShowDamageText(position, value).gameObject;
	}
	
	IEnumerator RiseRoutine ()
	{
		float endTime = Time.time + 1f;
		while(Time.time < endTime)
		{
			transform.position += Vector3.up * Time.deltaTime;
			yield return null;
		}
		PoolManager.pools["Texts"].Despawn(gameObject);
	}
}
