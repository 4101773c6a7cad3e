/*
 * Drives the pet shop screen, where the player steps through pet color, collar and cloth indexes
 * stored on the shared GameController instance and buys unowned items with coins. Each select
 * method redraws one category: the tab sprites, item name, prev/next arrows, price and buy button.
 * updateNextBtn enables leaving forward only once all three chosen items are owned. Pet changes
 * and exits go through the Animator: buttons set triggers or clear isLoaded, and the callbacks
 * change the index or load a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PetShopNav : MonoBehaviour {	

	/// <summary>
	/// The integer value of a category is passed to GameController as its id when buying and
	/// checking purchases, so the member order counts.
	/// </summary>
	public enum Category{ Pets, Collars, Cloths};
	public Text priceTxt;
	public GameObject buyBtn;
	public GameObject petsBtn, collarsBtn, clothsBtn, nextBtn, nextItemBtn, prevItemBtn;
	public Text itemNameTxt;
	public Sprite normalBtn, selectedBtn;
	public Animator anim;

	private Category currentCategory;
	private Image petImg, collarImg, clothImg;

    private GameController game;

	/// <summary>
	/// Which exit was requested; AnimExitCallBack reads them, and back wins if both are set.
	/// </summary>
	private bool isNextBtnPressed = false, isBackBtnPressed = false;


	void Start () {
		petImg = petsBtn.GetComponent<Image>();
		collarImg = collarsBtn.GetComponent<Image>();
		clothImg = clothsBtn.GetComponent<Image>();
        game = GameController.game;

		anim.SetBool ("isLoaded", true);

		selectPetsCategory ();

        GameController.PreLoadAds();
	}

	void Update () {
	
	}

	public void petsBtnPressed(){
		selectPetsCategory ();
        GameController.StartMenuSound();
	}

	public void collarBtnPressed(){
		selectCollarsCategory ();
        GameController.StartMenuSound();
    }

	public void clothsBtnPressed(){
		selectClothsCategory ();
        GameController.StartMenuSound();
    }

	/// <summary>
	/// With 4 colors, index 0 hides the prev arrow and index 3 hides next. The buy button and price
	/// show only when the item is not owned. The index must be valid for the name and price arrays.
	/// </summary>
	public void selectPetsCategory(){
		currentCategory = Category.Pets;

		petImg.sprite = selectedBtn;
		collarImg.sprite = normalBtn;
		clothImg.sprite = normalBtn;

		itemNameTxt.text = game.puppyColorNames [game.puppyColor];

		if (game.puppyColor > 0) {
			prevItemBtn.SetActive (true);
		} else {
			prevItemBtn.SetActive (false);
		}

		if (game.puppyColor < game.puppyColors.Length-1) {
			nextItemBtn.SetActive (true);
		} else {
			nextItemBtn.SetActive (false);
		}

		if (isOwned (Category.Pets, game.puppyColor)) {
			buyBtn.SetActive (false);
		} else {
			buyBtn.SetActive (true);
			priceTxt.text = "" + game.puppyColorPrices [game.puppyColor];
		}

		updateNextBtn ();
	}

	/// <summary>
	/// Same layout as selectPetsCategory, reading the collar arrays and index.
	/// </summary>
	public void selectCollarsCategory(){
		currentCategory = Category.Collars;

		petImg.sprite = normalBtn;
		collarImg.sprite = selectedBtn;
		clothImg.sprite = normalBtn;

        itemNameTxt.text = game.puppyCollarNames [game.puppyCollar];

		if (game.puppyCollar > 0) {
			prevItemBtn.SetActive (true);
		} else {
			prevItemBtn.SetActive (false);
		}

		if (game.puppyCollar < game.puppyCollars.Length-1) {
			nextItemBtn.SetActive (true);
		} else {
			nextItemBtn.SetActive (false);
		}

		if (isOwned (Category.Collars, game.puppyCollar)) {
			buyBtn.SetActive (false);
		} else {
			buyBtn.SetActive (true);
			priceTxt.text =""+ game.puppyCollarPrices [game.puppyCollar];
		}

		updateNextBtn ();
	}

	/// <summary>
	/// Same layout as selectPetsCategory, reading the cloth arrays and index.
	/// </summary>
	public void selectClothsCategory(){
		currentCategory = Category.Cloths;

		petImg.sprite = normalBtn;
		collarImg.sprite = normalBtn;
		clothImg.sprite = selectedBtn;

        itemNameTxt.text = game.puppyClothNames [game.puppyCloth];

		if (game.puppyCloth > 0) {
			prevItemBtn.SetActive (true);
		} else {
			prevItemBtn.SetActive (false);
		}

		if (game.puppyCloth < game.puppyCloths.Length-1) {
			nextItemBtn.SetActive (true);
		} else {
			nextItemBtn.SetActive (false);
		}

		if (isOwned (Category.Cloths, game.puppyCloth)) {
			buyBtn.SetActive (false);
		} else {
			buyBtn.SetActive (true);
			priceTxt.text =""+ game.puppyClothPrices [game.puppyCloth];
		}

		updateNextBtn ();
	}

	/// <summary>
	/// Pets do not change the index here; the NextPet trigger plays an animation, and
	/// AnimNextPetCallBack increments puppyColor afterwards. Collars and cloths step at once with
	/// no bound check, so the index stays in range only because the arrow is hidden at the last
	/// item.
	/// </summary>
	public void nextItemBtnPressed(){
		switch (currentCategory) {
		case Category.Pets:
            if (game.puppyColor < game.puppyColors.Length - 1) {
				// When stepping onto the last color, the next arrow is hidden at once, so it
				// cannot be pressed again while the animation plays.
				if(game.puppyColor == game.puppyColors.Length - 2){
					nextItemBtn.SetActive(false);
				}
				anim.SetTrigger ("NextPet");
			}		
			break;
		case Category.Collars:
            game.puppyCollar++;
			selectCollarsCategory();			
			break;
		case Category.Cloths:
            game.puppyCloth++;
			selectClothsCategory();			
			break;
		}
        GameController.StartMenuSound();
    }

	public void prevItemBtnPressed(){
		switch (currentCategory) {
		case Category.Pets:
            // This test passes for any valid index; the guard at 0 is the prev arrow being hidden.
            // At index 1 the step lands on 0, so the arrow is hidden now.
            if (game.puppyColor >= 0) {
				if(game.puppyColor == 1){
					prevItemBtn.SetActive(false);
				}
				anim.SetTrigger ("PrevPet");
			}		
			break;
		case Category.Collars:
            game.puppyCollar--;
			selectCollarsCategory();			
			break;
		case Category.Cloths:
            game.puppyCloth--;
			selectClothsCategory();			
			break;
		}
        GameController.StartMenuSound();
    }

	/// <summary>
	/// Only records the request; the scene load happens in AnimExitCallBack.
	/// </summary>
	public void nextBtnPressed(){
        GameController.StartMenuSound();
		isNextBtnPressed = true;
		anim.SetBool ("isLoaded", false);
	}

	void LoadNextScene(){
        if (game.isMultiplayer)
        {
            SceneManager.LoadScene("multiplayerSelectScene");
        }
        else
        {
		    SceneManager.LoadScene("episodeSelectScene");
        }
	}

	/// <summary>
	/// Sends the category id, item index, a name and a price to buyItemPinCoins. The category is
	/// redrawn only on success, which hides the buy button and may enable next. Pets pass their
	/// puppyColorPNames entry, while collars and cloths pass their display names.
	/// </summary>
	public void buyBtnPressed(){
		bool isBuyCompleted = false;
		switch (currentCategory) {
		case Category.Pets:
            isBuyCompleted = GameController.buyItemPinCoins((int)currentCategory, game.puppyColor,
                    game.puppyColorPNames[game.puppyColor],game.puppyColorPrices[game.puppyColor]);
			if(isBuyCompleted){
				selectPetsCategory();
			}
			break;
		case Category.Collars:
            isBuyCompleted = GameController.buyItemPinCoins((int)currentCategory, game.puppyCollar,
                    game.puppyCollarNames[game.puppyCollar],game.puppyCollarPrices[game.puppyCollar]);
			if(isBuyCompleted){
				selectCollarsCategory();
			}
			break;
		case Category.Cloths:
            isBuyCompleted = GameController.buyItemPinCoins((int)currentCategory, game.puppyCloth,
                    game.puppyClothNames[game.puppyCloth],game.puppyClothPrices[game.puppyCloth]);
			if(isBuyCompleted){
				selectClothsCategory();
			}
			break;
		}
        GameController.StartMenuSound();
	}

	public void backBtnPressed(){
        GameController.StartMenuSound();
		isBackBtnPressed = true;
		anim.SetBool ("isLoaded", false);
	}

	void LoadMainMenu(){
		SceneManager.LoadScene("mainMenuScene");
	}

	/// <summary>
	/// An item priced 0 counts as owned without asking GameController, so free items need no
	/// purchase record. Any other price defers to checkWasPurchased with the category id and index.
	/// The final false is reached only for a value outside the three categories.
	/// </summary>
	private bool isOwned(Category cat, int item){
		switch (cat) {
		case Category.Pets:
            if (game.puppyColorPrices[item] == 0) {
				return true;
			}
			return GameController.checkWasPurchased((int)cat, item);
		case Category.Collars:
            if (game.puppyCollarPrices[item] == 0) {
				return true;
			}
			return GameController.checkWasPurchased((int)cat, item);
		case Category.Cloths:
            if (game.puppyClothPrices[item] == 0) {
				return true;
			}
			return GameController.checkWasPurchased((int)cat, item);
		}
		return false;
	}

	/// <summary>
	/// For example, a free pet and collar with an unbought cloth keep next hidden.
	/// </summary>
	private void updateNextBtn(){
		bool isPetOwned = isOwned(Category.Pets, game.puppyColor);
		bool isCollarOwned = isOwned(Category.Collars, game.puppyCollar);
		bool isClothsOwned = isOwned(Category.Cloths, game.puppyCloth);

		if (isPetOwned && isCollarOwned && isClothsOwned) {
			nextBtn.SetActive (true);
		} else {
			nextBtn.SetActive (false);
		}
	}

	/// <summary>
	/// Does nothing unless the back or next button has set its flag.
	/// </summary>
	public void AnimExitCallBack(){
		if (isBackBtnPressed) {
			LoadMainMenu ();
		}else if(isNextBtnPressed){
			LoadNextScene ();
		}
	}

	/// <summary>
	/// The pet index changes only here, after the animation, and the redraw also resets the arrows
	/// and buy button.
	/// </summary>
	public void AnimPrevPetCallBack(){
        game.puppyColor--;
		selectPetsCategory();
	}

	public void AnimNextPetCallBack(){
        game.puppyColor++;
		selectPetsCategory();
	}
}
