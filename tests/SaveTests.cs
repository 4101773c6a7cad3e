/*
 * Checks how DataStore keeps progress in the local file savedGames.gd and in NativeClient's
 * 'savedGame' cloud slot. Local tests write, replace or corrupt the file and read it back with
 * LoadLocal. Cloud tests seed the slot with a serialized DataStore, sign in, and let frames pass
 * so the open, read and commit can finish. When both copies exist, the one with more totalPlayTime
 * wins.
 */
using System;
using System.IO;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>
	/// Serializable like DataStore and with a totalCoin field, but of another class, so a file
	/// holding it must not be read as a save.
	/// </summary>
	[Serializable]
	public class Foreign { public long totalCoin = 99; }

	[Fact]
	public void LocalSave_ComesBackWhole()
	{
		DataStore.saveGame.totalCoin = 42;
		GameController.setLevelSave(new DataStore.Level { levelNum = 3, stars = 2, isCompleted = true });
		DataStore.SaveLocal();
		Assert.True(File.Exists(Application.persistentDataPath + "/savedGames.gd"));

		// A fresh DataStore ensures the values that come back were read from the file.
		DataStore.saveGame = new DataStore();
		DataStore.LoadLocal();
		Assert.Equal(42, GameController.TotalCoinCollected);
		Assert.Equal(2, GameController.getLevelSave(3).stars);
		Assert.True(GameController.loadingCompleted);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LocalSave_ForeignOrUnreadableFileGivesFreshSaveWrittenOverNext(bool foreign)
	{
		// Either a different serialized type or three bytes that aren't a valid stream; both must
		// give a fresh save with 0 coins, neither 99 nor the 5 in memory, and still complete
		// loading.
		File.WriteAllBytes(Application.persistentDataPath + "/savedGames.gd", foreign ? Serialize(new Foreign()) : new byte[] { 1, 2, 3 });
		DataStore.saveGame.totalCoin = 5;
		DataStore.LoadLocal();
		Assert.Equal(0, GameController.TotalCoinCollected);
		Assert.True(GameController.loadingCompleted);

		// The next SaveLocal overwrites the bad file, so reading it back directly returns 7.
		DataStore.saveGame.totalCoin = 7;
		DataStore.SaveLocal();
		DataStore.LoadLocal();
		Assert.Equal(7, DataStore.LoadLocalforCmp().totalCoin);
	}

	[Fact]
	public void CloudSignInAndSync()
	{
		// The slot holds 20 of play time against the local 10, so signing in loads the cloud
		// copy's 20 coins.
		NativeClient.Slots["savedGame"] = new NativeClient.Slot { Data = Serialize(new DataStore { totalCoin = 20, totalPlayTime = 20 }) };
		DataStore.saveGame.totalPlayTime = 10;
		DataStore.SaveLocal();
		Boot();
		Assert.True(DataStore.isSignIn);
		Assert.True(GameController.IsCloudSignIn);
		Assert.Equal(20, GameController.TotalCoinCollected);

		// The slot opened by the load is committed at once; the closed slot is reopened next time.
		DataStore.SaveCloud();
		Host.Frame();
		DataStore.saveGame.totalCoin = 7;
		DataStore.SaveCloud();
		Host.Frame();
		// A cloud save spans frames: one frame in it is InProgress, two more and it succeeds with
		// 7 coins and the 20 of totalPlayTime stored as seconds.
		Assert.Equal(DataStore.SaveStatus.InProgress, DataStore.saveToCloudStatus);
		Host.Frames(2);
		Assert.Equal(DataStore.SaveStatus.Success, DataStore.saveToCloudStatus);
		Assert.Equal(7, Cloud().totalCoin);
		Assert.Equal(TimeSpan.FromSeconds(20), NativeClient.Slots["savedGame"].PlayedTime);

		DataStore.SignOut();
		Assert.False(DataStore.isSignIn);
		Assert.False(NativeClient.SignedIn);
		// Signed out, the closed slot can't be reopened, and the save says it failed.
		DataStore.SaveCloud();
		Host.Frames(2);
		Assert.Equal(DataStore.SaveStatus.Failed, DataStore.saveToCloudStatus);
	}

	[Fact]
	public void CloudSync_LocalCopyWithMorePlayTimeWins()
	{
		NativeClient.Slots["savedGame"] = new NativeClient.Slot { Data = Serialize(new DataStore { totalCoin = 10, totalPlayTime = 20 }) };
		// The local copy has 30 of play time against the cloud's 20, so its 30 coins are kept even
		// though the cloud read succeeds.
		DataStore.saveGame.totalPlayTime = 30;
		DataStore.saveGame.totalCoin = 30;
		DataStore.SaveLocal();
		DataStore.InitCloud();
		DataStore.SignIn();
		Host.Frames(3);
		Assert.Equal(30, GameController.TotalCoinCollected);
		Assert.Equal(DataStore.SaveStatus.Success, DataStore.loadFromCloudStatus);
	}

	[Fact]
	public void CloudSync_EmptySlotLoadsLocally()
	{
		DataStore.saveGame.totalCoin = 12;
		DataStore.SaveLocal();
		DataStore.InitCloud();
		DataStore.SignIn();
		// saveGame is cleared after SignIn, so the 12 coins seen later come from the local file
		// loaded when the empty slot fails.
		DataStore.saveGame = new DataStore();
		Host.Frames(3);
		Assert.Equal(DataStore.SaveStatus.Failed, DataStore.loadFromCloudStatus);
		Assert.Equal(12, GameController.TotalCoinCollected);
		Assert.True(GameController.loadingCompleted);
	}

	[Fact]
	public void DismissedSignInIsRemembered()
	{
		NativeClient.DismissSignIn = true;
		Boot();
		Assert.False(DataStore.isSignIn);
		Assert.True(GameController.IsCloudDismissed);

		// After Restart the dismissal is remembered: booting logs nothing over three frames, stays
		// signed out, and loading still completes.
		Restart();
		Boot();
		Assert.Empty(Logged(() => Host.Frames(3)));
		Assert.False(DataStore.isSignIn);
		Assert.True(GameController.loadingCompleted);
	}

	[Fact]
	public void ShowSelectUI_LoadsTheStoredSlotOrLocal()
	{
		DataStore.saveGame.totalCoin = 3;
		DataStore.SaveLocal();
		DataStore.InitCloud();
		// With no slot stored, the select UI falls back to the local 3 coins; once a slot named
		// savedGame exists, it loads that slot's 9.
		DataStore.ShowSelectUI();
		Host.Frame();
		Assert.Equal(3, GameController.TotalCoinCollected);

		NativeClient.Slots["savedGame"] = new NativeClient.Slot { Filename = "savedGame", Data = Serialize(new DataStore { totalCoin = 9, totalPlayTime = 5 }) };
		DataStore.ShowSelectUI();
		Host.Frames(2);
		Assert.Equal(9, GameController.TotalCoinCollected);
	}
}
