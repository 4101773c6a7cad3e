/*
 * Damages a runner that touches this trigger unless it is crouching. The single-player runner is
 * found once by tag at start; multiplayer runners are read from the colliding object. Rocket mode
 * blocks the damage: the single-player rocket timer is cut to 50, and a multiplayer runner without
 * a shield has its rocket ended.
 */
using UnityEngine;

// ###############################################
// This script makes the player lose HP is 50% (this value can be changed) on colliding the object 
// if the player status is not Crouch.
// ###############################################

public class CrouchBlocker : MonoBehaviour
{
	private Runner player;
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
    		if (!player.isRocket)
    		{
    			if (!player.isCrouch)
    			{
    				player.Damage(damage);
    			}
    		}
    		else
    		{
    			// This caps the timer rather than resetting it. A timer at 120 becomes 50, and one
    			// at 30 stays at 30.
    			if (player.rocketTimer > 50)
    			{
    				player.rocketTimer = 50;
    			}
    		}
    	}
        else if (col.CompareTag("MPPlayer"))
        {
            MPRunner tp = col.gameObject.GetComponent<MPRunner>();
            if (!tp.isRocket)
    		{
    			if (!tp.isCrouch)
    			{
    				tp.Damage(damage);
    			}
    		}
    		else
    		{
    			if (!tp.isShield)
    			{
    			    tp.EndRocket();
    			}
    		}
        }
        else if (col.CompareTag("MPGuest"))
        {
            MPGuestRunner tp = col.gameObject.GetComponent<MPGuestRunner>();
            if (!tp.isRocket)
    		{
    			if (!tp.isCrouch)
    			{
    				tp.Damage(damage);
    			}
    		}
    		else
    		{
    			if (!tp.isShield)
    			{
    			    tp.EndRocket();
    			}
    		}
        }
    }
}
