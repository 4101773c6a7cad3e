/*
 * Exercises multiplayer: joining and filling a room, the race scene, the MPMessage byte format and
 * the result screen. Other players exist only through NativeClient: Join and Leave change the
 * room, Receive hands over bytes from MPMessage.ToByteArray as if a remote game sent them, and
 * every outgoing packet is kept in NativeClient.Sent, where LastSent decodes it. Screens are built
 * by hand with their fields set before a Host.Frame lets their start-up code run. All tests read
 * the one MultiplayerController.mpc through Mpc, and most start from OpenRoom, which leaves a
 * quick-game room joined by p2.
 */
using System.Linq;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MPMessage = MultiplayerController.MPMessage;

public class MultiplayerTests : GameTest
{
	static MultiplayerController Mpc { get { return MultiplayerController.mpc; } }

	/// <summary>A message as another player's game sends it.</summary>
	static void Receive(string sender, MPMessage.MessageType type, int[] ints, float[] floats, bool[] bools = null)
	{
		// The sender goes both into the message and to NativeClient.Receive; bools default to null
		// for message types that carry none.
		MPMessage m = new MPMessage { type = type, ints = ints, floats = floats, bools = bools, senderId = sender };
		NativeClient.Receive(sender, true, MPMessage.ToByteArray(m));
	}

	static MPMessage LastSent(MPMessage.MessageType type)
	{
		// Decodes every packet sent so far and returns the newest of the given type; LINQ's Last
		// throws if none was sent, which fails the test.
		return NativeClient.Sent.Select(m => MPMessage.FromByteArray(m.Data)).Last(m => m.type == type);
	}

