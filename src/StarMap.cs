/*
 * Draws one episode button on the map: 0 to 3 lit stars from the saved stars of episode mapNum,
 * and a lock unless this is episode 1 or the previous episode is completed. The work runs in the
 * first Update only, and isLoaded then stops it, so save changes made while this object lives are
 * not redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarMap : MonoBehaviour {
	public int mapNum;
	public GameObject star1, star2, star3;
	public GameObject locked, button;

	public Sprite starOn,starOff;

	private bool isLoaded = false;

	// Update is called once per frame
	void Update () {
		if (!isLoaded) {
			DataStore.Episode ep = GameController.getEpisodeSave (mapNum);
			int playerStars = ep.stars;
			Image image1 = star1.GetComponent<Image> ();
			Image image2 = star2.GetComponent<Image> ();
			Image image3 = star3.GetComponent<Image> ();
			star1.SetActive (true);
			star2.SetActive (true);
			star3.SetActive (true);
			// A star count outside 0 to 3 leaves all three stars shown with whatever sprites they
			// already have.
			switch (playerStars) {
			case 0:
				star1.SetActive (false);
				star2.SetActive (false);
				star3.SetActive (false);
				break;
			case 1:
				image1.sprite = starOn;
				image2.sprite = starOff;
				image3.sprite = starOff;
				break;
			case 2:
				image1.sprite = starOn;
				image2.sprite = starOn;
				image3.sprite = starOff;
				break;
			case 3:
				image1.sprite = starOn;
				image2.sprite = starOn;
				image3.sprite = starOn;
				break;	
			}
			if (mapNum > 1) {
				if (GameController.getEpisodeSave (mapNum - 1).isCompleted) {
					locked.SetActive (false);
					button.SetActive (true);
				} else {
					locked.SetActive (true);
					button.SetActive (false);
				}
			} else {
				locked.SetActive (false);
				button.SetActive (true);
			}
			isLoaded = true;
		}
	}
}
