using UnityEngine;
using UnityEngine.UI;

public class PauseUIStats : MonoBehaviour
{

	public Text levelNameText;
	public Text distanceText;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Read every frame, so the text follows SceneController while shown.
		levelNameText.text = SceneController.scene.MapName;
		distanceText.text = SceneController.scene.PartName + " - " 
			+ SceneController.scene.runDistance.ToString() + " m";
	}
}
