using UnityEngine;

// ###############################################
// This script makes the camera stop in the single player mode.
// Caution: if you use this script, the camera must also move using "CameraMove.cs"
// ###############################################

public class CamStop : MonoBehaviour
{
    // TriggerEnter2D
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") || col.CompareTag("MPPlayer"))
        {
            // Stop the camera
            SceneController.scene.isCamStop = true;
            // The marker disables itself so the stop is set once. Nothing here clears isCamStop,
            // so the camera stays stopped.
            gameObject.SetActive(false);
        }
    }
}
