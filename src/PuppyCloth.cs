/*
 * Keeps the local puppy's material in step with the look chosen in GameController. Update compares
 * the three stored indices with the current ones and reapplies textures only when one changes.
 * Each index sets one texture slot, and an index past its array's end leaves that slot unchanged.
 */
using UnityEngine;

public class PuppyCloth : MonoBehaviour {
	private int colorSelected = 0;
	private int clothSelected = 0;
	private int collarSelected = 0;

	private Material material;
	
	// Use this for initialization
	void Start () {
		// Renderer.material gives this renderer its own material instance, so these texture
		// changes don't reach other objects that share the material.
		material = this.gameObject.GetComponent<Renderer>().material;

		setTexture();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.game.puppyColor != colorSelected ||
		   GameController.game.puppyCloth != clothSelected ||
		   GameController.game.puppyCollar != collarSelected)
		{
			colorSelected = GameController.game.puppyColor;
			clothSelected = GameController.game.puppyCloth;
			collarSelected = GameController.game.puppyCollar;
			
			setTexture();
		}
	}
	
	void setTexture()
	{
		if(colorSelected < GameController.game.puppyColors.Length)
		{
			material.SetTexture("_MainTex", GameController.game.puppyColors[colorSelected]);
		}
		
		if(clothSelected < GameController.game.puppyCloths.Length)
		{
			material.SetTexture("_Overlay1Tex", GameController.game.puppyCloths[clothSelected]);
		}
		
		if(collarSelected < GameController.game.puppyCollars.Length)
		{
			material.SetTexture("_Overlay2Tex", GameController.game.puppyCollars[collarSelected]);
		}
	}
}
