/*
 * Keeps a static registry of spawn points. Each point registers itself through Initialize, which
 * creates its visual effect and starts hidden. HideAll and ShowAll switch every registered point
 * at once, and the areEnabled flag skips a call that would not change anything. InitializePoses
 * clears the registry, so it belongs before a new set of points initializes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartPos : MonoBehaviour {

    #region SpawnAndHide
    static bool areEnabled = false;
    static List<StartPos> startPoses = new List<StartPos>();

    public static void InitializePoses()
    {
        startPoses = new List<StartPos>();
        areEnabled = false;
    }

    public static int StartPosesCount()
    {
        return startPoses.Count;
    }

	public void Initialize()
	{
		// The effect is placed 0.3 above the point and is toggled together with canSpawn.
		spawnEffect = Instantiate(Resources.Load("SpawnEffect", typeof(GameObject)), transform.position + Vector3.up * 0.3f, Quaternion.identity) as GameObject;
        startPoses.Add(this);
		Hide ();
	}

    public static void HideAll()
    {
        if (!areEnabled) return;

        for (int i = 0; i < startPoses.Count; i++)
            startPoses[i].Hide();

        areEnabled = false;
    }

    public static void ShowAll()
    {
        if (areEnabled) return;

        for (int i = 0; i < startPoses.Count; i++)
            startPoses[i].Show();

        areEnabled = true;
    }

    void Hide()
    {
        canSpawn = false;
        spawnEffect.SetActive(false);
    }

    void Show()
    {
        canSpawn = true;
        spawnEffect.SetActive(true);
    }

    /// <summary>
    /// Writes this point's direction into the caller's variable only when spawning is allowed.
    /// Otherwise the variable is left unchanged and false is returned.
    /// </summary>
    public bool CanSpawn(ref Vector3 direction)
	{
        if (canSpawn)
        {
            direction = this.direction;
            return true;
        }
        
		return false;
    }
    #endregion
	
	
	[HideInInspector]
	public bool canSpawn;
	public Vector3 direction;
	
	GameObject spawnEffect;

    /// <summary>
    /// WaitForSeconds uses scaled time, so this pause stretches while timeScale is below 1.
    /// </summary>
    IEnumerator HideForOneSecond()
    {
        canSpawn = false;
        spawnEffect.SetActive(false);
        yield return new WaitForSeconds(1);
        spawnEffect.SetActive(true);
        canSpawn = true;
    }
}
