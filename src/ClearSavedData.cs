/*
 * Resets the save to a freshly constructed DataStore and writes it locally, and to the cloud when
 * signed in.
 */
using UnityEngine;

public class ClearSavedData : MonoBehaviour {

	// Use this for initialization
	public ClearSavedData () {

	}

	public void RunClearSaveData() {
		DataStore.saveGame = new DataStore ();
		DataStore.SaveLocal ();

		if (DataStore.isSignIn) {
			DataStore.SaveCloud ();
		}
	}

}
