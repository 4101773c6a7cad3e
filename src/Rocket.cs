/*
 * Rocket pickup that starts the rocket on whichever runner touches it and then hides itself. The
 * local player's Runner is found once by the Player tag in Start; the multiplayer player and the
 * guest use the touching collider's own component.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    Runner player;

    // Use this for initialization
    void Start()
    {
        GameObject pObj = GameObject.FindGameObjectWithTag("Player");

        if (pObj != null)
        {
            this.player = pObj.GetComponent<Runner>();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // The local player uses the Runner cached in Start, not a component read from the
            // collider.
            this.player.StartRocket();
            this.gameObject.SetActive(false);
        }
        else if (col.CompareTag("MPPlayer"))
        {
            this.gameObject.SetActive(false);
            col.gameObject.GetComponent<MPRunner>().StartRocket();
        }
        else if (col.CompareTag("MPGuest"))
        {
            this.gameObject.SetActive(false);
            col.gameObject.GetComponent<MPGuestRunner>().StartRocket();
        }
    }

}
