/*
 * Plays the menu sound and opens the Google Play Games leaderboard for the last played map. Map 2
 * gets its own board, while map 1 and any other map number use the first one.
 */
using UnityEngine;
using GooglePlayGames;

public class ShowLeaderboard : MonoBehaviour {
	// Use this for initialization
	public ShowLeaderboard() {
		
	}

	public void Show() {
		GameController.StartMenuSound ();
		switch(GameController.game.lastMapInt) {			
		case 1:
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameController.LEAD_PUP_IN_THE_CITY);
                break;		
		case 2:
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameController.LEAD_WALK_IN_A_PARK);
                break;	
		default:	
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameController.LEAD_PUP_IN_THE_CITY);
                break;
		}
	}

}
