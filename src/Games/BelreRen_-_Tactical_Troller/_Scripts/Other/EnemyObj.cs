/*
 * An enemy object that keeps its own health, tints its renderer's emission colour when damaged or
 * frozen, and on reaching zero health runs type-specific death logic, then plays a break animation
 * and destroys itself. Mines poll upward raycasts for a Viking and either explode or leave ice.
 * Passive-collision enemies hurt one target on every cooldown tick while it is in range.
 * AdjustHealth is the shared damage path, and Freeze also goes through it. Both tint coroutines
 * restore the emission colour that Awake captured.
 */
using UnityEngine;
using System.Collections;

public class EnemyObj : MonoBehaviour {
	public enum AttackType {
		none, arrow, passiveCollision, laser, deflector, flame, mine, totem, plus
	};
	public AudioClip[] breakClip, getHitClip, attackClip;
	public GameObject[] deactivateOnDestroy;
	public Animation breakAnimation;
	public int maxHealth = 100,drop;
	public float range = 1f;
	public AttackType attackType = AttackType.arrow;
	[HideInInspector]
	public bool freezed = false;
	Color startColor;
	Renderer rend;
	public Renderer[] rends;
	Transform t;
	
	public int attack;
	public float coolDown;
	
	public bool laserHouseA = true;
	public EnemyObj[] deflectors;
	public GameObject dome;
	
	[HideInInspector]
	public bool dead = false;
	
	public LayerMask vikingsLayer;
	public bool ice;
	int health;
	
	void Awake() {
		t = transform;
		// When the object has no renderer of its own, the first child's renderer is used; the
		// emission read below needs one or the other.
		if (!renderer) {
			rend = t.GetChild(0).renderer;
		} else {
			rend = renderer;
		}
		startColor = rend.material.GetColor("_Emission");
		
		health = maxHealth;
		
		// create breakAnimation instance
		if (breakAnimation) {
			// The break animation is spawned as a separate object, placed at the renderer for
			// lasers and at the root otherwise, and stays inactive until death.
			breakAnimation = Instantiate(breakAnimation, 
									attackType == AttackType.laser ?
									rend.transform.position :
									t.position,
									Quaternion.identity) as Animation;
				
			breakAnimation.gameObject.SetActive(false);
		}
		
		if (attackType == AttackType.mine) {
			StartCoroutine(MineUpdate());
		}
	}
	
	IEnumerator MineUpdate() {
		
		while (true) {
			
			yield return new WaitForSeconds(0.2f);
			RaycastHit hitInfo;
			// The ray starts 2 units below the mine and is 5 units long, so it finds Vikings on
			// vikingsLayer from 2 below to 3 above.
			if (Physics.Raycast(t.position - Vector3.up*2, Vector3.up, out hitInfo, 5f, vikingsLayer)) {
				Viking victim = (Viking)hitInfo.transform.GetComponent(typeof(Viking));
				victim.SubstractHealth(attack, new Color(0.2f, 0.2f, 0.2f));
				PlayRandomAudio(attackClip);
				if (ice) {
					victim.FreezeHit(true, 5, 0);
					CreateIce();
				} else {
					Boom();
				}
				
				// Removing the renderers hides the mine at once, while the loop below keeps the
				// object alive until its attack sound finishes.
				for (int i = rends.Length - 1; i >= 0; i--) {
					Destroy(rends[i]);
				}
				
				do {
					yield return null;
				} while (audio.isPlaying);
				
				Destroy(gameObject);
			}
		}
	}
	
	void CreateIce() {
		// Two ice pieces are placed at ground height, 1.295 units either side along z, each with a
		// random yaw.
		Instantiate(Resources.Load("Ice_Mine"), new Vector3(t.position.x, 0, t.position.z-1.295f), Quaternion.Euler(0f, Random.Range(0, 359), 0f));
		Instantiate(Resources.Load("Ice_Mine"), new Vector3(t.position.x, 0, t.position.z+1.295f), Quaternion.Euler(0f, Random.Range(0, 359), 0f));
	}
	
	void Boom() {
		
		Instantiate(Resources.Load("FlashRingFlame04", typeof(GameObject)), t.position + Vector3.up, Quaternion.identity);
		Instantiate(Resources.Load("groundImpactMINE", typeof(GameObject)), new Vector3(t.position.x, 0, t.position.z), Quaternion.identity);
		
		RaycastHit hit;
		
		// Four rays, offset 1.295 units in each horizontal direction, damage the neighbouring
		// Vikings.
		if (Physics.Raycast(t.position - Vector3.up*2 + Vector3.right*1.295f, Vector3.up, out hit, 5f, vikingsLayer)) {
			((Viking)hit.transform.GetComponent(typeof(Viking))).SubstractHealth(attack, new Color(0.2f, 0.2f, 0.2f));
		}
		
		if (Physics.Raycast(t.position - Vector3.up*2 + Vector3.left*1.295f, Vector3.up, out hit, 5f, vikingsLayer)) {
			((Viking)hit.transform.GetComponent(typeof(Viking))).SubstractHealth(attack, new Color(0.2f, 0.2f, 0.2f));
		}
		
		if (Physics.Raycast(t.position - Vector3.up*2 + Vector3.back*1.295f, Vector3.up, out hit, 5f, vikingsLayer)) {
			((Viking)hit.transform.GetComponent(typeof(Viking))).SubstractHealth(attack, new Color(0.2f, 0.2f, 0.2f));
		}
		
		if (Physics.Raycast(t.position - Vector3.up*2 + Vector3.forward*1.295f, Vector3.up, out hit, 5f, vikingsLayer)) {
			((Viking)hit.transform.GetComponent(typeof(Viking))).SubstractHealth(attack, new Color(0.2f, 0.2f, 0.2f));
		}
	}
	
