using UnityEngine;

// ##########################################
// This script shows that you 'get or collect' the coin.
// - You must set 'value' when you place a coin.

// To use coins:
// - Place an empty object
// - Attach an emitter and set one to three particles. You can also the "Sparkle" effect.
//   (Standard Assets > Particle Systems > Prefabs)
// - Attach "Coin" script.
// ##########################################

public class Coin : MonoBehaviour
{
	/// <summary>
	/// This is found once in Start by tag and stays null when nothing is tagged Player.
	/// </summary>
	private Runner player;					// Player object
	private bool isMagnet;					// if player takes magnet, a coin moves to the player
	public int value = 1;					// how much coins when player takes a coin
	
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
    	// This uses the Runner found at Start, not the colliding object, so player must not be
    	// null here.
    	if (col.CompareTag("Player"))
    	{
    		// add the coin value to the player's coins
    		player.CollectedCoin(value);
    		
    		// The coin is deactivated rather than destroyed, and a second trigger can't count it
    		// again.
    		gameObject.SetActive(false);
    	}
    	else if (col.CompareTag("Magnet"))
    	{
    		// Nothing here ever resets the magnet flag, so the coin keeps homing until it is
    		// collected.
    		isMagnet = true;
    	}
        else if (col.CompareTag("AniStart"))
        {
            // The coin needs an Animator; these markers only switch it on and off.
            gameObject.GetComponent<Animator>().enabled = true;
        }
        else if (col.CompareTag("AniStop"))
        {
            gameObject.GetComponent<Animator>().enabled = false;
        }
        else if (col.CompareTag("MPPlayer"))
        {
            col.gameObject.GetComponent<MPRunner>().CollectedCoin(value);
            gameObject.SetActive(false);
        }
        else if (col.CompareTag("MPGuest"))
        {
            col.gameObject.GetComponent<MPGuestRunner>().CollectedCoin(value);
            gameObject.SetActive(false);
        }
    }
    
    void Update ()
    {
    	// The coin moves at most 15 units per second, about 0.25 units per frame at 60 fps. It
    	// only ever follows the single-player Runner.
    	if (isMagnet && player != null)
    	{
    		// magnet action
    		transform.position = Vector3.MoveTowards(transform.position, player.transform.position, Time.deltaTime * 15);
    	}
    }
}
