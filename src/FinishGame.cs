using UnityEngine;

// ##################################################
// This script shows that the player has finished a level.
// ##################################################

public class FinishGame : MonoBehaviour
{
    // TriggerEnter2D
    void OnTriggerEnter2D(Collider2D col)
    {
    	// Single and multiplayer finish through different scene controllers. The marker disables
    	// itself so the finish runs once.
    	if (col.CompareTag("Player"))
    	{
    		SceneController.scene.FinishGame();
    		gameObject.SetActive(false);
    	}
        else if (col.CompareTag("MPPlayer"))
        {
            MPSceneController.scene.FinishGame();
    		gameObject.SetActive(false);
        }
    }
}
