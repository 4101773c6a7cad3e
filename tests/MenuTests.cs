/*
 * Drives the main menu, the settings screen, music, leaderboards, ads and the developer save tools
 * through frames of a simulated host, and checks the state each step leaves. Most tests boot the
 * game, then build the objects they need by hand, assigning every field before a frame lets their
 * start-up code run. Much of what is checked lives in shared static stores rather than in the UI:
 * DataStore.saveGame, GameController's flags and totals, and the scores, achievements and cloud
 * slots that NativeClient records. Some steps depend on order, such as calling animation callbacks
 * by hand before a scene changes.
 */
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void BootAndMainMenu()
	{
		// Right after the scene loads, sign-in is still pending, so the loading panel shows and
		// the controls stay hidden until the four frames below let it finish.
		Load("mainMenuScene");
		MainMenuNav menu = Scenes.menu;
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.True(menu.loading.activeSelf);
		Assert.False(menu.controls.activeSelf);
		Host.Frames(4);
		Assert.True(DataStore.isSignIn);
		Assert.True(menu.controls.activeSelf);
		Assert.True(menu.animator.GetBool("isLoaded"));
		// Logged runs the given action and returns what it wrote to the log, so the Facebook
		// button is checked by the URL it asks to open.
		Assert.Contains("OpenURL: fb://page/", Logged(menu.ShowFacebookPage));

		// The button only clears isLoaded to start the exit animation; the scene stays the same
		// until animCompletedCallback is called, which the test does by hand.
		menu.SingleBtnPressed();
		Host.Frame();
		Assert.False(menu.animator.GetBool("isLoaded"));
		Assert.Equal("mainMenuScene", ActiveScene);
		menu.animCompletedCallback();
		Host.Frame();
		Assert.Equal("characterSelectScene", ActiveScene);
	}

	[Fact]
	public void MainMenu_ErrorDialogAfterAMinuteLoadsLocally()
	{
		// The services never answer: GameController never starts, and no music is asked of it.
		Scenes.MainMenu();
		Game.enabled = false;
		GameController.IsMusicOff = true;
		// The 3590 and 20 frame steps pin the error dialog's timeout between them: it is still
		// hidden after 3590 frames and shown by 3610.
		Host.Frames(3590);
		Assert.False(Scenes.menu.errorDiag.activeSelf);
		Host.Frames(20);
		Assert.True(Scenes.menu.errorDiag.activeSelf);
		Assert.False(Scenes.menu.controls.activeSelf);

		// Confirming the error falls back to local data, so loading is marked complete and the
		// controls replace the dialog within one frame.
		Scenes.menu.errorOkBtnPressed();
		Host.Frame();
		Assert.True(GameController.loadingCompleted);
		Assert.False(Scenes.menu.errorDiag.activeSelf);
		Assert.True(Scenes.menu.controls.activeSelf);
	}

	/// <summary>
	/// Builds a settings screen from bare objects; every reference SettingScript reads is set
	/// before SettingNav is added and a frame runs, so its start-up code finds a complete screen.
	/// </summary>
	static SettingScript Settings()
	{
		GameObject go = Obj("Settings");
		go.AddComponent<AudioSource>();
		SettingScript s = go.AddComponent<SettingScript>();
		s.musicBtn = Button("Music").gameObject;
		s.effectBtn = Button("Effect").gameObject;
		s.archievementBtn = Obj("Achievements");
		s.leaderboardBtn = Obj("Leaderboard");
		s.musicTxt = Label("MusicTxt").gameObject;
		s.effectTxt = Label("EffectTxt").gameObject;
		s.signOutTxt = Label("SignOutTxt").gameObject;
		s.googleSignTxt = Obj("GoogleSign");
		go.AddComponent<SettingNav>();
		Host.Frame();
		return s;
	}

	[Fact]
	public void SettingsScreen()
	{
		// A booted game is signed in, so the screen opens with achievements visible and the sign
		// button reading 'Sign Out'.
		Boot();
		SettingScript settings = Settings();
		AudioSource music = Game.GetComponent<AudioSource>();
		Assert.True(settings.archievementBtn.activeSelf);
		Assert.Equal("Sign Out", settings.signOutTxt.GetComponent<Text>().text);

		// Each toggle flips its setting and relabels its button; a muted music button is dimmed to
		// alpha 0.5 and the game's music source stops.
		settings.musicOnOffTouched();
		settings.effectOnOffTouched();
		Assert.Equal("Music Off", settings.musicTxt.GetComponent<Text>().text);
		Assert.Equal(0.5f, settings.musicBtn.GetComponent<Image>().color.a);
		Assert.False(music.isPlaying);
		Assert.Equal("Effect Off", settings.effectTxt.GetComponent<Text>().text);

		// The flag is set first so the assertion shows the reset really clears it.
		GameController.IsTutorial3Passed = true;
		settings.resetTutorialTouched();
		Assert.False(GameController.IsTutorial3Passed);

		// Signing out needs a frame to settle, then hides the leaderboard button and offers 'Sign
		// In' instead.
		settings.signInOutTouched();
		Host.Frame();
		Assert.False(DataStore.isSignIn);
		Assert.False(settings.leaderboardBtn.activeSelf);
		Assert.Equal("Sign In", settings.signOutTxt.GetComponent<Text>().text);

		// Restart and a second Boot check that both choices persist: music stays off and silent,
		// and the effect label still reads Off.
		Restart();
		Boot();
		settings = Settings();
		Assert.True(GameController.IsMusicOff);
		Assert.Equal("Effect Off", settings.effectTxt.GetComponent<Text>().text);
		Assert.False(Game.GetComponent<AudioSource>().isPlaying);
		settings.GetComponent<SettingNav>().ShowCredit();
		Host.Frame();
		Assert.Equal("creditScene", ActiveScene);
	}

	[Fact]
	public void TestSaveAddsNoRunToTheTotals()
	{
		Boot();
		// These are a finished run's values and the save already holds 5 coins, so a test save
		// that added the run would show 10 coins and 20 distance.
		Game.coinCollected = 5;
		Game.runDistance = 20;
		DataStore.saveGame.totalCoin = 5;
		SettingNav nav = Settings().GetComponent<SettingNav>();
		// Pressed twice on purpose: after four frames the cloud and local totals are still 5 and
		// the distance 0, so repeated test saves neither add the run nor stack.
		nav.TestSaveBtnPressed();
		nav.TestSaveBtnPressed();
		Host.Frames(4);
		Assert.Equal(5, Cloud().totalCoin);
		DataStore.LoadLocal();
		Assert.Equal(5, GameController.TotalCoinCollected);
		Assert.Equal(0, DataStore.saveGame.totalRunDistance);
	}

	[Fact]
	public void MusicAndSounds()
	{
		Boot();
		AudioSource music = Game.GetComponent<AudioSource>();
		// Scene loads pick the clip on the same AudioSource: menuMusic for menu scenes such as
		// characterSelectScene, gameMusic for city1Scene.
		Assert.Same(Game.menuMusic, music.clip);
		Assert.True(music.isPlaying);
		Load("city1Scene");
		Assert.Same(Game.gameMusic, music.clip);
		Load("characterSelectScene");
		Assert.Same(Game.menuMusic, music.clip);
		GameController.StartMenuSound();
		Assert.True(Game.effectAudioSource.isPlaying);

		// Both sources are stopped first so nothing still plays from before; with both settings
		// off, loading a level and asking for the menu sound must leave them silent.
		GameController.IsMusicOff = true;
		GameController.IsEffectOff = true;
		GameController.StopMusic();
		Game.effectAudioSource.Stop();
		Load("city1Scene");
		GameController.StartMenuSound();
		Assert.False(music.isPlaying);
		Assert.False(Game.effectAudioSource.isPlaying);
	}

	[Fact]
	public void LeaderboardsAndAchievements()
	{
		Boot();
		// Leaderboard 1 records under LEAD_PUP_IN_THE_CITY and 2 under LEAD_WALK_IN_A_PARK;
		// unlocking records 100, revealing 0, and two increments of 3 add up to 6.
		GameController.SubmitLeaderboard(1, 500);
		GameController.SubmitLeaderboard(2, 300);
		GameController.UnlockArchievement(GameController.ACH_TURNED_PRO);
		GameController.RevealArchievement(GameController.ACH_STAKE_LOVER);
		GameController.IncrementingArchievement(GameController.ACH_BONE_LOVER, 3);
		GameController.IncrementingArchievement(GameController.ACH_BONE_LOVER, 3);
		Assert.Equal(500, NativeClient.Scores[GameController.LEAD_PUP_IN_THE_CITY]);
		Assert.Equal(100, NativeClient.Achievements[GameController.ACH_TURNED_PRO]);
		Assert.Equal(0, NativeClient.Achievements[GameController.ACH_STAKE_LOVER]);
		Assert.Equal(6, NativeClient.Achievements[GameController.ACH_BONE_LOVER]);

		// ShowLeaderboard picks the board from Game.lastMapInt, so map 2 shows the park board with
		// the 300 submitted above.
		Game.lastMapInt = 2;
		string shown = Logged(Obj("Board").AddComponent<ShowLeaderboard>().Show);
		Assert.Contains("Leaderboard " + GameController.LEAD_WALK_IN_A_PARK + ": " + GameController.LEAD_WALK_IN_A_PARK + " 300", shown);

		// Once signed out, submissions and unlocks are dropped, so the recorded 500 and 6 stay as
		// they were.
		DataStore.SignOut();
		GameController.SubmitLeaderboard(1, 900);
		GameController.UnlockArchievement(GameController.ACH_BONE_LOVER);
		Assert.Equal(500, NativeClient.Scores[GameController.LEAD_PUP_IN_THE_CITY]);
		Assert.Equal(6, NativeClient.Achievements[GameController.ACH_BONE_LOVER]);
	}

	[Fact]
	public void Ads()
	{
		Boot();
		// Showing the ad consumes the loaded interstitial, and PreLoadAds replaces it with a new
		// loaded instance rather than reloading the old one.
		InterstitialAd first = Game.interstitial;
		Assert.True(first.IsLoaded());
		Assert.Contains("Interstitial shown", Logged(GameController.ShowAds));
		Assert.False(first.IsLoaded());
		GameController.PreLoadAds();
		Assert.NotSame(first, Game.interstitial);
		Assert.True(Game.interstitial.IsLoaded());
	}

	[Fact]
	public void DeveloperTools()
	{
		// The tools run in sequence on one object and each rewrites DataStore.saveGame, so every
		// assertion sees the state the previous tool left.
		GameObject tools = Obj("Tools");
		tools.AddComponent<AllLevelCompleted>().RunAllCompleted();
		Assert.Equal(20, DataStore.saveGame.levels.Count);
		Assert.True(GameController.getEpisodeSave(4).isCompleted);
		Assert.True(DataStore.CheckLocalExist());

		tools.AddComponent<FirstLevelComp>().RunFirstLvCompleted();
		Assert.Single(DataStore.saveGame.levels);
		Assert.Equal(2, GameController.getLevelSave(1).stars);
		Assert.Equal(1, GameController.LastCompletedLevel);

		// A purchase is made first so ClearPurchase has something to remove.
		GameController.buyItemPinCoins(0, 1, "pet_chocolate", 100);
		tools.AddComponent<ClearPurchase>().RunClearPurchase();
		Assert.Empty(DataStore.saveGame.itemPs);
		tools.AddComponent<PoorDog>().RunPoorDog();
		Assert.Equal(0, GameController.TotalCoinCollected);
		tools.AddComponent<RichDog>().RunRichDog();
		Assert.Equal(10000, GameController.TotalCoinCollected);

		// Clearing is checked by reloading from disk, which must come back with no levels and
		// nothing completed.
		tools.AddComponent<ClearSavedData>().RunClearSaveData();
		DataStore.LoadLocal();
		Assert.Equal(0, GameController.LastCompletedLevel);
		Assert.Empty(DataStore.saveGame.levels);
	}
}
