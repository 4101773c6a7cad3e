using UnityEngine;

public class SettingNav : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log("PlayedTime: "+DataStore.saveGame.totalPlayTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each navigation plays the menu sound before the scene changes.
	/// </summary>
	public void BackBtnPressed(){
        GameController.StartMenuSound();
		Application.LoadLevel ("mainMenuScene");
	}

    public void CreditBackBtnPressed(){
        GameController.StartMenuSound();
        Application.LoadLevel ("settingScene");
    }

    public void ShowCredit(){
        GameController.StartMenuSound();
        Application.LoadLevel ("creditScene");
    }

    /// <summary>
    /// Saves and reloads on demand from the settings screen; saving adds no run to the totals.
    /// </summary>
    public void TestSaveBtnPressed() {
        DataStore.SaveLocal();
        if (DataStore.isSignIn) {
            DataStore.SaveCloud();
        }
    }

    public void TestLoadBtnPressed() {
        DataStore.LoadCloud();
    }
}
