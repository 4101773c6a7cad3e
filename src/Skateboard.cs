/*
 * Skate pickup that hides itself and starts skating on the runner component of whatever touched
 * it: the local player, a multiplayer player or a guest.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Player")) {
			col.gameObject.GetComponent<Runner> ().StartSkate ();
			this.gameObject.SetActive (false);
		}
		else if (col.CompareTag ("MPPlayer")) {
			this.gameObject.SetActive (false);
			col.gameObject.GetComponent<MPRunner> ().StartSkate ();
		}
		else if (col.CompareTag ("MPGuest")) {
			this.gameObject.SetActive (false);
			col.gameObject.GetComponent<MPGuestRunner> ().StartSkate ();
		}
	}
}
