using UnityEngine;

// ############################################
// This script makes the player lose 50% HP on colliding the object.
// - deadly
//   true: lose HP and become not skate
//   false: lose 50% HP but no effect on skate
// ############################################

public class FloorTrap : MonoBehaviour
{
	private Runner player;				// Player object
	public bool deadly;					// Deadly?
	public int damage = 50;
	
	// Use this for initialization
	void Start ()
	{
     	GameObject pObj = GameObject.FindGameObjectWithTag("Player");
        if (pObj != null)
        {
        	player = pObj.GetComponent<Runner>();
        }
	}
	
    // TriggerEnter2D
    void OnTriggerEnter2D(Collider2D col)
    {
    	if (col.CompareTag("Player"))
    	{
    		// A deadly trap ends skating through the runner's own end before the check below, so
    		// the single-player runner always takes damage.
    		if (deadly && player.isSkate)
    		{
    			player.skateTimer = 0;
    			player.EndSkate();
    		}
    		
    		if (!player.isSkate)
    		{
    			player.Damage(damage);
    		}
    		else
    		{
    			// A skating runner takes no damage, but its remaining skate time is cut to at most
    			// 40.
    			if (player.skateTimer > 40)
    			{
    				player.skateTimer = 40;
    			}
    		}
    	}
        else if (col.CompareTag("MPPlayer"))
        {
            MPRunner tp = col.gameObject.GetComponent<MPRunner>();
            // In multiplayer a rocket passes over untouched. Skating ends the skate without
            // damage, whether or not the trap is deadly.
            if (!tp.isRocket)
    		{
    			if (!tp.isSkate)
    			{
    				tp.Damage(damage);
    			}
    			else
    			{
    			    tp.EndSkate();
    			}
    		}
        }
        else if (col.CompareTag("MPGuest"))
        {
            MPGuestRunner tp = col.gameObject.GetComponent<MPGuestRunner>();
            if (!tp.isRocket)
    		{
    			if (!tp.isSkate)
    			{
    				tp.Damage(damage);
    			}
    			else
    			{
    			    tp.EndSkate();
    			}
    		}
        }
    }
}
