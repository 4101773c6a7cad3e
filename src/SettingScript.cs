/*
 * Runs the settings screen. The music and effect toggles write GameController's IsMusicOff and
 * IsEffectOff flags and dim their buttons to half alpha when off. A tutorial reset clears the five
 * tutorial flags, and a button signs the DataStore session in or out. Update redraws the sign-in
 * controls every frame from DataStore.isSignIn, so the achievement and leaderboard buttons follow
 * the session even when sign-in finishes later.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour {

	public GameObject musicBtn, effectBtn, archievementBtn, leaderboardBtn;
	public GameObject musicTxt, effectTxt, signOutTxt, googleSignTxt;

	private AudioSource audioSource;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource> ();
		if (GameController.IsMusicOff) {
			// musicOn and musicOff also write the flag and start or stop music, so this both draws
			// the button and brings playback in line with the saved setting.
			musicOff();
		} else {
			musicOn();
		}

		if (GameController.IsEffectOff) {
			effectOff();
		} else {
			effectOn();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (DataStore.isSignIn) {
			signIn();
		} else {
			signOut();
		}
	}

	/// <summary>
	/// The click plays before the flag changes in both branches; playSound checks only the effect
	/// flag, so muting music does not silence it.
	/// </summary>
	public void musicOnOffTouched(){
		if (GameController.IsMusicOff) {
			playSound();
			GameController.IsMusicOff = false;
			musicOn();
		} else {
			playSound();
			GameController.IsMusicOff = true;
			musicOff();
		}
	}

	private void musicOn(){
		musicTxt.GetComponent<Text> ().text = "Music On";
		setAlpha (musicBtn, 1f);
		GameController.IsMusicOff = false;
		if (!GameController.isMenuMusicPlaying) {
			GameController.StartMenuMusic ();
		}
	}

	private void musicOff(){
		musicTxt.GetComponent<Text> ().text = "Music Off";
		setAlpha (musicBtn, 0.5f);
		GameController.IsMusicOff = true;
		if (GameController.isMenuMusicPlaying || GameController.isGameMusicPlaying) {
			GameController.StopMusic();
		}
	}

	public void effectOnOffTouched(){
		if (GameController.IsEffectOff) {
			GameController.IsEffectOff = false;
			effectOn();
			// The click plays after the flag clears so it is heard; turning effects off plays
			// none.
			playSound();
		} else {
			GameController.IsEffectOff = true;
			effectOff();
		}
	}

	private void effectOn(){
		effectTxt.GetComponent<Text> ().text = "Effect On";
		setAlpha (effectBtn, 1f);
		GameController.IsEffectOff = false;
	}

	private void effectOff(){
		effectTxt.GetComponent<Text> ().text = "Effect Off";
		setAlpha (effectBtn, 0.5f);
		GameController.IsEffectOff = true;
	}

	public void resetTutorialTouched() {
		playSound ();
		GameController.IsTutorial1Passed = false;
		GameController.IsTutorial2Passed = false;
		GameController.IsTutorial3Passed = false;
		GameController.IsTutorial4Passed = false;
		GameController.IsTutorial5Passed = false;
	}

	public void signInOutTouched(){
		if (DataStore.isSignIn) {
			playSound ();
			DataStore.SignOut ();
			GameController.IsCloudSignIn = false;
		} else {
			playSound ();
			DataStore.SignIn ();
			GameController.IsCloudSignIn = true;
			GameController.IsCloudDismissed = false;
		}
	}

	private void signIn(){
		archievementBtn.SetActive (true);
		leaderboardBtn.SetActive (true);
		signOutTxt.GetComponent<Text> ().text = "Sign Out";
		googleSignTxt.SetActive (true);
	}

	private void signOut(){
		archievementBtn.SetActive (false);
		leaderboardBtn.SetActive (false);
		signOutTxt.GetComponent<Text> ().text = "Sign In";
		googleSignTxt.SetActive (false);
	}

	public void archievementTouched(){
		if (DataStore.isSignIn) {
			playSound ();
			Social.ShowAchievementsUI ();
		}
	}

	public void leaderboardTouched(){
		if (DataStore.isSignIn) {
			playSound ();
			Social.ShowLeaderboardUI ();
		}
	}

	/// <summary>
	/// Replaces the Image color with white at the given alpha: 1 for on, 0.5 for off.
	/// </summary>
	private void setAlpha(GameObject obj, float value){
		Color newColor = Color.white;
		newColor.a = value;
		obj.GetComponent<Image> ().color = newColor;
	}

	private void playSound(){
		if (!GameController.IsEffectOff) {
			audioSource.Play ();
		}
	}
}
