/*
 * Copies attack, cooldown and range from EnemyObj and picks the arrow prefab by the sign of
 * fireAttack: positive gives fire, zero normal and negative ice. FindVikings casts a ray once a
 * second and, on a hit, starts ShootUpdate aimed at the hit object. Each volley fires `arrows`
 * arrows spaced comboCoolDown apart, then waits coolDown. Volleys repeat while the ray still hits
 * a viking, and polling resumes once it does not. A frozen enemy skips the volley but still waits
 * out the cooldown.
 */
using System.Collections;
using UnityEngine;

public class ShootArrows : MonoBehaviour
{
	public Vector3 rayDir;
	public LayerMask vikingLayer;
	public float arrowSpeed;
	public int fireAttack;
	public int arrows;
	public float comboCoolDown;
	private Transform spawnPoint;
	private EnemyObj enemyScript;
	private Arrow arrow;
	private int attack;
	private float coolDown;
	private float range = 1f;

	private void Awake()
	{
		enemyScript = GetComponent<EnemyObj>();
		attack = enemyScript.attack;
		coolDown = enemyScript.coolDown;
		range = enemyScript.range;
		if (fireAttack > 0)
		{
			arrow = Resources.Load("EnemyArrow_Fire", typeof(Arrow)) as Arrow;
		}
		else if (fireAttack == 0)
		{
			arrow = Resources.Load("EnemyArrow_Normal", typeof(Arrow)) as Arrow;
		}
		else
		{
			arrow = Resources.Load("EnemyArrow_Ice", typeof(Arrow)) as Arrow;
		}
		spawnPoint = transform.Find("SpawnPoint");
		StartCoroutine(FindVikings());
	}

	private IEnumerator ShootUpdate(Transform target)
	{
		RaycastHit hitInfo = default(RaycastHit);
		do
		{
			if (!enemyScript.freezed)
			{
				int i = 0;
				while (i < arrows)
				{
					if (GameUI.thisScript.ended)
					{
						yield break;
					}
					// hitInfo is filled by the loop condition, so later volleys retarget to the
					// latest hit; the first volley keeps the passed target.
					if (hitInfo.transform != null)
					{
						target = hitInfo.transform;
					}
					enemyScript.PlayRandomAudio(enemyScript.attackClip);
					Arrow arrowInst = Instantiate(arrow, spawnPoint.position, spawnPoint.rotation) as Arrow;
					arrowInst.attack = attack;
					arrowInst.speed = arrowSpeed;
					arrowInst.direction = rayDir;
					// fireAttack is only copied when it is nonzero, which leaves the prefab's own
					// value for normal arrows.
					if (fireAttack != 0)
					{
						arrowInst.fireAttack = fireAttack;
					}
					arrowInst.Initialize(target);
					float curTime = Time.time;
					// Waits frame by frame until comboCoolDown seconds have passed since this
					// arrow was fired.
					while (Time.time < curTime + comboCoolDown)
					{
						yield return 0;
					}
					i++;
				}
			}
			yield return new WaitForSeconds(coolDown);
			// A dead enemy stops only after the cooldown, not in the middle of a volley.
			if (enemyScript.dead)
			{
				yield break;
			}
		}
		while (Physics.Raycast(transform.position + Vector3.up * transform.localScale.y / 2f, rayDir, out hitInfo, range * 1.295f, vikingLayer));
		StartCoroutine(FindVikings());
	}

	private IEnumerator FindVikings()
	{
		RaycastHit hitInfo;
		while (!Physics.Raycast(transform.position + Vector3.up * transform.localScale.y / 2f, rayDir, out hitInfo, range * 1.295f, vikingLayer))
		{
			yield return new WaitForSeconds(1f);
		}
		StartCoroutine(ShootUpdate(hitInfo.transform));
	}
}
