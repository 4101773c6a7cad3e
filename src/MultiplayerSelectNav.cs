/*
 * Drives the multiplayer menu. Each button plays the menu sound and starts a session through
 * MultiplayerController.mpc. Quick game and back only set a flag and play the exit animation, and
 * the animation event exitAnimCallBack then loads the chosen scene. Invite and inbox load
 * roomScene at once.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiplayerSelectNav : MonoBehaviour
{
	public Animator anim;

	private bool isBackBtnPressed = false;
	private bool isRunBtnPressed = false;

	// Use this for initialization
	void Start ()
	{
		GameController.ShowAds();
		
		anim.SetBool("isLoaded", true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void backBtnPressed()
	{
		GameController.StartMenuSound();
		isBackBtnPressed = true;
		anim.SetBool("isLoaded", false);
	}

	public void quickGameBtnPressed()
	{
		GameController.StartMenuSound();
		// If the quick game can't be requested, the menu stays put, and sign-in starts when the
		// user isn't signed in.
		if (MultiplayerController.mpc.CreateQuickGame()) {
			isRunBtnPressed = true;
			anim.SetBool("isLoaded", false);
		} else {
			// try to signin
			if (!DataStore.isSignIn) {
				DataStore.SignIn();
			}
		}
	}

	public void startQuickGame() {
		SceneManager.LoadScene("roomScene");
	}

	public void backToPrevMenu()
	{
		SceneManager.LoadScene("characterSelectScene");
	}

	public void inviteFriendBtnPressed()
	{
		if (!DataStore.isSignIn) {
			DataStore.SignIn();
		}

		GameController.StartMenuSound();
		MultiplayerController.mpc.CreateWithInvitationScreen();
		SceneManager.LoadScene("roomScene");
	}

	public void showInvitationBtnPressed()
	{
		if (!DataStore.isSignIn) {
			DataStore.SignIn();
		}

		GameController.StartMenuSound();
		MultiplayerController.mpc.AcceptFromInbox();
		SceneManager.LoadScene("roomScene");
	}

	// call by animation event
	public void exitAnimCallBack() {
		// If both flags are set, the quick game wins.
		if (isRunBtnPressed) {
			startQuickGame();
		} else if (isBackBtnPressed) {
			backToPrevMenu();
		}
	}

}
