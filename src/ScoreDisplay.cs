using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// The Text is looked up every frame; the label shows coins collected in this run.
		Text TextMap = this.GetComponent<Text> ();	
		TextMap.text = SceneController.scene.coinCollected.ToString();
	}
}
