// Stand-in for the PoolManager asset: named pools of reusable copies of one prefab, as the scripts call them
// (PoolManager.pools["Texts"].Despawn(gameObject)).
using UnityEngine;
using System.Collections.Generic;

public static class PoolManager
{
	public static Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
	public string poolName;
	public GameObject prefab;
	List<GameObject> despawned = new List<GameObject>();
	
	void Awake ()
	{
		PoolManager.pools[poolName] = this;
	}
	
	public GameObject Spawn (Vector3 position)
	{
		despawned.RemoveAll(copy => copy == null);
		GameObject spawned = despawned.Count > 0 ? despawned[0] : Instantiate(prefab) as GameObject;
		despawned.Remove(spawned);
		spawned.transform.position = position;
		spawned.SetActive(true);
		return spawned;
	}
	
	public void Despawn (GameObject spawned)
	{
		spawned.SetActive(false);
		despawned.Add(spawned);
	}
}