	static RoomNavScript Room()
	{
		// Four slots each; avatars get a Renderer and names a TextMesh because the room writes a
		// texture and text into them.
		RoomNavScript room = Obj("Room").AddComponent<RoomNavScript>();
		room.waitingBeagles = new GameObject[4];
		room.avatars = new GameObject[4];
		room.nameTxt = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			room.waitingBeagles[i] = Obj("Beagle" + i);
			room.avatars[i] = Obj("Avatar" + i);
			room.avatars[i].AddComponent<Renderer>();
			room.nameTxt[i] = Obj("Name" + i);
			room.nameTxt[i].AddComponent<TextMesh>();
		}
		room.remainingTimeTxt = Label("Remaining");
		room.startingInTxt = Obj("StartingIn");
		room.waitingTxt = Obj("Waiting");
		room.updateDialog = Obj("UpdateDialog");
		room.updateDialog.SetActive(false);
		room.updateVersionTxt = Label("UpdateVersion");
		Host.Frame();
		return room;
	}

	/// <summary>A quick game's room in roomScene, joined by one other player.</summary>
	static RoomNavScript OpenRoom(string remote = "p2")
	{
		Boot();
		Mpc.CreateQuickGame();
		Load("roomScene");
		RoomNavScript room = Room();
		NativeClient.Join(remote, "Remote Beagle");
		Host.Frame();
		return room;
	}

	[Fact]
	public void MultiplayerSelectAndRoom()
	{
		Boot();
		// Each screen leaves only when its exit callback is called, so the menu's and shop's
		// callbacks are called right after their buttons.
		Scenes.menu.MultiBtnPressed();
		Scenes.menu.animCompletedCallback();
		Host.Frames(2);
		Scenes.shop.nextBtnPressed();
		Scenes.shop.AnimExitCallBack();
		Host.Frame();
		Assert.Equal("multiplayerSelectScene", ActiveScene);
		MultiplayerSelectNav select = Obj("MultiplayerSelect").AddComponent<MultiplayerSelectNav>();
		select.anim = select.gameObject.AddComponent<Animator>();
		Host.Frame();
		select.quickGameBtnPressed();
		select.exitAnimCallBack();
		Host.Frame();
		Assert.Equal("roomScene", ActiveScene);
		RoomNavScript room = Room();
		Assert.True(room.waitingTxt.activeSelf);

		// The room counts as created only once a remote player joins; until then only the waiting
		// text shows.
		NativeClient.Join("a2", "Remote Beagle");
		Host.Frame();
		Assert.True(Mpc.isRoomCreated);
		// This WaitState fills the first slot with a2's name and a texture from Game.puppyColors,
		// shows waiting beagle 1 but not 2, and sets selectedScene to the 5 sent in the fourth
		// int.
		Receive("a2", MPMessage.MessageType.WaitState, new[] { 1, 1, 1, 5, 1 }, new[] { 10f });
		Host.Frames(2);
		Assert.Equal("Remote Beagle", room.nameTxt[0].GetComponent<TextMesh>().text);
		Assert.Same(Game.puppyColors[1], room.avatars[0].GetComponent<Renderer>().material.GetTexture("_MainTex"));
		Assert.True(room.waitingBeagles[1].activeSelf);
		Assert.False(room.waitingBeagles[2].activeSelf);
		Assert.Equal(5, Mpc.selectedScene);

		// Within 60 frames the local game sends its own WaitState with 1 as its fifth int; 560
		// frames later the race scene is loaded and the last packet is a reliable StartGame.
		Host.Frames(60);
		Assert.Equal(1, LastSent(MPMessage.MessageType.WaitState).ints[4]);
		Host.Frames(560);
		Assert.Equal("MPparkScene2", ActiveScene);
		Assert.True(NativeClient.Sent.Last().Reliable);
		Assert.Equal(MPMessage.MessageType.StartGame, MPMessage.FromByteArray(NativeClient.Sent.Last().Data).type);
	}

	[Fact]
	public void QuickGameSignedOutAsksToSignIn()
	{
		// DismissSignIn makes Boot end signed out, and is reset so the next sign-in request
		// succeeds.
		NativeClient.DismissSignIn = true;
		Boot();
		NativeClient.DismissSignIn = false;
		MultiplayerSelectNav select = Obj("MultiplayerSelect").AddComponent<MultiplayerSelectNav>();
		select.anim = select.gameObject.AddComponent<Animator>();
		Host.Frame();
		// Pressing quick game while signed out only signs in; no room is created.
		select.quickGameBtnPressed();
		Host.Frame();
		Assert.Null(NativeClient.Room);
		Assert.True(DataStore.isSignIn);
	}

	[Fact]
	public void InviteSignedOutComesBackThenOpensOnceSignedIn()
	{
		NativeClient.DismissSignIn = true;
		Boot();
		NativeClient.DismissSignIn = false;
		Load("multiplayerSelectScene");
		MultiplayerSelectNav select = Obj("MultiplayerSelect").AddComponent<MultiplayerSelectNav>();
		// Signed out, the invite button still opens roomScene, but the room's start-up sends the
		// player straight back to multiplayerSelectScene with no room.
		select.inviteFriendBtnPressed();
		Host.Frame();
		Assert.Equal("roomScene", ActiveScene);
		Room();
		Assert.Equal("multiplayerSelectScene", ActiveScene);
		Assert.Null(NativeClient.Room);

		// Now signed in, a second press opens the room, and a joining player creates it while
		// roomScene stays loaded.
		Obj("MultiplayerSelect").AddComponent<MultiplayerSelectNav>().inviteFriendBtnPressed();
		Host.Frames(2);
		Assert.Equal("roomScene", ActiveScene);
		Room();
		NativeClient.Join("p2", "Remote Beagle");
		Host.Frame();
		Assert.True(Mpc.isRoomCreated);
		Assert.Equal("roomScene", ActiveScene);
	}

	[Fact]
	public void Room_NewerPeerShowsTheUpdateDialog()
	{
		RoomNavScript room = OpenRoom();
		// A peer sending 2 as the fifth WaitState int brings up the update dialog, whose text
		// pairs the local 'mpc1' with that 2, and the room is left.
		Receive("p2", MPMessage.MessageType.WaitState, new[] { 0, 0, 0, 0, 2 }, new[] { 10f });
		Host.Frames(2);
		Assert.True(room.updateDialog.activeSelf);
		Assert.Equal("mpc1 -> 2", room.updateVersionTxt.text);
		Assert.Null(NativeClient.Room);
	}

	[Fact]
	public void Room_TooFewPlayersRequeues()
	{
		RoomNavScript room = OpenRoom();
		// When p2 leaves only the local player remains, so the room goes back to waiting; the next
		// joiner makes a two-player room again.
		NativeClient.Leave("p2");
		Host.Frames(2);
		Assert.True(room.waitingTxt.activeSelf);
		Assert.Single(NativeClient.Room);
		NativeClient.Join("p3", "Third Beagle");
		Host.Frame();
		Assert.True(Mpc.isRoomCreated);
		Assert.Equal(2, Mpc.players.Count);
	}

	static GameObject Runner(string name, string tag)
	{
		// Both the local runner and the guest need a body, animator, audio and sprite before their
		// scripts are added.
		GameObject go = Obj(name, tag);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	[Fact]
	public void MultiplayerRace_GuestCoinsAreNotCounted()
	{
		OpenRoom();
		// The scene is loaded straight through SceneManager; one frame then starts the controller,
		// guest, runner and HUD, which names the guest after the joined player and registers it in
		// guestRunners.
		UnityEngine.SceneManagement.SceneManager.LoadScene("MPcityScene");
		Host.Frame();
		GameObject controller = Obj("SceneController");
		controller.AddComponent<SceneController>();
		MPSceneController race = controller.AddComponent<MPSceneController>();
		race.playerName = Obj("PlayerName");
		race.playerName.AddComponent<TextMesh>();
		race.guestName = new[] { Obj("GuestName") };
		race.guestName[0].AddComponent<TextMesh>();
		GameObject guest = Runner("Guest", "MPGuest");
		MPGuestRunner guestRunner = guest.AddComponent<MPGuestRunner>();
		guestRunner.audioSourceLoop = guest.AddComponent<AudioSource>();
		guestRunner.avatar = Obj("GuestAvatar");
		guestRunner.avatar.AddComponent<Renderer>();
		race.guestObject = new[] { guest };
		GameObject me = Runner("Me", "MPPlayer");
		MPRunner runner = me.AddComponent<MPRunner>();
		runner.audioSourceLoop = me.AddComponent<AudioSource>();
		runner.jumpVelocity = new Vector2(0, 600);
		PositionHUDScript hud = Obj("HUD").AddComponent<PositionHUDScript>();
		hud.nameTxt = new[] { Label("First"), Label("Second") };
		Host.Frame();
		Assert.Equal("Remote Beagle", race.guestName[0].GetComponent<TextMesh>().text);
		Assert.Same(guestRunner, Mpc.guestRunners.Single());

		// Only coins the local runner touches count, so one coin each for runner and guest leaves
		// a count of 1.
		Touch(Scenes.Obj("Coin", "Coin").AddComponent<Coin>().gameObject, me);
		Touch(Scenes.Obj("Coin", "Coin").AddComponent<Coin>().gameObject, guest);
		Assert.Equal(1, SceneController.scene.coinCollected);

		runner.grounded = true;
		// A grounded jump is sent to the other players as a Jump RunAction.
		runner.Jump();
		Assert.Equal(MPMessage.ActionType.Jump, LastSent(MPMessage.MessageType.RunAction).action);
		// A tap on the on-screen slide button, then a swipe up that jumps.
		TapThenSwipeUp(runner.SlideBtnDown);
		Assert.Equal(MPMessage.ActionType.Jump, LastSent(MPMessage.MessageType.RunAction).action);
		// A blocker hit by the local runner sends Crash; hit by the guest it only marks the guest
		// damaged, and the last RunAction sent is still that Crash.
		GameObject blocker = Obj("Blocker");
		blocker.AddComponent<Blocker>();
		Touch(blocker, me);
		Touch(blocker, guest);
		Assert.Equal(MPMessage.ActionType.Crash, LastSent(MPMessage.MessageType.RunAction).action);
		Assert.True(guestRunner.isDamage);
		// A RunState whose first bool is set puts the guest on a skate; 60 frames later its x must
		// lie between 50 and 66.
		Receive("p2", MPMessage.MessageType.RunState, null, new[] { 50f, 0f, 10f, 0f }, new[] { true, false, false });
		Host.Frames(60);
		Assert.True(guestRunner.isSkate);
		Assert.InRange(guest.transform.position.x, 50f, 66f);
		// The remote skate ends while the guest blinks at its faint alpha.
		guestRunner.skateTimer = 56;
		Host.Frame();
		// When the next RunState clears the skate, the blink ends at full alpha 1, and the HUD
		// lists the remote player first and the local one second.
		Receive("p2", MPMessage.MessageType.RunState, null, new[] { 60f, 0f, 10f, 0f }, new[] { false, false, false });
		Host.Frame();
		Assert.False(guestRunner.isSkate);
		Assert.Equal(1f, guest.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("1.Remote Beagle", hud.nameTxt[0].text);
		Assert.Equal("2.Local Beagle", hud.nameTxt[1].text);

		// Reaching the finish sends a reliable FinishGame whose first int is 1, and the next frame
		// opens MPResultScene.
		Touch(Scenes.Obj("Finish").AddComponent<FinishGame>().gameObject, me);
		MPMessage finish = LastSent(MPMessage.MessageType.FinishGame);
		Assert.Equal(1, finish.ints[0]);
		Assert.True(NativeClient.Sent.Last().Reliable);
		Host.Frame();
		Assert.Equal("MPResultScene", ActiveScene);
	}

	[Fact]
	public void MPMessage_RoundTripsAndRejectsTruncatedBytes()
	{
		// Every field is set, a null string included, so the round trip checks each survives
		// ToByteArray and FromByteArray.
		MPMessage m = new MPMessage { id = 3, type = MPMessage.MessageType.RunAction, action = MPMessage.ActionType.GetRocket,
			ints = new[] { 1, 2 }, floats = new[] { 1.5f }, strs = new[] { "a", null }, bools = new[] { true }, senderId = "p2" };
		byte[] bytes = MPMessage.ToByteArray(m);
		MPMessage back = MPMessage.FromByteArray(bytes);
		Assert.Equal(MPMessage.ActionType.GetRocket, back.action);
		Assert.Equal(new[] { 1, 2 }, back.ints);
		Assert.Equal(new[] { "a", null }, back.strs);
		// A message with no arrays decodes with null ints rather than an empty array.
		Assert.Null(MPMessage.FromByteArray(MPMessage.ToByteArray(new MPMessage())).ints);
		Assert.Equal("p2", back.senderId);

		// Bytes cut short by two, or the crafted 16-byte buffer below, decode to a message of type
		// UnKnow instead of throwing.
		Assert.Equal(MPMessage.MessageType.UnKnow, MPMessage.FromByteArray(bytes.Take(bytes.Length - 2).ToArray()).type);
		byte[] tooLong = new byte[16];
		tooLong[4] = 3;
		tooLong[12] = 9;
		Assert.Equal(MPMessage.MessageType.UnKnow, MPMessage.FromByteArray(tooLong).type);
	}

	[Fact]
	public void MultiplayerResult_PrizeByPlaceSavedOnce()
	{
		OpenRoom();
		NativeClient.Join("p3", "Third Beagle");
		Host.Frame();
		// p2 finishes with 50 and the local game later with 60; p3 leaves before finishing, so the
		// local player is second of two.
		Receive("p2", MPMessage.MessageType.FinishGame, new[] { 4 }, new[] { 50f });
		Host.Frame();
		// A player who has not finished leaves; the finisher keeps the place.
		NativeClient.Leave("p3");
		Host.Frame();
		Game.coinCollected = 5;
		Mpc.SendFinishGame(60f, 5);
		Load("MPResultScene");
		// The result screen gets four podium and four list slots before two frames let it start.
		MPResult result = Obj("Result").AddComponent<MPResult>();
		result.coinTxt = Label("Coins");
		result.coinSound = result.gameObject.AddComponent<AudioSource>();
		result.beagle = new GameObject[4];
		result.avatars = new GameObject[4];
		result.nameTxt = new GameObject[4];
		result.nameListTxt = new GameObject[4];
		result.timeListTxt = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			result.beagle[i] = Obj("Podium" + i);
			result.avatars[i] = Obj("Avatar" + i);
			result.avatars[i].AddComponent<Renderer>();
			result.nameTxt[i] = Obj("PodiumName" + i);
			result.nameTxt[i].AddComponent<TextMesh>();
			result.nameListTxt[i] = Label("Name" + i).gameObject;
			result.timeListTxt[i] = Label("Time" + i).gameObject;
		}
		result.winnerTxt = Label("Winner").gameObject;
		result.coinIcon = Obj("CoinIcon");
		Host.Frames(2);
		// Two frames in, the prize already brings the total to 155, p2 is on the top podium and
		// the third is hidden; 130 frames later the place text shows and the total is unchanged,
		// so the prize is saved once.
		Assert.Equal(155, GameController.TotalCoinCollected);
		Assert.Equal("Remote Beagle", result.nameTxt[0].GetComponent<TextMesh>().text);
		Assert.False(result.beagle[2].activeSelf);
		Assert.Equal("60.00", result.timeListTxt[0].GetComponent<Text>().text);

		Host.Frames(130);
		Assert.Equal("2nd Place", result.winnerTxt.GetComponent<Text>().text);
		Assert.Equal(155, GameController.TotalCoinCollected);
		// Back must leave the room and return to multiplayerSelectScene without any exception
		// being logged.
		result.BackBtnPressed();
		Assert.DoesNotContain("Exception", Logged(Host.Frame));
		Assert.Null(NativeClient.Room);
		Assert.Equal("multiplayerSelectScene", ActiveScene);
	}
}
