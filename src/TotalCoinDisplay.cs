using UnityEngine;
using UnityEngine.UI;

public class TotalCoinDisplay : MonoBehaviour {
    private Text coinText;
	// Use this for initialization
	void Start () {
        coinText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Rewritten every frame so coin changes show at once.
        coinText.text = GameController.TotalCoinCollected + "";
	}
}
