/*
 * Random power-up box that every touch by a tagged runner hides. The local player gets a skate or
 * a rocket, a multiplayer player a shield, skate or rocket, and a multiplayer guest nothing. The
 * local Runner is looked up once by the Player tag in Start and used instead of the collider's
 * component.
 */
using UnityEngine;

public class RedBox : MonoBehaviour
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
            // Integer Random.Range excludes its upper bound, so value is 2 (skate) or 3 (rocket)
            // for the local player.
            int value = Random.Range(2, 4);
            switch (value)
            {
                case 1:
                    break;
                case 2:
                    this.player.StartSkate();
                    break;
                case 3:
                    this.player.StartRocket();
                    break;
            }
            this.gameObject.SetActive(false);
        }
        else if (col.CompareTag("MPPlayer"))
        {
            this.gameObject.SetActive(false);

            // Here value is 1, 2 or 3, so the multiplayer player can also receive a shield.
            int value = Random.Range(1, 4);

            switch (value)
            {
                case 1:
                    col.gameObject.GetComponent<MPRunner>().StartShield();
                    break;
                case 2:
                    col.gameObject.GetComponent<MPRunner>().StartSkate();
                    break;
                case 3:
                    col.gameObject.GetComponent<MPRunner>().StartRocket();
                    break;
            }
        }
        else if (col.CompareTag("MPGuest"))
        {
            this.gameObject.SetActive(false);
        }
    }
}
