/*
 * Button handlers for the five tutorial screens. Each marks its tutorial passed in GameController,
 * plays the menu sound and loads the scene of the level with the same number, so tutorial n leads
 * into level n. The fifth also unlocks an achievement by its id string before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class tutorialScript : MonoBehaviour {

	public void Tutorial1Passed(){
		GameController.IsTutorial1Passed = true;
        GameController.StartMenuSound();
		Application.LoadLevel(GameController.EpisodeConst.getLevelScene (1));
	}

	public void Tutorial2Passed(){
		GameController.IsTutorial2Passed = true;
        GameController.StartMenuSound();
		Application.LoadLevel(GameController.EpisodeConst.getLevelScene (2));
	}

	public void Tutorial3Passed(){
		GameController.IsTutorial3Passed = true;
        GameController.StartMenuSound();
		Application.LoadLevel(GameController.EpisodeConst.getLevelScene (3));
	}

	public void Tutorial4Passed(){
		GameController.IsTutorial4Passed = true;
        GameController.StartMenuSound();
		Application.LoadLevel(GameController.EpisodeConst.getLevelScene (4));
	}
	public void Tutorial5Passed(){
		GameController.IsTutorial5Passed = true;
        GameController.StartMenuSound();
		GameController.UnlockArchievement ("ACHIEVEMENT_BEGINNER_ID");
		Application.LoadLevel(GameController.EpisodeConst.getLevelScene (5));
	}
}
