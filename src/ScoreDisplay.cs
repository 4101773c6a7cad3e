using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// The Text is looked up every frame; the label shows coins collected in this run.
		Text coinText = this.GetComponent<Text> ();	
		coinText.text = SceneController.scene.coinCollected.ToString();
	}
}
