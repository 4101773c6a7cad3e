using UnityEngine;

/// <summary>
/// Developer tool: sets the coin total to 10000.
/// </summary>
public class RichDog : MonoBehaviour {

	// Use this for initialization
	public RichDog () {

	}

	public void RunRichDog() {
		// Only in memory; it persists only after another save.
		DataStore.saveGame.totalCoin = 10000;
	}

	void Update () {

	}

}
