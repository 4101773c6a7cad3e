/*
 * Keeps the parent Runner's grounded flag in step with 2D contacts, setting it while a solid
 * Floor-tagged collider is touched.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour {
	private Runner player;


	void Start () {
		player = gameObject.GetComponentInParent<Runner> ();
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if(col.CompareTag("Floor") && !col.isTrigger)
			player.grounded = true;

	}

	void OnTriggerStay2D(Collider2D col){
		if(col.CompareTag("Floor") && !col.isTrigger)
			player.grounded = true;
	}
	/// <summary>
	/// Leaving any solid collider clears the flag, whatever its tag.
	/// </summary>
	void OnTriggerExit2D (Collider2D col) {
		if(!col.isTrigger)
			player.grounded = false;
	}

}
