using UnityEngine;

// ###########################################
// This script makes the player lose 50% HP on colliding the object.
// ###########################################

public class Blocker : MonoBehaviour
{
	public int damage = 50;

	// Use this for initialization
	void Start ()
	{
		
	}

    // TriggerEnter2D
    void OnTriggerEnter2D(Collider2D col)
    {
        // Each tag implies a component: a collider tagged Player must carry Runner, MPPlayer must
        // carry MPRunner, and MPGuest must carry MPGuestRunner.
        if (col.CompareTag("Player"))
        {
            col.gameObject.GetComponent<Runner>().Damage(damage);
        }
        else if (col.CompareTag("MPPlayer"))
        {
            col.gameObject.GetComponent<MPRunner>().Damage(damage);
        }
        else if (col.CompareTag("MPGuest"))
        {
            col.gameObject.GetComponent<MPGuestRunner>().Damage(damage);
        }
    }
}
