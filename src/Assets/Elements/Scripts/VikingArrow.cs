/*
 * Moves a projectile in a straight line toward an enemy and applies its hit when it arrives.
 * Initialize keeps the arrow attached to its parent for a given time and then releases it, while
 * InitializeSpell launches it at once. StartMoving moves it along dir until it is within 1 unit of
 * where the target stood at launch. It then freezes or damages the target according to element and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class VikingArrow : MonoBehaviour
{
	public LayerMask enemyLayer;
	public Element element;

	Vector3 dir;
    public IEnumerator InitializeArrow(Vector3 dir, float speed, EnemyObj target, int attack, float time)
    {
        t = transform;
        // The arrow is held at 122 degrees while attached and turned to 90 degrees once released.
        t.localEulerAngles = new Vector3(122, 0, 0);
        targetT = target.transform;
        this.dir = dir;
        this.speed = speed;
        this.target = target;
        this.attack = attack;

        float curTime = Time.time;
   
        while (Time.time < curTime + time)
        {
            yield return 0;
        }
       	t.parent = null;
        t.eulerAngles = new Vector3(90, 0, 0);
        StartCoroutine(StartMoving());
    }

	float speed;
	EnemyObj target;
	int attack;

	Transform t;
	Transform targetT;

	public void Initialize(Vector3 dir, float speed, EnemyObj target, int attack, float time){
		StartCoroutine(InitializeArrow(dir, speed, target, attack, time));
	}
	public void InitializeSpell(Vector3 dir, float speed, EnemyObj target, int attack){
		this.dir = dir;
		this.speed = speed;
		this.target = target;
		targetT = target.transform;
		this.attack = attack;
		t = transform;
		StartCoroutine(StartMoving());
	}

	IEnumerator StartMoving(){
		// If the target is already gone, the projectile is removed without doing anything.
		if(!targetT){
			Destroy(gameObject);
			yield break;
		}
		
		// The target's position is read once, so the flight aims at where the enemy was at launch.
		Vector3 endPos = targetT.position;
		while(Vector3.Distance(t.position, endPos) > 1){
			t.position += dir*speed*Time.deltaTime;
			yield return 0;
			// This is checked after every frame, so an enemy destroyed mid-flight ends the
			// projectile.
			if(targetT == null){
				Destroy(gameObject);
				yield break;
			}
		}

		// Ice projectiles freeze the enemy and show a half-second ice effect at ground height
		// under it.
		if(element == Element.Ice){
			target.Freeze(-attack);

			Vector3 enemyPos = target.transform.position;
			GameObject iceInst = Instantiate(Resources.Load("Ice", typeof(GameObject)), new Vector3(enemyPos.x, 0, enemyPos.z), Quaternion.Euler(-90, 0, 0)) as GameObject;
			Destroy(iceInst, 0.5f);
		}
		else
		{
			
			target.AdjustHealth(-attack, true);
		}

		Destroy(gameObject);
	}
}
