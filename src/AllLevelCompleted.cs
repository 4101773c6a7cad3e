/*
 * Overwrites the save so that levels 1 to 20 and episodes 1 to 4 are all completed with three
 * stars and 10000 coins. It then writes the save locally, and also to the cloud when the player is
 * signed in.
 */
using UnityEngine;

public class AllLevelCompleted : MonoBehaviour {

	// Use this for initialization
	public AllLevelCompleted () {

	}

	public void RunAllCompleted() {
		DataStore.saveGame.lastCompletedLevel = 20;
		DataStore.saveGame.totalCoin = 10000;
		DataStore.saveGame.isNotFirstPlay = true;
		DataStore.saveGame.totalRunDistance = 1000;
		// Items and consumables are emptied along with the progress lists, so any purchases and
		// stock are dropped too.
		DataStore.saveGame.levels.Clear ();
		DataStore.saveGame.episodes.Clear ();
		DataStore.saveGame.itemPs.Clear ();
		DataStore.saveGame.consumables.Clear ();

		for (int i = 1; i <= 20; i++) {
			DataStore.Level levelSave = GameController.getLevelSave (i);

			levelSave.isCompleted = true;
			levelSave.highScore = 100;
            levelSave.stars = 3;
            levelSave.lastDistance = 100;
            levelSave.coinCollected = 100;

            GameController.setLevelSave (levelSave);
		}

		for (int i = 1; i <= 4; i++) {
			DataStore.Episode episodeSave = GameController.getEpisodeSave (i);
			episodeSave.isCompleted = true;
			episodeSave.stars = 3;
			episodeSave.highScore = 9999;

			GameController.setEpisodeSave (episodeSave);
		}

		// Saving comes after every record is set, so the stored copy gets the whole completed
		// state in one write.
		DataStore.SaveLocal ();
		if (DataStore.isSignIn) {
			DataStore.SaveCloud ();
		}
	}

}
