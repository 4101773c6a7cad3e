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
    /// Saves and reloads on demand from the settings screen.
    /// </summary>
    public void TestSaveBtnPressed() {
        GameController.saveData();
    }

    public void TestLoadBtnPressed() {
        DataStore.LoadCloud();
    }
}