	public void HitViking(Viking target) {
		if (attackType == AttackType.passiveCollision) {
			// Each call starts another HitUpdate loop for its target.
			StartCoroutine(HitUpdate(target));
		}	
	}
	
	IEnumerator RenderRed() {
		rend.material.SetColor("_Emission", new Color(0.6f, 0.4f, 0.4f));
		yield return new WaitForSeconds(0.5f);
		rend.material.SetColor("_Emission", startColor);
	}
	
	public void Freeze(int value) {
		AdjustHealth(value);
		// Flame enemies still take the freeze damage but are never marked frozen.
		if (attackType != AttackType.flame && !dead) {
			// Stopping by name and then restarting makes a repeat freeze restart the 0.5 s window
			// instead of running two routines at once.
			StopCoroutine("FreezeRoutine");
			StartCoroutine("FreezeRoutine");
		}
	}
	
	IEnumerator FreezeRoutine() {
		freezed = true;
		
		rend.material.SetColor("_Emission", new Color(0.2f, 0.6f, 0.9f));
		yield return new WaitForSeconds(0.5f);
		rend.material.SetColor("_Emission", startColor);
		
		freezed = false;
	}
	
	[HideInInspector]public GameObject lastDamageText = null;
	void RemoveLastDamageText(){
		if(lastDamageText != null && lastDamageText.activeSelf) PoolManager.pools["Texts"].Despawn( lastDamageText );
	}
	
	/// <summary>
	/// A negative value is damage and a positive one heals. With health 30 and value -40, health
	/// becomes -10 and death runs, while the text shows 40.
	/// </summary>
	public void AdjustHealth(int value, bool renderRed = true) {
		if (value < 0 && renderRed) {
			StartCoroutine(RenderRed());
		}
		
		health+=value;
		
		RemoveLastDamageText();
		AnimateDamage.ShowDamageText(t.position + Vector3.up, Mathf.Abs(value),this);

		
		if (health <= 0) {
			
			if (attackType == AttackType.laser) {
				if (laserHouseA) {
					GetComponent<LaserHouseA>().DestroyLaser();
				} else {
					GetComponent<LaserHouseB>().DestroyLaser();
				}
			} else if (attackType == AttackType.deflector) {
				// The deflector marks itself dead before the check, so the dome goes only once
				// every listed deflector is dead.
				dead = true;
				bool allDead = true;
				foreach (EnemyObj deflect in deflectors) {
					if (!deflect.dead) {
						allDead = false;
						break;
					}
				}
				if (allDead) {
					Destroy(dome);
				}
			} else if (attackType == AttackType.plus) {
				PlayRandomAudio(attackClip);
				GameUI.AddVikingToList();
			}
			dead = true;
			
			// Removing the collider and stopping every running loop (mine, hit, tint) before the
			// break routine keeps this enemy from acting further.
			Destroy(collider);
			StopAllCoroutines();
			StartCoroutine(BreakAndFadeRoutine());
		} else {
			PlayRandomAudio(getHitClip);
		}	
	}
	
	public void PlayRandomAudio(AudioClip[] clips) {
		if (clips == null)
			return;
		if (clips.Length == 0)
			return;
		
		// The integer Random.Range excludes its upper bound, so the index is always valid.
		audio.clip = clips[Random.Range(0, clips.Length)];
		audio.Play();
	}
	
	IEnumerator BreakAndFadeRoutine() {
		if (attackType == AttackType.flame) {
			(GetComponent(typeof(Flame)) as Flame).Die();
		}
		rend.enabled = false;
		if (breakAnimation) {
			breakAnimation.gameObject.SetActive(true);
			breakAnimation.Play();
			
			PlayRandomAudio(breakClip);
			
			for(int i = 0; i < deactivateOnDestroy.Length; i++) {
				deactivateOnDestroy[i].SetActive(false);
			}
			
			// The wait is the clip length divided by 1.2, so a 1.2 s clip waits 1 s.
			yield return new WaitForSeconds(breakAnimation.clip.length/1.2f);
			Destroy(breakAnimation.gameObject);
		}
		
		if (attackType == AttackType.flame) {
			// Flame enemies remove their parent object instead of themselves.
			Destroy(transform.parent.gameObject);
			yield break;
		}
			
		Destroy(gameObject);
	}
	
	IEnumerator HitUpdate(Viking target) {
		while (target != null) {
			// Range is scaled by 1.295, so range 1 hits within 1.295 units. A frozen enemy skips
			// its attack but still waits the cooldown, and the loop ends once the target is
			// destroyed.
			if (!freezed && (Vector3.Distance(target.transform.position,transform.position) < range*1.295f)) {
				PlayRandomAudio(attackClip);
				target.SubstractHealth(attack, new Color(0.6f, 0.4f, 0.4f));
			}
			yield return new WaitForSeconds(coolDown);
		}
	}
}
