/*
 * Runs the multiplayer results screen. Start snapshots the player list and hides the winner text.
 * The first Update adds the place prize to the coin total and saves it once; every frame after
 * that refreshes the snapshot with newly finished runners and redraws the four-row scoreboard and
 * the podium. After a two-second delay the player's place is shown and the coin label counts up
 * one per frame to the saved total. BackBtnPressed leaves the room only once the save has
 * happened.
 */
using UnityEngine;
using System.Collections.Generic;

public class MPResult : MonoBehaviour {
    public const bool DEBUG = true;

    public UnityEngine.UI.Text coinTxt;
    public AudioSource coinSound;

    //3D
    public GameObject[] beagle;
    public GameObject[] avatars;
    public GameObject[] nameTxt;
    public GameObject[] nameListTxt;
    public GameObject[] timeListTxt;
    public GameObject winnerTxt;
    public GameObject coinIcon;

    private MultiplayerController mpc;
    private GameController game;
    private float resultTimer;
    private float resultDelay = 2.0f;
    private int coinCounter;
    /// <summary>
    /// Indexed by finishing place: place 0 earns 300, place 1 earns 150, and so on; listingName
    /// uses the same index.
    /// </summary>
    private int[] listingPrize = { 300, 150, 100, 50 };
    private string[] listingName = { "Winner", "2nd Place", "3rd Place", "4th Place" };

    private bool isSaved;
    public int myPlace;
    private int coinCollected;

    /// <summary>
    /// Holds new MPlayer objects rather than the controller's entries, so the scoreboard keeps its
    /// own runTime and isFinish values.
    /// </summary>
    private List<MultiplayerController.MPlayer> mpCached;

    // Use this for initialization
    void Start () {
        mpc = MultiplayerController.mpc;
        game = GameController.game;
        resultTimer = 0;
        winnerTxt.SetActive(false);

        coinTxt.text = string.Empty;
        coinIcon.SetActive(false);
        isSaved = false;
        coinCollected = game.coinCollected;

        GameController.StopMusic();

        //Copy playerList
        copyMPCached();
    }
	
	// Update is called once per frame
	void Update () {
        if (!isSaved) {
            saveGame();
            isSaved = true;
        } 

        updateMPCached();
        updateScoreBoard();
        updatePodium();

        // saveGame has already added the prize, so the counter runs up to the total including it:
        // 40 coins and a win count up to 340, one per frame, with a sound on every fifth coin.
        if (resultTimer < resultDelay) {
            resultTimer += Time.deltaTime;
        }
        else {
            coinIcon.SetActive(true);
            winnerTxt.SetActive(true);
            
            // The place is looked up again every frame, so the label follows later changes to
            // finishedPlayers, while the prize stays the one taken at save time.
            myPlace = GetMyPlace();
            if (myPlace >= 0 && myPlace < listingName.Length)
                SetNameTxt(winnerTxt,listingName[myPlace]);

            if (coinCounter < game.coinCollected)
            {
                coinCounter++;
                if (coinCounter % 5 == 0)
                    coinSound.Play();
            }
            coinTxt.text = coinCounter.ToString();
        }
    }

    private void copyMPCached()
    {
        mpCached = new List<MultiplayerController.MPlayer>();
        // Only id, name, run time and finish flag are copied; the podium takes appearance from
        // finishedPlayers instead.
        foreach (var item in mpc.players)
        {
            MultiplayerController.MPlayer _player = new MultiplayerController.MPlayer();
            _player.playerId = item.playerId; _player.displayName = item.displayName;
            _player.runTime = item.runTime; _player.isFinish = item.isFinish;
            mpCached.Add(_player);
        }
    }

    private void updateMPCached()
    {
        //Update receive only
        foreach (var item in mpc.players)
        {
            foreach (var _item in mpCached)
            {
                // Entries are matched by playerId and copied only when the live entry reports
                // finished, so a finished row never goes back to unfinished.
                if (_item.playerId == item.playerId && item.isFinish)
                {
                    _item.isFinish = item.isFinish;
                    _item.runTime = item.runTime;
                }
            }
        }
    }

