/*
 * A trigger on a child object that sets the grounded flag of a parent runner: the guest runner
 * when isGuest is set, otherwise the main runner. Entering or staying on a solid collider tagged
 * Floor sets the flag.
 */
using UnityEngine;

public class MPGroundCheck : MonoBehaviour {

	private MPRunner player;
	private MPGuestRunner guest;

	public bool isGuest = false;
	
	void Start () {
		if (isGuest) {
			guest = gameObject.GetComponentInParent<MPGuestRunner> ();
		} else {
			player = gameObject.GetComponentInParent<MPRunner> ();
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag ("Floor") && col.isTrigger == false) {
			if(isGuest){
				guest.grounded = true;
			}else{
				player.grounded = true;
			}
		} 
	}
	
	void OnTriggerStay2D(Collider2D col) {
		if (col.CompareTag ("Floor") && col.isTrigger == false) {
			if(isGuest){
				guest.grounded = true;
			}else{
				player.grounded = true;
			}
		} 
	}

	void OnTriggerExit2D(Collider2D col) {
		// Exit does not check the Floor tag, so leaving any solid collider clears the flag;
		// OnTriggerStay2D sets it again on a later physics step if a floor is still touched.
		if (col.isTrigger == false) {
			if(isGuest){
				guest.grounded = false;
			}else{
				player.grounded = false;
			}
		}
	}
}
