using UnityEngine;
using GooglePlayGames;

public class ShowLeaderboard : MonoBehaviour {
	// Use this for initialization
	public ShowLeaderboard() {
		
	}

	public void Show() {
		GameController.StartMenuSound ();
		// Maps other than 2 fall back to the map 1 leaderboard.
		switch(GameController.game.lastMapInt) {			
		case 1:
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_MAP_1");
                break;		
		case 2:
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_MAP_2");
                break;	
		default:	
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_MAP_1");
                break;
		}
	}

}
