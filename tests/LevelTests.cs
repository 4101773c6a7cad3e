/*
 * Drives one city level end to end through the test host: each test boots the game and loads
 * city1Scene, or seeds saves directly, then feeds touches, button presses and trigger messages and
 * steps frames before checking the runner, the scene controller, the saved progress and the active
 * scene. Contacts are simulated by sending OnTriggerEnter2D, because the stub bodies never
 * collide. A scene change is only visible after a frame, since a load asked during a frame runs at
 * its end.
 */
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Boots through the main menu first so the game's start-up has run, then loads the level and
	/// returns the runner that the scene builders created.
	/// </summary>
	static Runner Level()
	{
		Boot();
		Load("city1Scene");
		return Scenes.runner;
	}

	/// <summary>
	/// Gives null when no built trigger has that name, as List.Find does.
	/// </summary>
	static GameObject Trigger(string name) { return Scenes.triggers.Find(t => t.name == name); }

	/// <summary>
	/// Tells the ground check that it touches the floor's collider, the grounded state that running
	/// and jumping start from here.
	/// </summary>
	static void Land() { Scenes.groundCheck.SendMessage("OnTriggerEnter2D", Scenes.floor.GetComponent<Collider2D>()); }

	[Fact]
	public void Running()
	{
		Runner runner = Level();
		Rigidbody2D body = runner.GetComponent<Rigidbody2D>();
		Land();
		// Sixty frames of 1/60 s at timeScale 1 make one second, so at a speed of 10 the run
		// covers 9 to 10 units and runTime lands between 1.0 and 1.1.
		Host.Frames(60);
		Assert.Equal(10f, body.velocity.x);
		Assert.Equal(10f, runner.GetComponent<Animator>().GetFloat("Speed"));
		Assert.InRange(SceneController.scene.runDistance, 9, 10);
		Assert.InRange(SceneController.scene.runTime, 1.0, 1.1);

		Input.Press("Jump");
		Host.Frame();
		Assert.Equal(10f, body.velocity.y, 3);
		// Leaving the floor makes the runner airborne, so the second Jump press counts as a double
		// jump.
		Scenes.groundCheck.SendMessage("OnTriggerExit2D", Scenes.floor.GetComponent<Collider2D>());
		Input.Press("Jump");
		Host.Frame();
		Assert.True(runner.isDoubleJump);
		Assert.True(runner.GetComponent<Animator>().GetBool("DoubleJump"));

		// A swipe down from y 500 to y 100 crouches; the crouch ends once crouchDelay frames have
		// passed.
		Input.AddTouch(TouchPhase.Began, new Vector2(0, 500));
		Host.Frame();
		Input.AddTouch(TouchPhase.Ended, new Vector2(0, 100));
		Host.Frame();
		Assert.True(runner.isCrouch);
		Host.Frames(runner.crouchDelay + 1);
		Assert.False(runner.isCrouch);

		// The on-screen Slide control crouches too, once the component has had a frame.
		JumpUi buttons = Obj("Buttons").AddComponent<JumpUi>();
		Host.Frame();
		buttons.Slide();
		Assert.True(runner.isCrouch);
	}

	[Fact]
	public void SwipeRightAfterAnOnScreenButtonActs()
	{
		Runner runner = Level();
		Land();
		// The slide button is pressed between the tap's Began and Ended touches; the upward swipe
		// after it must still jump at 10.
		TapThenSwipeUp(runner.SlideBtnDown);
		Assert.Equal(10f, runner.GetComponent<Rigidbody2D>().velocity.y, 3);
	}

	[Fact]
	public void ObstaclesAndHealth_DeathStopsAndLoadsResult()
	{
		Runner runner = Level();
		// triggers[0] is the coin counted in Pickups; the Blocker then takes 50 of 100 health and
		// starts the Roll animation, and a frame later the health bar is hidden.
		Touch(Scenes.triggers[0], runner.gameObject);
		Touch(Trigger("Blocker"), runner.gameObject);
		Assert.Equal(50, runner.curHealth);
		Assert.True(runner.GetComponent<Animator>().GetBool("Roll"));
		Host.Frame();
		Assert.False(Scenes.healthBar.enabled);

		// A second Blocker hit at 50 health is fatal.
		Touch(Trigger("Blocker"), runner.gameObject);
		Assert.True(runner.isDeath);
		Host.Frame();
		runner.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		// At 1/60 s a frame, 300 frames are five seconds; the level is still active then, and two
		// more frames reach resultScene.
		Host.Frames(300);
		Assert.Equal("city1Scene", ActiveScene);
		Host.Frames(2);
		Assert.Equal("resultScene", ActiveScene);

		// A death adds the run's coins but completes nothing, and the menu shows no ad.
		Assert.False(Game.isFinish);
		// The single coin here is the one from triggers[0].
		Assert.Equal(1, GameController.TotalCoinCollected);
		Assert.False(GameController.getLevelSave(1).isCompleted);
		Assert.Equal(0, GameController.LastCompletedLevel);
		Assert.DoesNotContain("Interstitial shown", Logged(Scenes.navigation.LoadMenu));
		Host.Frame();
		Assert.Equal("mainMenuScene", ActiveScene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NoDamageWhileSkatingOrOnARocket(bool skate)
	{
		Runner runner = Level();
		// Either power-up on its own keeps the Blocker from costing health.
		if (skate) runner.StartSkate(); else runner.StartRocket();
		Touch(Trigger("Blocker"), runner.gameObject);
		Assert.Equal(100, runner.curHealth);
	}

	[Fact]
	public void CrouchBlockerAndFloorTrapRules()
	{
		Runner runner = Level();
		CrouchBlocker low = Scenes.Trigger<CrouchBlocker>("Low", "Untagged", 40);
		FloorTrap trap = Scenes.Trigger<FloorTrap>("Trap", "Untagged", 50);
		FloorTrap deadly = Scenes.Trigger<FloorTrap>("Deadly", "Untagged", 60);
		deadly.deadly = true;
		Host.Frame();
		// Crouching passes the low blocker unharmed, and so does riding a rocket.
		runner.Crouch();
		Touch(low.gameObject, runner.gameObject);
		Assert.Equal(100, runner.curHealth);
		runner.StartRocket();
		Touch(low.gameObject, runner.gameObject);
		Assert.Equal(50, runner.rocketTimer);
		Assert.Equal(100, runner.curHealth);

		// The rocket is switched off directly so only the skateboard rules apply next.
		runner.isRocket = false;
		runner.StartSkate();
		// A plain trap leaves health alone on the skateboard; a deadly one ends the skate, costs
		// 50 health, hides the magnet and stops the looping sound.
		Touch(trap.gameObject, runner.gameObject);
		Assert.Equal(40, runner.skateTimer);
		Assert.Equal(100, runner.curHealth);
		Touch(deadly.gameObject, runner.gameObject);
		Assert.False(runner.isSkate);
		Assert.Equal(50, runner.curHealth);
		Assert.False(runner.magnet.activeSelf);
		Assert.False(runner.audioSourceLoop.isPlaying);
	}

	[Fact]
	public void Pickups()
	{
		Runner runner = Level();
		Land();
		GameObject first = Scenes.triggers[0], second = Scenes.triggers[1];
		// Touching the same coin twice must count it once and play one sound.
		Touch(first, runner.gameObject);
		Touch(first, runner.gameObject);
		Host.Frame();
		Assert.Equal(1, SceneController.scene.coinCollected);
		Assert.Equal("1", Scenes.coins.text);
		Assert.Single(runner.GetComponent<AudioSource>().oneShots);

		// The second coin is touched by the magnet, not the runner; ten frames later its x must
		// lie between 0 and 9.
		Touch(second, runner.magnet);
		Host.Frames(10);
		Assert.InRange(second.transform.position.x, 0f, 9f);

		// The skateboard turns the magnet on for skateMaxTime frames, and both end one frame after
		// that.
		Touch(Scenes.Trigger<Skateboard>("Skateboard", "Untagged", 40).gameObject, runner.gameObject);
		Assert.True(runner.isSkate);
		Assert.True(runner.magnet.activeSelf);
		Host.Frames(runner.skateMaxTime + 1);
		Assert.False(runner.isSkate);
		Assert.False(runner.magnet.activeSelf);

		// The rocket gets a frame to start before it is touched; the ride lasts rocketMaxTime
		// frames.
		Rocket rocket = Scenes.Trigger<Rocket>("Rocket", "Untagged", 50);
		Host.Frame();
		Touch(rocket.gameObject, runner.gameObject);
		Assert.True(runner.isRocket);
		Host.Frames(runner.rocketMaxTime + 1);
		Assert.False(runner.isRocket);
	}

	[Fact]
	public void CameraAndScenery()
	{
		Runner runner = Level();
		Camera cam = Scenes.cameraMove.GetComponent<Camera>();
		Scenes.cameraMove.building = Obj("Buildings").transform;
		float start = cam.transform.position.x;
		Host.Frames(30);
		// After 30 frames the camera keeps the runner a quarter of the way across the view, and
		// Buildings has moved half as far as the camera, e.g. 0.5 for a camera shift of 1.
		Assert.Equal(0.25f, cam.WorldToViewportPoint(runner.transform.position).x, 3);
		Assert.Equal((cam.transform.position.x - start) * 0.5f, Scenes.cameraMove.building.position.x, 3);
		// Once CamStop is touched, the camera's x stays fixed.
		Touch(Scenes.Trigger<CamStop>("CamStop", "Untagged", 10).gameObject, runner.gameObject);
		float stopped = cam.transform.position.x;
		Host.Frames(10);
		Assert.Equal(stopped, cam.transform.position.x);

		GameObject platform = Obj("Platform");
		MovingPlatform moving = platform.AddComponent<MovingPlatform>();
		moving.destPlatform = Obj("Destination");
		// The destination's y of 5 is where the platform must be after 170 frames.
		moving.destPlatform.transform.position = new Vector3(10, 5, 0);
		moving.edgeCol = Obj("Edge");
		Animator dolphin = Obj("Dolphin").AddComponent<Animator>();
		DolphinJump jump = Obj("DolphinTrigger").AddComponent<DolphinJump>();
		jump.fishAnim = dolphin;
		IgnoreCollision ignore = Obj("Ignore").AddComponent<IgnoreCollision>();
		ignore.col1 = Obj("c1").AddComponent<Collider2D>();
		ignore.col2 = Obj("c2").AddComponent<Collider2D>();
		ignore.col3 = Obj("c3").AddComponent<Collider2D>();
		ignore.col4 = Obj("c4").AddComponent<Collider2D>();
		Obj("FPS").AddComponent<FPSDisplay>();
		Host.Frame();
		// The pair is asked in reverse order, which GetIgnoreCollision accepts either way round.
		Assert.True(Physics2D.GetIgnoreCollision(ignore.col4, ignore.col1));
		Assert.Contains("fps", GUI.lastLabel);
		Touch(jump.gameObject, runner.gameObject);
		Assert.True(dolphin.GetBool("Jump"));

		// Touching the platform shows its edge collider; after arrival the edge is hidden and a
		// second touch leaves it hidden.
		Touch(platform, runner.gameObject);
		Assert.True(moving.edgeCol.activeSelf);
		Host.Frames(170);
		Assert.Equal(5f, platform.transform.position.y);
		Assert.False(moving.edgeCol.activeSelf);
		Touch(platform, runner.gameObject);
		Assert.False(moving.edgeCol.activeSelf);
	}

	/// <summary>
	/// These objects are not kept across scene loads, so the menu must be built again after any
	/// load.
	/// </summary>
	static PauseMenu Pause()
	{
		PauseMenu pause = Obj("Pause").AddComponent<PauseMenu>();
		pause.pauseUI = Obj("PauseUI");
		pause.pauseBtn = Obj("PauseBtn");
		pause.jumpBtn = Obj("JumpBtn");
		pause.slideBtn = Obj("SlideBtn");
		pause.confirmUI = Obj("Confirm");
		return pause;
	}

	[Fact]
	public void PauseAndResume()
	{
		Runner runner = Level();
		PauseMenu pause = Pause();
		PauseUIStats stats = Obj("Stats").AddComponent<PauseUIStats>();
		stats.levelNameText = Label("LevelName");
		stats.distanceText = Label("Distance");
		Host.Frames(30);
		pause.Pause();
		float x = runner.transform.position.x;
		// With timeScale at 0 the runner's x must not change over these ten frames.
		Host.Frames(10);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(x, runner.transform.position.x);
		Assert.False(Game.GetComponent<AudioSource>().isPlaying);
		Assert.False(pause.jumpBtn.activeSelf);
		Assert.Equal("PUP IN THE CITY", stats.levelNameText.text);
		// The label truncates the runner's x, e.g. 12.7 gives "Part 1 - 12 m".
		Assert.Equal("Part 1 - " + (int)x + " m", stats.distanceText.text);

		// The Pause button resumes: time, music and the on-screen buttons all come back.
		Input.Press("Pause");
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.GetComponent<AudioSource>().isPlaying);
		Assert.True(pause.slideBtn.activeSelf);
		pause.ShowConfirm();
		Assert.True(pause.confirmUI.activeSelf);
		Assert.False(pause.pauseUI.activeSelf);

		// Restart reloads the same scene with a new runner.
		pause.Restart();
		Host.Frames(2);
		Assert.Equal("city1Scene", ActiveScene);
		Assert.NotSame(runner, Scenes.runner);
		pause = Pause();
		pause.Pause();
		// Leaving for the menu while paused must put timeScale back to 1.
		pause.LoadMainMenu();
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("mainMenuScene", ActiveScene);
	}

	[Fact]
	public void LevelResult_FinishingLevel1RecordsIt()
	{
		GameController.IsTutorial1Passed = true;
		Level();
		// Scenes.Run(600) plays the level to its end; one frame later resultScene shows level 1
		// completed with 3 stars and its 3 coins added.
		Scenes.Run(600);
		Host.Frame();
		Assert.Equal("resultScene", ActiveScene);
		Assert.True(GameController.getLevelSave(1).isCompleted);
		Assert.Equal(3, GameController.getLevelSave(1).stars);
		Assert.Equal(1, GameController.LastCompletedLevel);
		Assert.Equal(3, GameController.TotalCoinCollected);
		Assert.Equal("1033", Scenes.result.scoreTxt.text);
		// Reading the local save back still gives 3 coins, so the total was written to the data
		// folder.
		DataStore.LoadLocal();
		Assert.Equal(3, GameController.TotalCoinCollected);

		// A finished level makes the menu show an interstitial, unlike the death case.
		Assert.Contains("Interstitial shown: ca-app-pub-0000000000000000/0000000000", Logged(Scenes.navigation.LoadMenu));
		Host.Frame();
		Assert.Equal("mainMenuScene", ActiveScene);
		Load("episodeSelectScene");
		// Completing level 1 shows the second part's button on the episode screen.
		StarPart second = Scenes.Part(1);
		Host.Frame();
		Assert.True(second.button.activeSelf);
	}

	[Fact]
	public void LevelResult_LastPartCompletesTheEpisode()
	{
		Boot();
		// Levels 1 to 9 are saved as done at 100 points each, level 4 with 2 stars and the rest
		// with 3.
		for (int level = 1; level <= 9; level++)
			GameController.setLevelSave(new DataStore.Level { levelNum = level, isCompleted = true, highScore = 100, stars = level == 4 ? 2 : 3 });
		// The scene is loaded with one frame and built by Scenes.Level(), then marked by hand as
		// level 10 and the episode's last part.
		UnityEngine.SceneManagement.SceneManager.LoadScene("city10Scene");
		Host.Frame();
		Scenes.Level();
		SceneController.scene.LevelInt = 10;
		SceneController.scene.IsLastPart = true;
		Scenes.Run(600);
		Host.Frame();
		// The episode must be completed with 2 stars; 1933 is 9 × 100 from the seeded levels plus
		// 1033, the score the same run shows on level 1, and it also reaches the leaderboard.
		DataStore.Episode episode = GameController.getEpisodeSave(1);
		Assert.True(episode.isCompleted);
		Assert.Equal(2, episode.stars);
		Assert.Equal(1933, Game.mapScore);
		Assert.Equal(1933, episode.highScore);
		Assert.Equal(1933, NativeClient.Scores[GameController.LEAD_PUP_IN_THE_CITY]);

		Scenes.navigation.NextBtnPressed();
		Host.Frame();
		Assert.Equal("mapCompletedScene", ActiveScene);
	}

	[Theory]
	[InlineData(3, 3, 3)]
	[InlineData(2, 3, 2)]
	[InlineData(1, 3, 1)]
	[InlineData(0, 0, 3)]
	public void LevelResult_StarsFromTheShareOfCoins(int coins, int total, int stars)
	{
		// The share of coins sets the stars: 3 of 3 gives 3, 2 of 3 gives 2, 1 of 3 gives 1, and a
		// level with no coins gives 3.
		Boot();
		Game.isFinish = true;
		Game.lastLevelInt = 1;
		Game.coinCollected = coins;
		Game.totalCoin = total;
		Load("resultScene");
		Assert.Equal(stars, GameController.getLevelSave(1).stars);
	}

	[Fact]
	public void LevelResult_NextLevelAndRunAgain()
	{
		Boot();
		Game.lastLevelInt = 1;
		Game.lastScene = "city1Scene";
		Load("resultScene");
		// After level 1 the next button leads to tutorial2Scene, while RunAgain reloads lastScene.
		Scenes.navigation.NextBtnPressed();
		Host.Frame();
		Assert.Equal("tutorial2Scene", ActiveScene);
		Load("resultScene");
		Scenes.navigation.RunAgain();
		Host.Frame();
		Assert.Equal("city1Scene", ActiveScene);
	}

	[Fact]
	public void MapCompleted()
	{
		Boot();
		// An episode saved with 2 stars lights Star2 but not Star3, shows the map's name and
		// score, plays the winning sound and hides statBG2.
		GameController.setEpisodeSave(new DataStore.Episode { episodeNum = 1, isCompleted = true, stars = 2 });
		Game.lastMapInt = 1;
		Game.mapScore = 1933;
		MapConpletedNav nav = Obj("MapCompleted").AddComponent<MapConpletedNav>();
		nav.star1 = Button("Star1").gameObject;
		nav.star2 = Button("Star2").gameObject;
		nav.star3 = Button("Star3").gameObject;
		nav.scoreTxt = Label("Score").gameObject;
		nav.mapNameTxt = Label("MapName").gameObject;
		nav.statBG2 = Obj("StatBG2");
		nav.starOn = Scenes.starOn;
		nav.winingSound = nav.gameObject.AddComponent<AudioSource>();
		Host.Frame();
		Assert.Same(Scenes.starOn, nav.star2.GetComponent<Image>().sprite);
		Assert.NotSame(Scenes.starOn, nav.star3.GetComponent<Image>().sprite);
		Assert.Equal("PUP IN THE CITY", nav.mapNameTxt.GetComponent<Text>().text);
		Assert.Equal("1933", nav.scoreTxt.GetComponent<Text>().text);
		Assert.True(nav.winingSound.isPlaying);
		Assert.False(nav.statBG2.activeSelf);

		// Leaving the screen logs an interstitial, then loads episodeSelectScene.
		Assert.Contains("Interstitial shown", Logged(nav.NextBtnPressed));
		Host.Frame();
		Assert.Equal("episodeSelectScene", ActiveScene);
	}
}
