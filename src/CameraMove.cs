using UnityEngine;

// #################################################
// This script makes the camera automatically move in the single player mode.
// Caution: You must set this script to the Main Camera object
//          if you set target to CamStop script, the camera will stop
// #################################################

public class CameraMove : MonoBehaviour
{
	public Transform target;						// The character
	public Transform building;						// Building Layer1
	public Transform layer2;						// Layer 2
	public Transform layer3;						// Layer 3
	public Transform layer4;						// Layer 4
	public float buildingPL = 0.5f;					// Building Parallax Level
	public float layer2PL = 0;						// Layer 2 Parallax Level
	public float layer3PL = 0;						// Layer 3 Parallax Level
	public float layer4PL = 0;						// Layer 4 Parallax Level
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void LateUpdate ()
	{
		// This runs in LateUpdate so the runner has already moved this frame.
		if (target && !SceneController.scene.isCamStop)
		{
			Vector3 viewPos = GetComponent<Camera>().WorldToViewportPoint(target.position);
			// Delta is the runner's offset from the world point a quarter of the view in from the
			// lower left. Only x is applied, so the runner is held at 25% of the screen width
			// while the camera's height stays put.
			Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.25f, 0.25f, viewPos.z));
			transform.position = new Vector3(transform.position.x + delta.x, transform.position.y, transform.position.z);
			
			if (building != null)
			{
				// Each layer moves by a fraction of the camera step. With buildingPL 0.5 and a
				// 4-unit step, the buildings shift 2 units and seem to drift back at half speed. A
				// level of 0 leaves a layer fixed in the world.
				building.position = new Vector3(building.position.x + delta.x * buildingPL, building.position.y, building.position.z);
			}
			
			if (layer2 != null)
			{
				layer2.position = new Vector3(layer2.position.x + delta.x * layer2PL, layer2.position.y, layer2.position.z);
			}
			
			if (layer3 != null)
			{
				layer3.position = new Vector3(layer3.position.x + delta.x * layer3PL, layer3.position.y, layer3.position.z);
			}
			
			if (layer4 != null)
			{
				layer4.position = new Vector3(layer4.position.x + delta.x * layer4PL, layer4.position.y, layer4.position.z);
			}
		}
	}
}
