using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Navigation : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// run last level again
	public void RunAgain() {
        GameController.StartMenuSound();
        SceneManager.LoadScene(GameController.game.lastScene);
	}

	// load menu to go next level
	public void LoadMenu() {
        GameController.StartMenuSound();
        // Ads are shown only when the level was finished, not after a death.
        if (GameController.game.isFinish == true) {
            GameController.ShowAds ();
		}
        SceneManager.LoadScene("mainMenuScene");
    }

	// next level to check map is completed
	public void NextBtnPressed() {
		GameController.StartMenuSound();
		// After the map's last part the map-completed screen is shown; otherwise the next level
		// follows by number.
		if (GameController.game.isLastPart == true) {
            SceneManager.LoadScene("mapCompletedScene");
        } else {
            SceneManager.LoadScene (GameController.EpisodeConst.getLevelScene(GameController.game.lastLevelInt + 1));
        }
	}
}
