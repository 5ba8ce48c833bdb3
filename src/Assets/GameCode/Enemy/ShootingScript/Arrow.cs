/*
 * Moves a lobbed projectile that must be started with Initialize, which also destroys it after 4
 * seconds. The height follows a sine arc and the z position lerps toward the target's z, while x
 * stays fixed. On touching a Viking, the sign of fireAttack chooses fire, freeze or plain damage.
 */
using System.Collections;
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public Vector3 direction;
	public int attack;
	public float speed;
	public int fireAttack;
	public float rotSpeed;
	public float time;
	public float height;
	public float upSpeed;
	private Transform target;
	private Transform t;

	public void Initialize(Transform target)
	{
		this.target = target;
		t = transform;
		StartCoroutine(LobArrowRoutine());
		Destroy(gameObject, 4f);
	}

	private void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Viking")
		{
			if (fireAttack > 0)
			{
				hit.GetComponent<Viking>().GetHitFromFire(attack);
			}
			else if (fireAttack < 0)
			{
				hit.GetComponent<Viking>().FreezeHit(false, 1, attack);
			}
			else
			{
				hit.GetComponent<Viking>().SubstractHealth(attack, new Color(0.6f, 0.4f, 0.4f));
			}
			Destroy(gameObject);
		}
	}

	private IEnumerator LobArrowRoutine()
	{
		float angle = 0.01f;
		float startY = t.position.y;
		float x = 0f;
		float startZ = t.position.z;
		if (target == null)
		{
			yield break;
		}
		float dist = Vector3.Distance(t.position, target.position);
		// The arc's peak scales with the starting distance: a height of 0.5 over a distance of 10
		// gives a peak 5 above the start.
		height *= dist;
		do
		{
			if (target == null)
			{
				break;
			}
			Vector3 nextPos = new Vector3(t.position.x, startY + height * Mathf.Sin(angle), Mathf.Lerp(startZ, target.position.z, x));
			t.LookAt(nextPos);
			t.position = nextPos;
			angle += Time.deltaTime * upSpeed;
			// The lerp factor grows by `time` per second, so a time of 2 reaches the target's z
			// after 0.5 seconds; Lerp clamps it past 1.
			x += time * Time.deltaTime;
			yield return null;
		}
		while (angle < 180f);
		Destroy(gameObject);
	}
}
