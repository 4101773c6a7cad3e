/*
 * Shows live race standings. Start copies the roster once. Each frame the copy is sorted by
 * position.x with the largest first, leavers are removed, and the labels read "1.Name", "2.Name"
 * and so on, with unused labels blanked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class PositionHUDScript : MonoBehaviour
{
	
	public Text[] nameTxt;
	private MultiplayerController mpc;
	private List<MultiplayerController.MPlayer> sortList = new List<MultiplayerController.MPlayer>();
	
	// Use this for initialization
	void Start ()
	{
		mpc = MultiplayerController.mpc;
		sortList.Clear();
		foreach(var p in mpc.players){
			sortList.Add(p);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//sort list
		sortList.Sort(delegate(MultiplayerController.MPlayer x, MultiplayerController.MPlayer y) {
			return x.position.x.CompareTo(y.position.x);
		});
		// An ascending sort followed by Reverse puts the leader first. For example, x values of
		// 10, 30 and 20 become 30, 20, 10.
		sortList.Reverse();


		// remove leaved players
		sortList.RemoveAll(p => p.isLeave);

		for (int i = 0; i < nameTxt.Length; i++) {
			if (i < sortList.Count) {
				nameTxt[i].text = (i+1).ToString() + "." + sortList[i].displayName;
			} else {
				nameTxt[i].text = string.Empty;
			}
		}
		
		
	}
}
