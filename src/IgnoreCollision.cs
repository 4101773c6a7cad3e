/*
 * On start, tells the 2D physics engine to ignore contacts between each pair of the four assigned
 * colliders, six pairs in all.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour {

	public Collider2D col1, col2;
	public Collider2D col3, col4;
	// Use this for initialization
	void Start () {
		Physics2D.IgnoreCollision (col1, col2);
		Physics2D.IgnoreCollision (col1, col3);
		Physics2D.IgnoreCollision (col1, col4);
		Physics2D.IgnoreCollision (col2, col3);
		Physics2D.IgnoreCollision (col2, col4);
		Physics2D.IgnoreCollision (col3, col4);
	}
}
