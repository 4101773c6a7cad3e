/*
 * Walks through the pet shop and the episode and level select screens, checking prices, purchases,
 * unlocks, star sprites and the scene each button opens. Screens are reached by loading their
 * scenes after Boot, and animation callbacks are called by hand to finish each transition.
 */
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void PetShop_BuyOnceWearAndGoOn()
	{
		Boot();
		GameController.TotalCoinCollected = 150;
		Load("characterSelectScene");
		PetShopNav shop = Scenes.shop;
		// The default Beagle is already owned, so it offers Next rather than Buy.
		Assert.Equal("Beagle", shop.itemNameTxt.text);
		Assert.False(shop.buyBtn.activeSelf);
		Assert.True(shop.nextBtn.activeSelf);

		// The button only sets the NextPet flag; the callback then shows the unowned Chocolate at
		// 100, which hides Next.
		shop.nextItemBtnPressed();
		Assert.True(shop.anim.GetBool("NextPet"));
		shop.AnimNextPetCallBack();
		Assert.Equal("Chocolate", shop.itemNameTxt.text);
		Assert.Equal("100", shop.priceTxt.text);
		Assert.False(shop.nextBtn.activeSelf);

		// The second press must charge nothing: 150 minus 100 leaves 50, and the owned pet brings
		// Next back and becomes the avatar's texture after a frame.
		shop.buyBtnPressed();
		shop.buyBtnPressed();
		Assert.Equal(50, GameController.TotalCoinCollected);
		Assert.False(shop.buyBtn.activeSelf);
		Assert.True(shop.nextBtn.activeSelf);
		Host.Frame();
		Assert.Same(Game.puppyColors[1], Scenes.avatar.material.GetTexture("_MainTex"));

		shop.nextBtnPressed();
		shop.AnimExitCallBack();
		Host.Frame();
		Assert.Equal("episodeSelectScene", ActiveScene);
	}

	[Fact]
	public void PetShop_NotEnoughCoinsBuysNothing()
	{
		Boot();
		// One coin short of the 80 the first cloth costs, so buying leaves coins and owned items
		// unchanged and keeps Buy showing.
		GameController.TotalCoinCollected = 79;
		Load("characterSelectScene");
		Scenes.shop.clothsBtnPressed();
		Scenes.shop.nextItemBtnPressed();
		Scenes.shop.buyBtnPressed();
		Assert.Equal("80", Scenes.shop.priceTxt.text);
		Assert.True(Scenes.shop.buyBtn.activeSelf);
		Assert.False(Scenes.shop.nextBtn.activeSelf);
		Assert.Equal(79, GameController.TotalCoinCollected);
		Assert.Empty(DataStore.saveGame.itemPs);
	}

	/// <summary>
	/// The first 'on' stars must show starOn and the rest must not; with on = 2, stars 1 and 2 are
	/// on and star 3 is off.
	/// </summary>
	static void AssertStars(GameObject star1, GameObject star2, GameObject star3, int on)
	{
		Assert.Equal(on > 0, star1.GetComponent<Image>().sprite == Scenes.starOn);
		Assert.Equal(on > 1, star2.GetComponent<Image>().sprite == Scenes.starOn);
		Assert.Equal(on > 2, star3.GetComponent<Image>().sprite == Scenes.starOn);
	}

	[Fact]
	public void EpisodeAndLevelSelect_PartUnlocksAfterTheLevelBefore()
	{
		Boot();
		Load("episodeSelectScene");
		// Part 1 and the park map start locked; level 1 done with 2 stars unlocks part 1 after a
		// frame, and episode 1 done with 3 stars unlocks the park on the next load.
		StarMap park = Scenes.Map(2);
		StarPart second = Scenes.Part(1);
		Host.Frame();
		Assert.True(Scenes.part.button.activeSelf);
		Assert.False(Scenes.part.star1.activeSelf);
		Assert.False(second.button.activeSelf);
		Assert.True(park.locked.activeSelf);

		GameController.setLevelSave(new DataStore.Level { levelNum = 1, isCompleted = true, stars = 2 });
		GameController.LastCompletedLevel = 1;
		GameController.setEpisodeSave(new DataStore.Episode { episodeNum = 1, isCompleted = true, stars = 3 });
		Host.Frame();
		Assert.True(second.button.activeSelf);
		AssertStars(Scenes.part.star1, Scenes.part.star2, Scenes.part.star3, 2);

		Load("episodeSelectScene");
		StarMap city = Scenes.Map(1);
		park = Scenes.Map(2);
		Host.Frame();
		AssertStars(city.star1, city.star2, city.star3, 3);
		Assert.True(park.button.activeSelf);

		Scenes.select.LevelBtnPressed(1);
		Host.Frame();
		Assert.Equal("tutorial2Scene", ActiveScene);
	}

	[Fact]
	public void LevelSelect_ChosenEpisodeAndPassedTutorial()
	{
		Boot();
		GameController.IsTutorial1Passed = true;
		Load("episodeSelectScene");
		// Buttons count from zero: level 0 with tutorial 1 passed opens city1Scene, and level 2 of
		// map 2 opens park3Scene.
		Scenes.select.LevelBtnPressed(0);
		Host.Frame();
		Assert.Equal("city1Scene", ActiveScene);

		Load("episodeSelectScene");
		Scenes.select.MapBtnPressed(2);
		Scenes.select.LevelBtnPressed(2);
		Host.Frame();
		Assert.Equal("park3Scene", ActiveScene);
	}

	[Fact]
	public void Tutorials()
	{
		Boot();
		// Level 5 first opens its tutorial; passing it sets the flag, opens city5Scene and unlocks
		// the beginner achievement at 100.
		Assert.Equal("tutorial5Scene", GameController.EpisodeConst.getLevelScene(5));
		Obj("Tutorial").AddComponent<tutorialScript>().Tutorial5Passed();
		Host.Frame();
		Assert.True(GameController.IsTutorial5Passed);
		Assert.Equal("city5Scene", ActiveScene);
		Assert.Equal(100, NativeClient.Achievements["ACHIEVEMENT_BEGINNER_ID"]);
	}
}