    private void updateScoreBoard()
    {
        // Rows follow the snapshot's order, not finishing order, and the UI arrays need at least
        // four entries. Times show with two decimals, so 83.456 becomes "83.46"; "..." shows until
        // the runner finishes.
        for (int i = 0; i < 4; i++)
        {
            if (i < mpCached.Count)
            {
                nameListTxt[i].SetActive(true);
                SetNameTxt(nameListTxt[i], mpCached[i].displayName);

                timeListTxt[i].SetActive(true);
                if (mpCached[i].isFinish)
                    SetNameTxt(timeListTxt[i], mpCached[i].runTime.ToString("F2"));
                else
                    SetNameTxt(timeListTxt[i], "...");
            }
            else
            {
                nameListTxt[i].SetActive(false);
                timeListTxt[i].SetActive(false);
            }
        }
    }

    private void updatePodium()
    {
        // Podium slot i shows the runner at index i of finishedPlayers, so slots fill in finishing
        // order as results arrive.
        for (int i = 0; i < 4; i++)
        {
            if (i < mpc.finishedPlayers.Count)
            {
                beagle[i].SetActive(true);
                SetPuppyColor(avatars[i],mpc.finishedPlayers[i]);
                SetNameTxtMesh(nameTxt[i],mpc.finishedPlayers[i].displayName);
            }
            else
            {
                beagle[i].SetActive(false);
            }

        }
    }

    private void SetPuppyColor(GameObject avatar, MultiplayerController.MPlayer player)
    {
        int puppyColor, puppyCloth, puppyCollar;
        // For the local player, colour and cloth come from the game's current settings rather than
        // from the player record.
        if (player.playerId != mpc.GetMyParticipantId())
        {
            puppyColor = player.puppyColor;
            puppyCloth = player.puppyCloth;
            puppyCollar = player.puppyCollar;
        }
        else
        {
            puppyColor = game.puppyColor;
            puppyCloth = game.puppyCloth;
            puppyCollar = player.puppyCollar;
        }

        Material _mat = avatar.GetComponent<Renderer>().material;
        _mat.SetTexture("_MainTex", game.puppyColors[puppyColor]);
        _mat.SetTexture("_Overlay1Tex", game.puppyCloths[puppyCloth]);
        _mat.SetTexture("_Overlay2Tex", game.puppyCollars[puppyCollar]);
    }

    private void saveGame() {
        Debug.Log("saveGame()");
        myPlace = GetMyPlace();
        // The prize is added to the saved coin total before saveData writes it. A player with no
        // place in finishedPlayers, or past fourth, gets none.
        int prize = myPlace >= 0 && myPlace < listingPrize.Length ? listingPrize[myPlace] : 0;
        game.coinCollected += prize;
        GameController.saveData();

        // Achievement progress is sent once per results screen, since saveGame runs only on the
        // first Update; three entries are given the run distance divided by 100.
        GameController.IncrementingArchievement("YOUR_ACHIEVEMENT_ID_1", GameController.game.boneCollected);
        GameController.IncrementingArchievement("YOUR_ACHIEVEMENT_ID_2", GameController.game.stakeCollected);
        GameController.IncrementingArchievement("YOUR_ACHIEVEMENT_ID_3", GameController.game.runDistance / 100);
        GameController.IncrementingArchievement("YOUR_ACHIEVEMENT_ID_4", GameController.game.runDistance / 100);
        GameController.IncrementingArchievement("YOUR_ACHIEVEMENT_ID_5", GameController.game.runDistance / 100);
    }


    private void SetNameTxtMesh(GameObject n, string name)
    {
        n.GetComponent<TextMesh>().text = name;
    }

    private void SetNameTxt(GameObject n, string name)
    {
        n.GetComponent<UnityEngine.UI.Text>().text = name;
    }

    public void BackBtnPressed() {
        // Waiting for isSaved means leaving before the first Update cannot skip the prize and
        // save.
        if (isSaved) {
            GameController.StartMenuSound();
            mpc.LeaveRoom();
            UnityEngine.SceneManagement.SceneManager.LoadScene("multiplayerSelectScene");
        }
    }

    /// <summary>
    /// Returns the local player's index in finishedPlayers, which is the finishing place counted
    /// from 0, or -1 when the local player is not listed.
    /// </summary>
    private int GetMyPlace() {
        for (int i = 0; i < mpc.finishedPlayers.Count; i++)
        {
            if (mpc.finishedPlayers[i].playerId == mpc.GetMyParticipantId())
                return i;
        }
        return -1;
    }
}
