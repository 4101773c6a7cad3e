/*
 * Replaces the saved purchase list with a new empty one; nothing is written to local or cloud
 * storage here.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClearPurchase : MonoBehaviour {

	// Use this for initialization
	public ClearPurchase () {

	}

	public void RunClearPurchase() {
		DataStore.saveGame.itemPs = new List<DataStore.ItemP>();
	}

	void Update () {

	}

}
