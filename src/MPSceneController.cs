using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller.
/// Make sure to attach this script to a scene object in the Unity Editor
/// </summary>
public class MPSceneController: MonoBehaviour
{

	/// <summary>
	/// Set in Awake so other scripts reach this scene's controller; each newly loaded scene
	/// overwrites it.
	/// </summary>
	public static MPSceneController scene;

	public GameObject playerName;
	public GameObject[] guestName;
	public GameObject[] guestObject;
	
	private string myParId = "";
	private string myName = "";
	

	void Awake() {
		scene = this;
	}
		
	// Use this for initialization
	void Start ()
	{
		myParId = MultiplayerController.mpc.GetMyParticipantId();

		// create object for each player in scene
		// **assume max is 4 => need 3 objects, each for guest player
		MultiplayerController.mpc.guestRunners.Clear();
		MultiplayerController.MPlayer me = null;

		// Guest slots at or beyond players.Count - 1 are hidden, since the local player has no
		// guest slot; e.g. 3 players show slots 0 and 1.
		for (int i = 0; i < guestObject.Length; i++) {
			if (i < MultiplayerController.mpc.players.Count - 1) {
				guestObject[i].SetActive(true);
			} else {
				guestObject[i].SetActive(false);
			}
		}

		int guestCount = 0;
		foreach (var player in MultiplayerController.mpc.players)
		{
			// assign name to each object
			if (player.playerId == myParId) {
				myName = player.displayName;
				me = player;
				// Names over 20 characters become their first 17 plus "...", so a label never
				// exceeds 20 characters.
				if (myName.Length > 20) {
					myName = myName.Substring(0, 17) + "...";
				}
				playerName.GetComponent<TextMesh>().text = myName;
			} else {
				// guestCount fills guest slots in the order of the players list; there must be no
				// more guests than guestObject entries.
				MPGuestRunner mpGuest = guestObject[guestCount].GetComponent<MPGuestRunner>();
				mpGuest.player = player;
				string guestName_ = player.displayName;
				if (guestName_.Length > 20) {
					guestName_ = guestName_.Substring(0, 17) + "...";
				}
				guestName[guestCount].GetComponent<TextMesh>().text = guestName_;

				// add to gusetRunner list for change color
				MultiplayerController.mpc.guestRunners.Add(guestObject[guestCount].GetComponent<MPGuestRunner>());
				
				mpGuest.UpdateClothing();

				guestCount++;
			}
		}

		// Needs exactly one object tagged "MPPlayer" with an MPRunner; me stays null if the local
		// id is not in players.
		MPRunner mpRunner = GameObject.FindGameObjectWithTag("MPPlayer").GetComponent<MPRunner>();
		MultiplayerController.mpc.runner = mpRunner;
		mpRunner.player = me;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void FinishGame() {
		GameController.game.isFinish = true;
		GameController.game.runDistance = SceneController.scene.runDistance;
		GameController.game.coinCollected = SceneController.scene.coinCollected;
		GameController.game.stakeCollected = SceneController.scene.stakeCollected;
		GameController.game.boneCollected = SceneController.scene.boneCollected;
		GameController.game.runTime = SceneController.scene.runTime;

		// Stats are stored on GameController and broadcast before the result scene loads.
		MultiplayerController.mpc.SendFinishGame((float)SceneController.scene.runTime, SceneController.scene.coinCollected);
		SceneManager.LoadScene("MPResultScene");
	}

}
