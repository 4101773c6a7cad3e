using UnityEngine;

// ###########################################
// This script make a dolphin jump.
// Player weapon's radius must be less than 6.5.
// ###########################################

public class DolphinJump : MonoBehaviour
{
	public Animator fishAnim;			// Animation that dolphin jump

	// TriggerEnter2D
    void OnTriggerEnter2D(Collider2D col)
    {
    	if (col.CompareTag("Player") || col.CompareTag("MPPlayer") || col.CompareTag("MPGuest"))
    	{
    		// The animator is optional; any of the three runner tags fires the jump.
    		if (fishAnim != null)
    		{
    		    fishAnim.SetTrigger("Jump");
    		}
    	}
    }
}
