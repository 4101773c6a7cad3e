using UnityEngine;

/// <summary>
/// Episode and level select: a map button chooses the episode that StarPart shows, a level button
/// loads that episode's level (its tutorial first).
/// </summary>
public class LevelSelectNav : MonoBehaviour {

	public static int selectedMap = 1;

	public void MapBtnPressed (int mapNum){
		GameController.StartMenuSound ();
		selectedMap = mapNum;
	}

	/// <summary>
	/// part counts from 0, as StarPart.partNum does.
	/// </summary>
	public void LevelBtnPressed (int part){
		GameController.StartMenuSound ();
		Application.LoadLevel (GameController.EpisodeConst.getLevelScene (GameController.EpisodeConst.getFirstLevelNum (selectedMap) + part));
	}
}
