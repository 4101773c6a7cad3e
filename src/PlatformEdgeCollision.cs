/*
 * Makes the edge collider a trigger once something has overlapped it for colDelay seconds without
 * a break. The trigger callbacks count overlaps, and Update times them, resetting the timer
 * whenever the count drops to zero.
 */
using UnityEngine;

public class PlatformEdgeCollision : MonoBehaviour
{
	private Runner player;
	private EdgeCollider2D edge;
	private int colCount = 0; //collision amount
	private float colTimer = 0;
	private float colDelay = 3;
	
	// Use this for initialization
	void Start ()
	{
		edge = this.gameObject.GetComponent<EdgeCollider2D>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (colCount > 0) {
			colTimer += Time.deltaTime;
			
			if (colTimer >= colDelay) {
				edge.isTrigger = true;
			}
		} else {
			colTimer = 0;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		colCount++;
	}

	void OnTriggerExit2D(Collider2D col)
	{
		colCount--;
	}
}
