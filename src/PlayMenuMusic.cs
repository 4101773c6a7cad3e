using UnityEngine;

public class PlayMenuMusic : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Checked every frame, so menu music restarts whenever it stops while music is enabled.
		if (!GameController.isMenuMusicPlaying && !GameController.IsMusicOff) {
			GameController.StartMenuMusic ();
		}
	}
}
