/*
 * A platform that makes one trip when a collider tagged Player, MPPlayer or MPGuest enters its
 * trigger. It slides from its start position to the position of destPlatform, which only marks the
 * target and is hidden at start. edgeCol is shown during the slide and hidden when it ends, and
 * the platform never moves back.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {

	public GameObject destPlatform;
	public GameObject edgeCol;
	public float Speed =2.7F;
	
	private Vector3 destPos;
	private Vector3 startPos;
	private float progress;
	private bool isMoving;
	private bool isCompleted;
	// Use this for initialization
	void Start () {
		isMoving = false;
		isCompleted = false;
		if (destPlatform != null) {
			destPos = destPlatform.transform.position;
		}
		startPos = gameObject.transform.position;
		if(destPlatform!=null){
            destPlatform.SetActive (false);
        }
		edgeCol.SetActive (false);

		progress = 0.0F;
	}
	
	// Update is called once per frame
	void Update () {
		if (isMoving) {			
			// Speed is the trip time in seconds, not a rate: with 2.7, progress rises by
			// deltaTime/2.7 and reaches 1 after about 2.7 seconds.
			progress += Time.deltaTime/Speed;
			gameObject.transform.position = Vector3.Lerp(startPos, destPos, progress);			             
			if(progress >= 1.0F){
				isCompleted = true;
				isMoving = false;
				edgeCol.SetActive(false);
			}
		
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.CompareTag ("Player") || col.CompareTag ("MPPlayer") || col.CompareTag ("MPGuest")){
			if(!isCompleted){
				isMoving = true;
				edgeCol.SetActive(true);
			}
		}
	}
}
