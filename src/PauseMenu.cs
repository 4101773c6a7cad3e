/*
 * Pauses and resumes play from the Pause input or UI buttons. SetPause swaps the pause panel for
 * the in-game buttons, sets the global time scale to 0 or 1, and pauses or resumes music through
 * GameController.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	public GameObject pauseUI;
	public GameObject pauseBtn;
	public GameObject jumpBtn;
	public GameObject slideBtn;
	public GameObject confirmUI;
	public Animator animCount;
	private bool paused = false;

	
	// Use this for initialization
	void Start () {		
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Update still runs at time scale 0, so this input can also unpause.
		if(Input.GetButtonDown("Pause"))
			SetPause(!paused);
	}

	public void Resume () {
		GameController.StartMenuSound ();
		SetPause (false);
	}

	public void Pause () {
		GameController.StartMenuSound ();
		SetPause (true);
	}

	public void Restart () {
		// Unpausing first matters because the time scale carries over into the reloaded scene.
		SetPause (false);
		Application.LoadLevel (Application.loadedLevel);
		
	}

	public void LoadMainMenu () {
		GameController.StartMenuSound ();
				Time.timeScale = 1f;
				Application.LoadLevel ("mainMenuScene");//to mainMenuScene
	}

	/// <summary>
	/// Swaps the pause panel for the confirm panel; ShowPause swaps them back.
	/// </summary>
	public void ShowConfirm () {
		GameController.StartMenuSound ();
		pauseUI.SetActive (false);
		confirmUI.SetActive (true);
	}

	public void ShowPause () {
		GameController.StartMenuSound ();
		confirmUI.SetActive (false);
		pauseUI.SetActive (true);
	}

	private void SetPause(bool value){		
		paused = value;
		if(paused)
			{
				pauseUI.SetActive(true);
				pauseBtn.SetActive(false);
				jumpBtn.SetActive(false);
				slideBtn.SetActive(false);
				Time.timeScale = 0f;				
				// PauseMusic and ResumeMusic do nothing when music is turned off.
				GameController.PauseMusic ();
			}else{
				pauseUI.SetActive(false);
				pauseBtn.SetActive(true);
				jumpBtn.SetActive(true);
				slideBtn.SetActive(true);
				Time.timeScale = 1f;
				GameController.ResumeMusic ();
			}
	}
	
}
