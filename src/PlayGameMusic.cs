using UnityEngine;

public class PlayGameMusic : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame so music restarts whenever it stops, unless music is turned off.
		if (!GameController.isGameMusicPlaying &&
			!GameController.IsMusicOff)
		{
			GameController.StartGameMusic();
		}
	}
}
