/*
 * Runs a unit that walks along a fixed direction, finds enemies with raycasts and fights them in a
 * way that depends on its type, and also handles its health, freezing and death. When start is
 * set, Awake adds the unit to the static vikings list and starts either Walk or SpawnPixels. Walk
 * moves the unit until FindClosestEnemy returns a living target, then hands over to Attack, which
 * usually restarts Walk once that target is gone. Damage arrives through SubstractHealth,
 * GetHitFromFire, FreezeHit and the trigger callbacks, and lethal damage runs Die. The static
 * pSpeed, pPower and pDef are shared by all units and are added to speed and attack and taken off
 * incoming damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Animations
{
	public string walkAnimation;
	public string dieAnimation;
	public string attackAnimation;
}

public class Viking : MonoBehaviour
{
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index stays in 0..Length-1;
	/// an empty array plays nothing.
	/// </summary>
	private void PlayRandomClip(AudioClip[] clips){
		if (clips.Length == 0)
			return;
		audio.PlayOneShot (clips[Random.Range(0, clips.Length)]);
	}
	
	private void Awake(){
		PlayRandomClip(spawnClips);
		PlayRandomClip(talkClips);
		
		// The sounds play either way, but registration, the cached transform, the renderer colour
		// and startPos are set only when start is true, and every coroutine below reads them.
		if(!start)
			return;
		vikings.Add(this);
		t = transform;
		rend = t.FindChild("Renderer").renderer;
		// startColor is the emission colour that hit flashes and freezes restore afterwards.
		startColor = rend.material.GetColor("_Emission");
		// Walk and Teleport always place the unit at startPos + walkDistance, so this is the
		// origin of all movement.
		startPos = t.position;
		// A Pixlator turns to -90 yaw and never walks; it only spawns pixels.
		if(vikingType == VikingType.Pixlator){
			t.eulerAngles = new Vector3(t.eulerAngles.x, -90, t.eulerAngles.z);
			StartCoroutine(SpawnPixels());
		}
		else
			StartCoroutine(Walk());
	}

	void Hide(){
		// The position is remembered so Show can put the unit back exactly after the teleport
		// wait.
		lastPos = t.position;
		t.position = lastPos + Vector3.down*5;
	}

	void Show(){
		t.position = lastPos;
	}
	
	public void Stop(){
		// Clearing canGetHit makes SubstractHealth, GetHitFromFire and both trigger callbacks
		// ignore this unit from now on.
		canGetHit = false;
		animation.Stop();
		StopAllCoroutines();
	}

	/// <summary>
	/// Holds the units registered in Awake; Die removes them, and End skips entries that Unity
	/// reports as destroyed.
	/// </summary>
	public static List<Viking> vikings = new List<Viking>();

	//player buff variables
	public static float pSpeed = 0;
	public static int pPower = 0;
	public static int pDef = 0;
	public static int pLoad = 0; //incluido temporalmente

	private bool canGetHit = true;

	public AudioClip[] spawnClips;
	public AudioClip[] talkClips;
	public AudioClip[] deadClip;
	public AudioClip[] attackClip;
	public AudioClip[] getHitClip;
	public AudioClip[] laserClip;
	public AudioClip[] efectClip;
	
	public int attack = 10;
	public int health;

	//teleport variables
	public int tileCount = 0;
	public float delay; //seg
	/// <summary>
	/// The Teleporter waits until Time.time reaches this plus 2 seconds; it starts at 0, so the
	/// first teleport has no wait after the first 2 seconds of play.
	/// </summary>
	float lastTeleportTime;

	public LayerMask enemyLayerMask;
	public LayerMask deflectorAndEnemyMask;
	
	public Texture texture;
	public VikingType vikingType;
	public Transform arrowSpawnPoint;
	public float moveSpeed = 1;
	public float coolDown = 0.5f;
	public int money;
	public Element element;
    // Información de los vikingos, para el menú Vikingos
	[Multiline]
	public string information;

	[HideInInspector]
	public GameObject lastDamageText;
	
	public Transform bombParticle;
	
	[SerializeField]
	public Animations animations;

	EnemyObj target;
	public Vector3 direction = new Vector3(1, 0, 0);

	float distanceToFinish;
	public float tileSize = 1.2f;
	/// <summary>
	/// FindClosestEnemy reaches tileSize*targetDistance - tileSize/3; with the defaults that is
	/// 1.2*2 - 0.4 = 2.0 units.
	/// </summary>
	public float targetDistance = 2;

	private Vector3 walkDistance = Vector3.zero;
	private Vector3 startPos;
	Vector3 lastPos;

	public Transform t;
	public bool start;

	Renderer rend;
	Color startColor;

	/// <summary>
	/// Loops until StopAllCoroutines; each cycle waits 5 to 12 whole seconds, spawns the ball and,
	/// half a second later, throws a pixel one tile forward.
	/// </summary>
	IEnumerator SpawnPixels(){
		animation.Play(animations.attackAnimation);
		while(true){
			yield return new WaitForSeconds(Random.Range(5, 13));
			PlayRandomClip(attackClip);
			Instantiate(Resources.Load("RainbowBallBase", typeof(Transform)), t.position, Quaternion.identity);
			yield return new WaitForSeconds(0.5f);
			Pixel.ThrowRandomPixel(t.position + Vector3.forward*tileSize);
		}
	}

	/// <summary>
	/// Bomb ends by destroying the unit and a teleport ends in Teleport; every other branch
	/// finishes by starting Walk again.
	/// </summary>
	IEnumerator Attack(){
		switch(vikingType){
		case VikingType.Bomb:
			StartCoroutine(Bomb());
			break;
		case VikingType.Teleporter:
			animation.Stop();
			// Checks once per frame until 2 seconds have passed since the last teleport.
			do{
				yield return null;
			}while(Time.time < lastTeleportTime + 2);
			lastTeleportTime = Time.time;
			// attack if deflector detected
			if(target.attackType == EnemyObj.AttackType.deflector){
				while(target != null && !target.dead){
					animation.CrossFade(animations.attackAnimation);
					target.AdjustHealth(-attack - pPower, true);
					while(animation.isPlaying)
						yield return 0;
					yield return new WaitForSeconds(coolDown);
				}
				StartCoroutine(Walk());
				yield break;
			}
			//attack if other enemie detected
			if(Physics.Raycast((t.position) + direction*tileSize*2 + Vector3.up*50f, Vector3.down, 100, deflectorAndEnemyMask)){
				while(target != null && !target.dead){
					animation.CrossFade(animations.attackAnimation);
					target.AdjustHealth(-attack - pPower, true);
					while(animation.isPlaying)
						yield return 0;
					yield return new WaitForSeconds(coolDown);
				}
				StartCoroutine(Walk());
				yield break;
			}
			// The unit is hidden for one second and Teleport then moves it two tiles forward.
			Instantiate(Resources.Load("sacredGroundTeleport", typeof(GameObject)), new Vector3(t.position.x, 0, t.position.z), Quaternion.identity);
			Hide();
			yield return new WaitForSeconds(1);
			Show();
			Teleport();
			break;
		case VikingType.Shield:
			// Shield deals no damage; it stands still until the target is gone or dead.
			animation.Stop();
			do{
				yield return null;
			}while(target != null && !target.dead);
			StartCoroutine(Walk());
			break;
		default:
			// Each round plays the attack, applies its effect, waits for the animation to finish
			// and then waits coolDown.
			while(target != null && !target.dead){
				animation.CrossFade(animations.attackAnimation);
				if(vikingType == VikingType.Bow){
					arrowSpawnPoint.parent.parent.animation.Play();
					VikingArrow arrowInst;
					// The prefab follows the element; the arrow is parented to the spawn point so
					// it moves with the bow until VikingArrow releases it after 0.72 seconds.
					if(element == Element.Ice)
                    {
                        arrowInst = Instantiate(Resources.Load("Viking_IceArrow", typeof(VikingArrow)), arrowSpawnPoint.position, Quaternion.identity) as VikingArrow;


                    }
                    else if (element == Element.Fire)
                    {
                        arrowInst = Instantiate(Resources.Load("Viking_fireArrow", typeof(VikingArrow)), arrowSpawnPoint.position, Quaternion.identity) as VikingArrow;
                    }
                    else
                    {
                        arrowInst = Instantiate(Resources.Load("VikingArrow", typeof(VikingArrow)), arrowSpawnPoint.position, Quaternion.identity) as VikingArrow;                      	
                    }
						arrowInst.transform.parent = arrowSpawnPoint;
						arrowInst.Initialize(direction, 4, target, attack + pPower, 0.72f);				
					PlayRandomClip(attackClip);
				}
				else{
					if(vikingType == VikingType.Melee){
						target.AdjustHealth(-attack - pPower, true);					
						PlayRandomClip(attackClip);
					}
					else{
						// Stepping the routine with MoveNext keeps it inside this coroutine, so a
						// StopAllCoroutines on this unit halts it too.
						IEnumerator routine;
						if(element == Element.Ice)
							routine = AttackAllSides("groundImpact", "Ice");
						else
							routine = AttackAllSides("FlameMAGE");
						PlayRandomClip(attackClip);
						while(routine.MoveNext())
							yield return null;
					}
				}
				while(animation.isPlaying)
					yield return 0;
				
				yield return new WaitForSeconds(coolDown);
			}
			StartCoroutine(Walk());
			break;
		}
	}

	
	/// <summary>
	/// Checks the tiles to the right, left, front and back with downward rays from 10 units up;
	/// each hit gets a short effect and attack + pPower damage, spread over several frames.
	/// </summary>
	IEnumerator AttackAllSides(string assetName){
		RaycastHit hitInfo;
		
		if(Physics.Raycast((t.position) + Vector3.right*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Destroy(Instantiate(Resources.Load(assetName), t.position + Vector3.right*tileSize, Quaternion.Euler(-90, 0, 0)) as GameObject, 0.5f);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).AdjustHealth(-attack - pPower, true);
			yield return null;
		}
		
		if(Physics.Raycast((t.position) + Vector3.left*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Destroy(Instantiate(Resources.Load(assetName), t.position + Vector3.left*tileSize, Quaternion.Euler(-90, 0, 0)) as GameObject, 0.5f);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).AdjustHealth(-attack - pPower, true);
			yield return null;
		}
		yield return null;
		if(Physics.Raycast((t.position) + Vector3.forward*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Destroy(Instantiate(Resources.Load(assetName), t.position + Vector3.forward*tileSize, Quaternion.Euler(-90, 0, 0)) as GameObject, 0.5f);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).AdjustHealth(-attack - pPower, true);
			yield return null;
		}
		yield return null;
		if(Physics.Raycast((t.position) + Vector3.back*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Destroy(Instantiate(Resources.Load(assetName), t.position + Vector3.back*tileSize, Quaternion.Euler(-90, 0, 0)) as GameObject, 0.5f);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).AdjustHealth(-attack - pPower, true);
			yield return null;
		}
	}
	
	/// <summary>
	/// Ice variant: the same four tile checks, but each hit enemy is frozen instead and the effect
	/// is not destroyed here.
	/// </summary>
	IEnumerator AttackAllSides(string assetName, string assetName2){
		RaycastHit hitInfo;
		
		if(Physics.Raycast((t.position) + Vector3.right*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Instantiate(Resources.Load(assetName), t.position + Vector3.right*tileSize, Quaternion.identity);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).Freeze(-attack - pPower);
			yield return null;
		}
		
		if(Physics.Raycast((t.position) + Vector3.left*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Instantiate(Resources.Load(assetName), t.position + Vector3.left*tileSize, Quaternion.identity);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).Freeze(-attack - pPower);
			yield return null;
		}
		yield return null;
		if(Physics.Raycast((t.position) + Vector3.forward*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Instantiate(Resources.Load(assetName), t.position + Vector3.forward*tileSize, Quaternion.identity);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).Freeze(-attack - pPower);
			yield return null;
		}
		yield return null;
		if(Physics.Raycast((t.position) + Vector3.back*tileSize + Vector3.up*10f, Vector3.down, out hitInfo, 100, enemyLayerMask)){
			Instantiate(Resources.Load(assetName), t.position + Vector3.back*tileSize, Quaternion.identity);
			(hitInfo.transform.GetComponent(typeof(EnemyObj)) as EnemyObj).Freeze(-attack - pPower);
			yield return null;
		}
	}
	
	IEnumerator Walk(){
		animation.CrossFade(animations.walkAnimation);
		do{
			// With direction (1,0,0), moveSpeed 1 and pSpeed 0, after 2.4 seconds walkDistance is
			// (2.4,0,0).
			walkDistance += direction*(moveSpeed + pSpeed)*Time.deltaTime;
			t.position = startPos + walkDistance;
			// In that case the sum is 2.4 and 2.4/1.2 gives tileCount 2; summing the components
			// counts tiles only along a positive axis direction.
			tileCount = (int)((walkDistance.x + walkDistance.y + walkDistance.z)/tileSize);
			target = FindClosestEnemy();

			// Dead enemies are ignored, so the unit keeps walking past them.
			if(target && target.dead)
				target = null;
			
			yield return 0;			
		}while(target == null);

		StartCoroutine(Attack());
	}
	
	EnemyObj FindClosestEnemy(){
		RaycastHit hit;
		// Returns only the first enemy hit along direction; non-arrow enemies are told through
		// HitViking each time this runs, which is every frame while one is in reach.
		if(Physics.Raycast(t.position, direction, out hit, tileSize*targetDistance - tileSize/3, enemyLayerMask)){
			
			EnemyObj enemy = hit.transform.GetComponent(typeof(EnemyObj)) as EnemyObj;
			if(enemy.attackType != EnemyObj.AttackType.arrow)
				enemy.HitViking(this);
			return enemy;
		}
		
		return null;
	}
	
	/// <summary>
	/// iced blocks damage and a second freeze; dead is set once damage turns lethal.
	/// </summary>
	bool iced = false;
	bool dead = false;
	
	IEnumerator Die(){
		// The unit is removed before the death animation, so End no longer sees it during the
		// animation.
		vikings.Remove(this);
		animation.CrossFade(animations.dieAnimation);
		do{
			yield return 0;
		}while(animation.isPlaying);
		Destroy(this.gameObject);
	}
	
	void RemoveLastDamageText(){
		if(lastDamageText && lastDamageText.activeSelf){
			// Despawns the previous damage text to the "Texts" pool so only one is shown at a
			// time.
			PoolManager.pools["Texts"].Despawn(lastDamageText);
		}
	}
	
	/// <summary>
	/// Returns true only when this call kills the unit. The damage text shows the raw value, and
	/// pDef is subtracted afterwards. For example, value 10, pDef 3 and health 5 leave health at -2
	/// and the unit dies. If pDef is larger than value, the result is negative and raises health. A
	/// lethal hit keeps the colour tint; a non-lethal one flashes it for 1 second.
	/// </summary>
	public bool SubstractHealth(int value, Color color){
		if(!canGetHit)
			return false;
		
		if(iced)
			return false;
		
		RemoveLastDamageText();
		AnimateDamage.ShowDamageText(t.position + Vector3.up, value, this);
		
		value -= pDef;
		
		if((health -= value) <= 0){
			rend.material.SetColor("_Emission", color);
			dead = true;
			StopAllCoroutines();
			PlayRandomClip(deadClip);
			StartCoroutine(Die());
			return true;
		}
		
		StartCoroutine(HitColor(1, color));
		PlayRandomClip(getHitClip);
		return false;
	}
	
	/// <summary>
	/// Same rules as the coloured overload but with no tint; FreezeHit uses this with a default
	/// damage of 0.
	/// </summary>
	public bool SubstractHealth(int value){
		if(!canGetHit)
			return false;
		
		if(iced)
			return false;
		
		RemoveLastDamageText();
		AnimateDamage.ShowDamageText(t.position + Vector3.up, value, this);
		
		value -= pDef;
		
		if((health -= value) <= 0){
			dead = true;
			StopAllCoroutines();
			PlayRandomClip(deadClip);
			StartCoroutine(Die());
			return true;
		}
		PlayRandomClip(getHitClip);
		return false;
	}
	
	public void GetHitFromFire(int damage){
		if(!canGetHit)
			return;
		
		if(iced)
			return;
		
		PlayRandomClip(getHitClip);
		SubstractHealth(damage, new Color(0.5f, 0.4f, 0.3f));
	}
	
	/// <summary>
	/// Damage is applied first, and a killing blow skips the freeze. Otherwise walking or attacking
	/// stops, and the unit freezes for time seconds or, with enemyIce, until the spawned ice mine
	/// dies.
	/// </summary>
	public void FreezeHit(bool enemyIce, int time = 1, int damage = 0){
		if(iced)
			return;
		
		if(dead)
			return;
		
		if(SubstractHealth(damage))
			return;
		
		StopAllCoroutines();
		PlayRandomClip(getHitClip);
		if(!enemyIce)
			StartCoroutine(Freeze(time));
		else
			StartCoroutine(FreezeWithICERoutine());
	}
	
	IEnumerator FreezeWithICERoutine(){
		iced = true;
		// The ice mine is an EnemyObj, so other units can attack it to free this one.
		EnemyObj iceInst = Instantiate(Resources.Load("Ice_Mine", typeof(EnemyObj)), t.position, Quaternion.Euler(0, Random.Range(0, 359), 0)) as EnemyObj;
		animation.Stop();
		rend.material.SetColor("_Emission", new Color(0.1f, 0.4f, 0.6f));
		
		do{
			yield return null;
		}while(!iceInst.dead);
		
		rend.material.SetColor("_Emission", startColor);
		// Whichever routine matches the type resumes; Walk keeps the old walkDistance, so the unit
		// continues from where it stopped.
		if(vikingType != VikingType.Pixlator)
			StartCoroutine(Walk());
		else
			StartCoroutine(SpawnPixels());
		
		iced = false;
	}
	
	IEnumerator Freeze(float time){
		// The ice effect is destroyed after the same time the freeze lasts.
		Destroy(Instantiate(Resources.Load("Ice", typeof(GameObject)), t.position, Quaternion.Euler(-90, 0, 0)) as GameObject, time);
		animation.Stop();
		rend.material.SetColor("_Emission", new Color(0.1f, 0.4f, 0.6f));
		yield return new WaitForSeconds(time);
		rend.material.SetColor("_Emission", startColor);
		if(vikingType != VikingType.Pixlator)
			StartCoroutine(Walk());
		else
			StartCoroutine(SpawnPixels());
	}
	
	IEnumerator HitColor(int time, Color color){
		rend.material.SetColor("_Emission", color);
		
		yield return new WaitForSeconds(time);
		
		rend.material.SetColor("_Emission", startColor);
	}
	
	void OnTriggerEnter(Collider hit){
		if(!canGetHit)
			return;
		
		// A laser kills the unit straight away through Die, without going through health or
		// setting dead.
		if(hit.tag == "Laser"){
			StopAllCoroutines();
			PlayRandomClip(laserClip);
			StartCoroutine(Die());
		}
	}
	
	float lastHitTime;
	void OnTriggerStay(Collider hit){
		if(!canGetHit)
			return;
		
		// Contact with a floor enemy costs that enemy's attack at most once per second;
		// lastHitTime starts at 0.
		if(Time.time > lastHitTime + 1){
			if(hit.CompareTag("FloorEnemy")){
				SubstractHealth((hit.GetComponent(typeof(EnemyObj)) as EnemyObj).attack, new Color(0.6f, 0.4f, 0.4f));
				PlayRandomClip(getHitClip);
				lastHitTime = Time.time;
			}
		}
	}
	
	IEnumerator HitTarget(){
		// Runs until target becomes null; a dead target that still exists keeps being hit.
		while(target != null){
			target.AdjustHealth(-attack - pPower, true);
			PlayRandomClip(attackClip);
			yield return new WaitForSeconds(coolDown);
		}
	}
	
	IEnumerator Bomb(){
		// The very large negative amount is meant to kill the target in one hit; the bomb unit
		// then plays its death animation and destroys itself.
		target.AdjustHealth(-10000000, true);
		PlayRandomClip(attackClip);
		GameObject bombInst = Instantiate(bombParticle, t.position, Quaternion.identity) as GameObject;
		animation.CrossFade(animations.dieAnimation);
		do{
			yield return 0;		
		}while(animation.isPlaying);
		rend.enabled = false;
		Destroy(bombInst);
		Destroy(this.gameObject);
	}
	
	public static void End(){
		// Destroyed units compare equal to null in Unity, so they are skipped.
		foreach(Viking i in vikings){
			if(i == null) continue;
			i.StopAllCoroutines();
			i.animation.Stop();
		}
	}
	

	//==========================================================================================================
	// Teleport Methods ( Methods for teleport corrutine)
	//==========================================================================================================
	
	public void Teleport(){
		// Moves the unit two tiles forward and shows the effect where it lands. Clearing target
		// makes Walk search again from the new spot.
		PlayRandomClip(efectClip);
		walkDistance += direction*tileSize*2;
		
		t.position = startPos + walkDistance;
		Instantiate(Resources.Load("sacredGroundTeleport", typeof(GameObject)), new Vector3(t.position.x, 0, t.position.z), Quaternion.identity);
		
		target = null;
		StartCoroutine(Walk());
	}
}
