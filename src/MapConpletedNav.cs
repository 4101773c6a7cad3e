/*
 * Fills the map-completed screen once in Start. It reads the last map number that SceneController
 * stored in GameController and shows the extra stats background only for map 2. It lights one to
 * three star images from that episode's saved stars and writes the episode name and map score. The
 * win sound plays unless music is off. Ads are preloaded here so that NextBtnPressed can show one
 * before returning to episode selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapConpletedNav : MonoBehaviour {

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public GameObject scoreTxt; 
	public GameObject mapNameTxt; 

	public GameObject statBG2; 

	public Sprite starOn;
	public Sprite starOff;

	public AudioSource winingSound;

    // Use this for initialization
    void Start () {

        int mapInt = GameController.game.lastMapInt;

        if (mapInt == 2) {
            statBG2.SetActive(true);
        } else {
            statBG2.SetActive(false);
        }

        DataStore.Episode episodeSave = GameController.getEpisodeSave(mapInt);

        // These locals shadow the GameObject fields of the same names and hold each one's Image
        // component.
        Image star1 = this.star1.GetComponent<Image>();
        Image star2 = this.star2.GetComponent<Image>();
        Image star3 = this.star3.GetComponent<Image>();

        // Any star count other than 1, 2 or 3 leaves all three stars off.
        switch (episodeSave.stars)
        {
            case 1:
                star1.sprite = this.starOn;
                star2.sprite = this.starOff;
                star3.sprite = this.starOff;
                break;
            case 2:
                star1.sprite = this.starOn;
                star2.sprite = this.starOn;
                star3.sprite = this.starOff;
                break;
            case 3:
                star1.sprite = this.starOn;
                star2.sprite = this.starOn;
                star3.sprite = this.starOn;
                break;
            default:
                star1.sprite = this.starOff;
                star2.sprite = this.starOff;
                star3.sprite = this.starOff;
                break;
        }

        Text mapName = this.mapNameTxt.GetComponent<Text>();
        mapName.text = GameController.EpisodeConst.getEpisodeName(mapInt);

        Text score = this.scoreTxt.GetComponent<Text>();
        score.text = GameController.game.mapScore.ToString();

        if (!GameController.IsMusicOff)
        {
            this.winingSound.Play();
        }

        GameController.PreLoadAds();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void NextBtnPressed() {
        GameController.StartMenuSound();

        // This shows the ad that Start preloaded, then switches to the episode selection scene.
        GameController.ShowAds();
        Application.LoadLevel("episodeSelectScene");
    }
}
