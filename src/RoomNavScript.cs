/*
 * Runs the waiting room. Each frame it draws up to four players with their names and puppy
 * textures. While a room exists, it counts mpc.remainingTime down, broadcasts a wait state about
 * once a second, and loads the race when the countdown ends or a StartGame message arrives. Fewer
 * than two players sends it back to matchmaking, a newer peer version shows the update dialog, and
 * a failed room returns to the select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomNavScript : MonoBehaviour
{
	private MultiplayerController mpc;
	private GameController game;
	private float updateTime = 0;
	/// <summary>
	/// The countdown length. It is restored whenever no room exists or the room drops below two
	/// players.
	/// </summary>
	private const int START_DELAY = 10; //seconds before start game

	public GameObject[] waitingBeagles;
	public GameObject[] avatars;
	public GameObject[] nameTxt;

	public Text remainingTimeTxt;
	public GameObject startingInTxt;
	public GameObject waitingTxt;

	public GameObject updateDialog;
	public Text updateVersionTxt;

	// Use this for initialization
	void Start ()
	{
		mpc = MultiplayerController.mpc;
		game = GameController.game;

		mpc.remainingTime = START_DELAY;
		updateTime = 0;

		remainingTimeTxt.text = string.Empty;
		startingInTxt.SetActive(false);

		// With no room yet, the roster from an earlier session is cleared so old players aren't
		// drawn.
		if (!mpc.isRoomCreated) {
			mpc.players.Clear();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (mpc.players != null) {
		
		// update player
		for(int i = 0; i < 4; i++)
		{
			// Slots 0 to 3 follow the order of players, so the three GameObject arrays need at
			// least four entries.
			if (mpc.players.Count > i)
			{
				waitingBeagles[i].SetActive(true);
				
				string name = mpc.players[i].displayName;
				// Names longer than 20 characters become their first 17 characters plus "...",
				// which is 20 in all.
				if (name.Length > 20) {
					name = name.Substring(0, 17) + "...";
				}
				nameTxt[i].GetComponent<TextMesh>().text = name;
				
				int color = mpc.players[i].puppyColor;
				int collar = mpc.players[i].puppyCollar;
				int cloth = mpc.players[i].puppyCloth;
				
				Material mat = avatars[i].GetComponent<Renderer>().material;
				
				// Peer values arrive unchecked, so an out-of-range index falls back to texture 0.
				if(color < 0 || color >= game.puppyColors.Length)
					color = 0;
				
				if(cloth < 0 || cloth >= game.puppyCloths.Length)
					cloth = 0;
				
				if(collar < 0 || collar >= game.puppyCollars.Length)
					collar = 0;
				
				mat.SetTexture("_MainTex", game.puppyColors[color]);
				mat.SetTexture("_Overlay1Tex", game.puppyCloths[cloth]);
				mat.SetTexture("_Overlay2Tex", game.puppyCollars[collar]);
			}
			else
			{
				waitingBeagles[i].SetActive(false);
			}
		}
		
		if (mpc.isRoomCreated) {
			
			startingInTxt.SetActive(true);
			waitingTxt.SetActive(false);

			// update timer
			if (mpc.remainingTime > 0) {
				mpc.remainingTime -= Time.deltaTime;
			} else {
				StartGame();
			}
			
			updateTime += Time.deltaTime;
			// Sends once updateTime reaches one second, and resetting it to 0 drops any excess.
			if (updateTime >= 1) {
				updateTime = 0;
				// -- send packed message
				mpc.SendWaitState();
			}
			
			remainingTimeTxt.text = ((int)mpc.remainingTime).ToString();
			
			// host start game
			if (mpc.isStartedGame) {
				StartGame();
			}
			
			// minimum player
			if (mpc.players.Count < 2) {
				// With fewer than two players, it leaves, resets the countdown and requests a
				// fresh quick game.
				mpc.LeaveRoom();
				startingInTxt.SetActive(false);
				waitingTxt.SetActive(true);
				remainingTimeTxt.text = string.Empty;
				mpc.remainingTime = START_DELAY;
				mpc.CreateQuickGame();
			}


			// not latest version
			if (mpc.isOutdated)
			{
				mpc.LeaveRoom();
				startingInTxt.SetActive(false);
				waitingTxt.SetActive(false);
				remainingTimeTxt.text = string.Empty;

				updateDialog.SetActive(true);
				updateVersionTxt.text = "mpc" + MultiplayerController.MPC_VERSION + " -> " + mpc.latestMPCVer;
			}


		} else {
			startingInTxt.SetActive(false);
			waitingTxt.SetActive(true);
			mpc.remainingTime = START_DELAY;
		}

		
		// Checked whether or not a room exists, so a failed creation returns to the select screen.
		if(mpc.isRoomCreateFailed)
		{
			mpc.LeaveRoom ();
			SceneManager.LoadScene("multiplayerSelectScene");
		}

		}
	}

	/// <summary>
	/// Tells peers the game has started and loads the scene at selectedScene, which
	/// ReceiveWaitState has aligned with the first participant's choice.
	/// </summary>
	private void StartGame()
	{
		// send start game message to all peers
		mpc.SendStartGame();

		// change scene
		SceneManager.LoadScene(mpc.allScenes[mpc.selectedScene]);
	}

	public void ExitBtnPressed()
	{
		mpc.LeaveRoom();
		GameController.StartMenuSound();
		SceneManager.LoadScene("multiplayerSelectScene");
	}
}
