/*
 * Rebuilds the save as if only level 1 had been finished, with two stars and 10000 coins. It then
 * saves locally, and to the cloud when signed in.
 */
using UnityEngine;

public class FirstLevelComp : MonoBehaviour {

	// Use this for initialization
	public FirstLevelComp () {

	}

	public void RunFirstLvCompleted() {
		DataStore.saveGame.lastCompletedLevel = 1;
		DataStore.saveGame.totalCoin = 10000;
		DataStore.saveGame.isNotFirstPlay = true;
		DataStore.saveGame.totalRunDistance = 1000;
		DataStore.saveGame.levels.Clear ();
		DataStore.saveGame.episodes.Clear ();
		DataStore.saveGame.itemPs.Clear ();
		DataStore.saveGame.consumables.Clear ();

		// After the lists are cleared, level 1 is the only record set here; its coinCollected is
		// left as getLevelSave returns it.
		DataStore.Level levelSave = GameController.getLevelSave (1);

		levelSave.isCompleted = true;
		levelSave.highScore = 1000;
		levelSave.lastDistance = 10;
		levelSave.stars = 2;

		GameController.setLevelSave (levelSave);

		DataStore.SaveLocal ();

		if (DataStore.isSignIn) {
			DataStore.SaveCloud ();
		}
	}

	void Update () {

	}

}
