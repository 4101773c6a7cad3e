using UnityEngine;

// #########################################
// This script shows FPS.
// If you want to hide, you can drag a script out of a object or delete this script.
// #########################################

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	// Update is called once per frame
	void Update ()
	{
		// This is an exponential moving average: each frame moves 10% toward the new frame time,
		// which smooths single-frame spikes.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI ()
	{
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();

		// Text height is 2% of screen height, rounded down by integer division; 1080 px gives a 21
		// px font.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
