using UnityEngine;

/// <summary>
/// Developer tool: sets the coin total to 0.
/// </summary>
public class PoorDog : MonoBehaviour {

	// Use this for initialization
	public PoorDog () {

	}

	public void RunPoorDog() {
		// Only in memory; it persists only after another save.
		DataStore.saveGame.totalCoin = 0;
	}

	void Update () {

	}

}
