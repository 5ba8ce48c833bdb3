/*
 * Checks once a second for a ray from mid-height along rayDir that hits the viking layer. On a hit
 * it starts a looping attack sound, spawns the flame effect, and damages every viking on the ray
 * once per cooldown until the ray hits nothing. It then stops the effect and the sound and goes
 * back to polling. The `on` flag ensures that either Die or the end of the attack loop stops the
 * effect, but only once.
 */
using System.Collections;
using UnityEngine;

public class Flame : MonoBehaviour
{
	public Vector3 rayDir;
	public LayerMask vikingLayer;
	public Transform killParticle;
	private bool on;
	private GameObject particleEffect;
	private Transform t;
	private EnemyObj script;
	private GameObject particleInst;

	private void Awake()
	{
		particleEffect = Resources.Load("Flame") as GameObject;
		script = GetComponent<EnemyObj>();
		t = GetComponent<Transform>();
		StartCoroutine(FindVikings());
	}

	private IEnumerator FindVikings()
	{
		// The ray starts at half the local scale height above the pivot, and its length is the
		// EnemyObj range times 1.295.
		while (!Physics.Raycast(transform.position + Vector3.up * transform.localScale.y / 2f, rayDir, script.range * 1.295f, vikingLayer))
		{
			yield return new WaitForSeconds(1f);
		}
		StartCoroutine(StartFlame());
	}

	private IEnumerator StartFlame()
	{
		on = true;
		audio.loop = true;
		script.PlayRandomAudio(script.attackClip);
		particleInst = Instantiate(particleEffect, t.position, particleEffect.transform.rotation) as GameObject;
		RaycastHit[] hitsInfo = Physics.RaycastAll(transform.position + Vector3.up * transform.localScale.y / 2f, rayDir, script.range * 1.295f, vikingLayer);
		while (hitsInfo.Length > 0)
		{
			foreach (RaycastHit hitInfo in hitsInfo)
			{
				((Viking)hitInfo.transform.GetComponent(typeof(Viking))).SubstractHealth(script.attack, new Color(0.6f, 0.4f, 0.4f));
			}
			yield return new WaitForSeconds(script.coolDown);
			hitsInfo = Physics.RaycastAll(transform.position + Vector3.up * transform.localScale.y / 2f, rayDir, script.range * 1.295f, vikingLayer);
		}
		DestroyParticle();
		audio.Stop();
		audio.loop = false;
		StartCoroutine(FindVikings());
	}

	public void Die()
	{
		Instantiate(killParticle, new Vector3(t.position.x, 0.5f, t.position.z), Quaternion.identity);
		DestroyParticle();
	}

	public void DestroyParticle()
	{
		if (!on)
		{
			return;
		}
		on = false;
		// Stops the effect's grandchild particle system, including its children, then destroys the
		// instance 1.5 seconds later.
		particleInst.transform.GetChild(0).GetChild(0).particleSystem.Stop(true);
		Destroy(particleInst, 1.5f);
	}
}
