/*
 * Shows this renderer only while the Player runner's health fraction is above barNum/totalBar.
 */
using UnityEngine;

public class HealthDisplay : MonoBehaviour {
	private Runner player;
	private Renderer rend;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Runner> ();
		rend = gameObject.GetComponent<Renderer> ();
	}
	public int totalBar = 2;
	public int barNum = 2;
	void Update () {		

		// With totalBar 2 and barNum 1, health 3 of 4 gives 0.75 > 0.5, so this bar stays visible.
		if (((float)player.curHealth / (float)player.maxHealth) > ((float)barNum / (float)totalBar))
						rend.enabled = true;
		else
						rend.enabled = false;
	}
}
