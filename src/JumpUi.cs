/*
 * Forwards on-screen jump and slide presses to either the single-player Runner or the multiplayer
 * MPRunner.
 */
using UnityEngine;

public class JumpUi : MonoBehaviour {
	private Runner player;
	private MPRunner mPlayer;
	public bool isMultiplayer = false;
	/// <summary>
	/// Only the runner matching isMultiplayer is looked up, so changing the flag after Start leaves
	/// the other reference null.
	/// </summary>
	void Start () {
		if (!isMultiplayer)
			player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Runner> ();
		else
						mPlayer = GameObject.FindGameObjectWithTag ("MPPlayer").GetComponent<MPRunner> ();

	}
	
	public void Jump(){
		if (!isMultiplayer)
						player.JumpBtnDown ();
				else
						mPlayer.JumpBtnDown ();
	}

	public void Slide(){
		if (!isMultiplayer)
			player.SlideBtnDown ();
		else
			mPlayer.SlideBtnDown ();
	}

}
