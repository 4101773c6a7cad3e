/*
 * Walks one fixed route through the game in Unity's place. Each scene load prints the scene's name
 * and builds that scene's objects with Scenes.Build. The route then presses buttons, calls
 * animation-end callbacks itself and steps frames with Host, so each requested scene loads and its
 * scripts start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays Unity's part for one route through the game, from mainMenuScene to the result
// of level 1, and prints what each screen shows.
SceneManager.sceneLoaded += (scene, mode) => {
	Console.WriteLine("== scene: " + scene.name);
	Scenes.Build(scene.name);
};
SceneManager.LoadScene("mainMenuScene");
Host.Frame();
while (!GameController.loadingCompleted) Host.Frame();
Host.Frame();
Console.WriteLine("== main menu: controls shown " + Scenes.menu.controls.activeSelf + ", coin total " + GameController.TotalCoinCollected);

Scenes.menu.SingleBtnPressed();
Scenes.menu.animCompletedCallback();
Host.Frames(2);
Console.WriteLine("== pet shop: " + Scenes.shop.itemNameTxt.text + ", next shown " + Scenes.shop.nextBtn.activeSelf);

Scenes.shop.nextBtnPressed();
Scenes.shop.AnimExitCallBack();
Host.Frames(2);
Scenes.select.MapBtnPressed(1);
Host.Frame();
Console.WriteLine("== episode 1, part 1 unlocked " + Scenes.part.button.activeSelf);

Scenes.select.LevelBtnPressed(0);
Host.Frame();
// The level button may open the tutorial before the level, and passing the tutorial leads on to
// the level.
if (SceneManager.GetActiveScene().name == "tutorial1Scene") {
	Scenes.tutorial.Tutorial1Passed();
	Host.Frame();
}

Scenes.Run(600);
Host.Frame();
Console.WriteLine("== result: " + Scenes.result.mapNameTxt.text + " " + Scenes.result.partNameTxt.text
	+ ", stars " + Scenes.result.stars.Count(s => s.sprite == Scenes.result.starOn)
	+ ", coins " + Scenes.result.coinTxt.text + ", distance " + Scenes.result.distanceTxt.text
	+ ", score " + Scenes.result.scoreTxt.text);
Console.WriteLine("== coin total " + GameController.TotalCoinCollected
	+ ", level 1 completed " + GameController.getLevelSave(1).isCompleted);
