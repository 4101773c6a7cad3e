using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-player result screen: records the run handed over by SceneController (level save, stars,
/// unlocks, and on a map's last part the episode and its map score), saves, and shows it.
/// </summary>
public class Result : MonoBehaviour {

	public Text mapNameTxt, partNameTxt, coinTxt, distanceTxt, scoreTxt;
	public Image[] stars;
	public Sprite starOn, starOff;

	private GameController game;

	void Start () {
		game = GameController.game;
		int starCount = 0;
		game.totalScore = 0;

		if (game.isFinish) {
			// Stars come from the share of the level's coins collected; a level without coins gets 3.
			if (game.coinCollected >= game.totalCoin) {
				starCount = 3;
			} else if (game.coinCollected * 2 >= game.totalCoin) {
				starCount = 2;
			} else {
				starCount = 1;
			}
			game.totalScore = game.runDistance + game.coinCollected + game.levelBonus;

			DataStore.Level levelSave = GameController.getLevelSave (game.lastLevelInt);
			levelSave.isCompleted = true;
			if (game.totalScore > levelSave.highScore)
				levelSave.highScore = game.totalScore;
			if (starCount > levelSave.stars)
				levelSave.stars = starCount;
			levelSave.lastDistance = game.runDistance;
			levelSave.coinCollected = game.coinCollected;
			GameController.setLevelSave (levelSave);

			if (GameController.LastCompletedLevel < game.lastLevelInt)
				GameController.LastCompletedLevel = game.lastLevelInt;

			if (game.isLastPart)
				recordEpisode ();
		}

		// The run's time, distance and coins join the totals, finished or not.
		GameController.saveData ();

		mapNameTxt.text = game.lastMapName;
		partNameTxt.text = game.lastPartName;
		coinTxt.text = game.coinCollected.ToString ();
		distanceTxt.text = game.runDistance + " m";
		scoreTxt.text = game.totalScore.ToString ();
		for (int i = 0; i < stars.Length; i++) {
			stars[i].sprite = i < starCount ? starOn : starOff;
		}
	}

	/// <summary>
	/// The map score is the sum of the episode's level high scores; its stars are the fewest any
	/// level has.
	/// </summary>
	private void recordEpisode () {
		int first = GameController.EpisodeConst.getFirstLevelNum (game.lastMapInt);
		int count = GameController.EpisodeConst.getLevelCount (game.lastMapInt);
		long mapScore = 0;
		int minStars = 3;
		for (int level = first; level < first + count; level++) {
			DataStore.Level l = GameController.getLevelSave (level);
			mapScore += l.highScore;
			if (l.stars < minStars)
				minStars = l.stars;
		}
		game.mapScore = mapScore;

		DataStore.Episode episodeSave = GameController.getEpisodeSave (game.lastMapInt);
		episodeSave.isCompleted = true;
		episodeSave.stars = minStars;
		episodeSave.highScore = mapScore;
		GameController.setEpisodeSave (episodeSave);

		GameController.SubmitLeaderboard (game.lastMapInt, mapScore);
	}
}
