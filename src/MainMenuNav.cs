/*
 * Runs the main menu: while GameController.loadingCompleted is false it shows the loading panel
 * and counts elapsed time, raising an error dialog after 60 seconds; once loading is done it shows
 * the controls and starts menu music. A button press records its choice, plays a click and sets
 * the animator's isLoaded to false, and the scene change happens only later, when the exit
 * animation calls animCompletedCallback.
 */
using UnityEngine;

public class MainMenuNav : MonoBehaviour {

	public GameObject controls;
	public GameObject loading;
	public GameObject errorDiag;
	public Animator animator;

	/// <summary>
	/// Grows only while loading is incomplete and is never reset afterwards.
	/// </summary>
	private float loadingTime = 0;
	/// <summary>
	/// Once any of these flags is set, Update stops setting isLoaded back to true, so the exit
	/// animation can finish.
	/// </summary>
	private bool isMultiBtnPressed = false;
	private bool isSingleBtnPressed = false;
	private bool isSettingBtnPressed = false;
	// Use this for initialization
	void Start () {
		loadingTime = 0;	
	}

	public void SingleBtnPressed (){
		if (GameController.loadingCompleted) {
						isSingleBtnPressed = true;
						GameController.StartMenuSound ();
						animator.SetBool ("isLoaded", false);
				}
	}

	public void MultiBtnPressed (){
		if (GameController.loadingCompleted) {
			isMultiBtnPressed = true;
			GameController.StartMenuSound ();
			animator.SetBool ("isLoaded", false);
		}
	}

	public void SettingBtnPressed (){
		if (GameController.loadingCompleted) {
			isSettingBtnPressed = true;
			GameController.StartMenuSound ();
			animator.SetBool ("isLoaded", false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameController.loadingCompleted) {
			controls.SetActive (true);
			loading.SetActive(false);			
			if(!isMultiBtnPressed && !isSingleBtnPressed && !isSettingBtnPressed)				
				animator.SetBool("isLoaded",true);
			
			// Time scale is global and PauseMenu sets it to 0, so it is forced back to 1 here.
			Time.timeScale = 1f;
			if(!GameController.isMenuMusicPlaying && !GameController.IsMusicOff)
						GameController.StartMenuMusic ();
		} else {
			
			loadingTime += Time.deltaTime;
			// Because loadingTime is not reset, dismissing the dialog brings it back next frame if
			// loading is still incomplete.
			if(loadingTime >60f)
					errorDiag.SetActive(true);
			controls.SetActive (false);
			loading.SetActive(true);
			animator.SetBool("isLoaded",false);
		}
	}

	public void ShowFacebookPage(){
		GameController.StartMenuSound ();
		Application.OpenURL ("fb://page/000000000000000");
	}
	public void LoadSinglePlayer () {

		GameController.game.isMultiplayer = false;
		Application.LoadLevel ("characterSelectScene");
	}

	public void LoadMultiplayer () {
		GameController.game.isMultiplayer = true;
		Application.LoadLevel ("characterSelectScene");
	}
	
	public void LoadSetting () {		
				Application.LoadLevel ("settingScene");
	}

	public void errorOkBtnPressed () {
		GameController.StartMenuSound ();
		errorDiag.SetActive (false);
		DataStore.LoadLocal ();
				
	}

	public void animCompletedCallback(){		
		// Checked in this order, so single player wins if several flags were set.
		if (isSingleBtnPressed)
						LoadSinglePlayer ();
				else if (isMultiBtnPressed)
						LoadMultiplayer ();
				else if (isSettingBtnPressed)
						LoadSetting ();
	}


}
