/*
 * Redraws one level button of the selected episode every frame, so it follows progress as it
 * changes. Levels unlock in order: once LastCompletedLevel reaches the level before this one, the
 * button shows with 0 to 3 stars from the level's save; otherwise a lock shows and no stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarPart : MonoBehaviour {
    public int partNum;
    public GameObject star1, star2, star3;
    public GameObject locked, button;

    public Sprite starOn, starOff;

	private const bool DEBUG = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Part p shows level firstLevel+p. For example, with firstLevel 6 and partNum 2, level 8
        // opens when LastCompletedLevel is 7 or more.
        int firstLevel = GameController.EpisodeConst.getFirstLevelNum(LevelSelectNav.selectedMap);
        if (GameController.LastCompletedLevel >= (firstLevel+partNum-1))
        {
            int playerStars = GameController.getLevelSave(firstLevel+partNum).stars;
            Image image1 = star1.GetComponent<Image>();
            Image image2 = star2.GetComponent<Image>();
            Image image3 = star3.GetComponent<Image>();
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            // Star counts outside 0 to 3 leave the three stars visible with their current sprites.
            switch (playerStars)
            {
                case 0:
                    star1.SetActive(false);
                    star2.SetActive(false);
                    star3.SetActive(false);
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
            locked.SetActive(false);
            button.SetActive(true);
        }
        else
        {
            star1.SetActive(false);
			star2.SetActive(false);
			star3.SetActive(false);
			locked.SetActive(true);
			button.SetActive(false);
        }
	}
}
