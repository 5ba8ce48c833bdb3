/*
 * Each left-mouse release spawns a copy of unit at (10, 1, 10).
 */
using UnityEngine;

public class UnitInstantiation : MonoBehaviour {
	public GameObject unit;
	
	void Update() {
		if (Input.GetMouseButtonUp(0)) {
			Instantiate(unit,new Vector3(10,1,10),Quaternion.identity);
		}
	}
}
