/*
 * Per-level controller reached through the static scene field, which Awake sets so that other
 * scripts can write distance, time and coins into it. Start copies the level's inspector settings
 * into GameController.game and counts the Coin-tagged objects present. A run ends either through
 * FinishGame or through isGameEnded, which the runner sets after dying and Update picks up. Both
 * paths copy the run totals to GameController and load resultScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static SceneController scene;

	public string MapName;
	public string PartName;
	public int MapInt;
	public int PartInt;
    public bool IsLastPart;

    public int LevelInt;
    public int LevelBonus = 1000;

    /// <summary>
    /// Number of Coin-tagged objects found once in Start; coins collected later do not change it.
    /// </summary>
    private int totalCoinCount = 0;

    public bool isGameEnded = false;
	public bool isCamStop;

	public int coinCollected;
	public int runDistance;
	public double runTime;

    public int stakeCollected;
    public int boneCollected;
    
    void Awake(){
		// Set in Awake so the field is ready before other objects' Start and Update read it; each
		// newly loaded level replaces it.
		scene = this;
	}

	// Use this for initialization
	void Start ()
	{
		//update controller data
        GameController.game.lastScene = SceneManager.GetActiveScene().name;
		GameController.game.lastMapName = this.MapName;
		GameController.game.lastPartName = this.PartName;
		GameController.game.lastMapInt = this.MapInt;
		GameController.game.lastPartInt = this.PartInt;
		GameController.game.isLastPart = this.IsLastPart;
        GameController.game.levelBonus = this.LevelBonus;
        GameController.game.lastLevelInt = this.LevelInt;
        // calc total coin
        this.totalCoinCount = GameObject.FindGameObjectsWithTag("Coin").Length;

        GameController.PreLoadAds();
    }

    void Update(){
		if (this.isGameEnded == true) {
			// False marks the run as not finished, so Navigation.LoadMenu skips the ad.
			GameController.game.isFinish = false;
            //update controller data
            GameController.game.runDistance = this.runDistance;
			GameController.game.coinCollected = this.coinCollected;
            GameController.game.stakeCollected = this.stakeCollected;
            GameController.game.boneCollected = this.boneCollected;
            GameController.game.runTime = this.runTime;
            // totalCoin is the count of coins placed in the level, not the number collected.
            GameController.game.totalCoin = this.totalCoinCount;

            SceneManager.LoadScene ("resultScene");
		}
	}

    /**
     * Call when player touch final area
     */
	public void FinishGame(){
		// True marks a completed run; the same totals are copied as on the loss path in Update.
		GameController.game.isFinish = true;
        //update controller data
        GameController.game.runDistance = this.runDistance;
		GameController.game.coinCollected = this.coinCollected;
        GameController.game.stakeCollected = this.stakeCollected;
        GameController.game.boneCollected = this.boneCollected;
        GameController.game.runTime = this.runTime;
        GameController.game.totalCoin = this.totalCoinCount;

        SceneManager.LoadScene ("resultScene");
	}

}
