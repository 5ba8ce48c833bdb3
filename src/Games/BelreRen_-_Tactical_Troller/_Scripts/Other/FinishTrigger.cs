/*
 * Ends the game via GameUI when a Viking-tagged collider enters, then destroys itself.
 */
using UnityEngine;

public class FinishTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider hit) {
		if (hit.tag == "Viking") {
			((GameUI)FindObjectOfType(typeof(GameUI))).FinishGame(true);
			Destroy(gameObject);
		}
	}

}
