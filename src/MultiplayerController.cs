/*
 * Runs the real-time multiplayer session for the race. It opens or joins rooms through the Play
 * Games real-time API, receives that API's room and message callbacks as its listener, and keeps
 * the shared roster that the room, race and HUD scripts read through the static mpc. Outgoing
 * messages are built by a Send method, serialized by MPMessage.ToByteArray and broadcast by
 * SendMessageToAll. Incoming bytes are decoded by MPMessage.FromByteArray and dispatched by type
 * to a Receive method. All roster changes from room callbacks pass through GetAllParticipants, and
 * finished players are kept ranked by run time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.IO;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class MultiplayerController: MonoBehaviour, RealTimeMultiplayerListener
{
	public const bool DEBUG = true;
	/// <summary>
	/// Sent as ints[4] of each wait-state message and compared in ReceiveWaitState. A peer
	/// reporting a higher value, up to 100, marks this client outdated.
	/// </summary>
	public const int MPC_VERSION = 1;
	
	/// <summary>
	/// Set by the first instance's Awake, and the other scripts shown reach the session through it.
	/// </summary>
	public static MultiplayerController mpc;
	/// <summary>
	/// Cached from GameController.game in Start. SendWaitState and UpdateMyColor read the local
	/// puppy look from it, so they need Start to have run first.
	/// </summary>
	private static GameController game;
	/// <summary>
	/// Static, so it survives scene loads. The first instance to wake keeps itself with
	/// DontDestroyOnLoad, and any later copy found in a scene destroys itself.
	/// </summary>
	public static bool created = false;

    //---------------------------------------------

	public class MPlayer
	{
		public string displayName;
		public string playerId;
		/// <summary>
		/// Indexes into GameController's texture arrays. Peer values arrive unchecked from
		/// ReceiveWaitState, so RoomNavScript clamps them before use.
		/// </summary>
		public int puppyColor;
		public int puppyCollar;
		public int puppyCloth;

		/// <summary>
		/// PositionHUDScript ranks racers by position.x, largest first.
		/// </summary>
		public Vector2 position;

		/// <summary>
		/// The last countdown value this player reported in a wait-state message.
		/// </summary>
		public float timeRemaining = 0;

		// result
		public float runTime = 0;
		public int coinCollected = 0;
		/// <summary>
		/// Set by SendFinishGame for the local player and by ReceiveFinishGame for peers. Finished
		/// players survive roster pruning in GetAllParticipants, and they are the only ones
		/// sortPlayerByFinishTime ranks.
		/// </summary>
		public bool isFinish = false;
		/// <summary>
		/// Set by OnParticipantLeft for a guest runner. PositionHUDScript removes such players from
		/// the standings.
		/// </summary>
		public bool isLeave = false;
	}

	// -- message system --
	[System.Serializable]
	public class MPMessage {
		public int id;
		
		/// <summary>
		/// Stored on the wire as its int value, so reordering members changes what peers decode;
		/// this also holds for ActionType.
		/// </summary>
		public enum MessageType {
			UnKnow,
			WaitState,
			StartGame,
			RunState,
			RunAction,
			FinishGame
		}
		public MessageType type;

		public enum ActionType {
	      UnKnow,
	      Jump,
	      Crouch,
	      Crash,
	      DblJump,
	      FlyUp,
	      FlyDown,
	      GetRocket,
	      GetSkate,
	      NoRocket,
	      NoSkate,
	      GetShield,
	      NoShield,
	   	}
		public ActionType action;

		/// <summary>
		/// What the payload means depends on the type. WaitState uses ints[0..4] and floats[0],
		/// RunState uses floats[0..3] and bools[0..2], and FinishGame uses floats[0] and ints[0].
		/// </summary>
		public int[] ints;
		public float[] floats;
		public string[] strs;
		public bool[] bools;

		/// <summary>
		/// Overwritten by SendMessageToAll for every outgoing message, and receivers match it
		/// against MPlayer.playerId.
		/// </summary>
		public string senderId;

		/// <summary>
		/// FromByteArray reads the fields back in this order. id, type and action go out as 32-bit
		/// ints. Then ints, floats, strings and bools each go out as a 32-bit count (-1 for null)
		/// followed by their elements, and senderId comes last. For example, four floats write
		/// count 4 and then 16 bytes.
		/// </summary>
		public static byte[] ToByteArray(MPMessage m)
	    {
	        using (var ms = new MemoryStream())
	        {
	            using (var writer = new BinaryWriter(ms))
	            {
	                writer.Write(m.id);
	                writer.Write((int)m.type);
	                writer.Write((int)m.action);
	                WriteInts(writer, m.ints);
	                WriteFloats(writer, m.floats);
	                WriteStrings(writer, m.strs);
	                WriteBools(writer, m.bools);
	                WriteString(writer, m.senderId);
	            }
	            // Called after the writer's using block has flushed it. MemoryStream.ToArray still
	            // works once the stream is closed.
	            return ms.ToArray();
	        }
	    }

	    // Convert a byte array to an Object
	    public static MPMessage FromByteArray(byte[] array)
	    {
	        // Null or empty input returns null, which makes the switch in
	        // OnRealTimeMessageReceived throw and land in its catch.
	        if (array == null || array.Length == 0) {
	        	Debug.LogWarning("Serialization of zero sized array!");
	        	return null;	
	        }
	        using (var memStream = new MemoryStream(array)) {
	        	try {
		            using (var reader = new BinaryReader(memStream)) {
		            	MPMessage obj = new MPMessage();
		            	obj.id = reader.ReadInt32();
		            	obj.type = (MessageType)reader.ReadInt32();
		            	obj.action = (ActionType)reader.ReadInt32();
		            	obj.ints = ReadInts(reader);
		            	obj.floats = ReadFloats(reader);
		            	obj.strs = ReadStrings(reader);
		            	obj.bools = ReadBools(reader);
		            	obj.senderId = ReadString(reader);
		            	return obj;
		            }
	        	}
	        	catch (Exception e) {
	        		Debug.LogError("Error when reading stream: " + e.Message);
	        		// A truncated or malformed buffer gives an empty message of type UnKnow, which
	        		// the dispatch switch ignores.
	        		return new MPMessage();
	        	}
	        }
	    }

	    /// <summary>
	    /// Each array writer puts the count first and writes -1 for null, so the reader can tell
	    /// null from an empty array.
	    /// </summary>
	    private static void WriteInts(BinaryWriter writer, int[] values)
	    {
	        writer.Write(values == null ? -1 : values.Length);
	        if (values == null) return;
	        foreach (var v in values) writer.Write(v);
	    }

	    private static void WriteFloats(BinaryWriter writer, float[] values)
	    {
	        writer.Write(values == null ? -1 : values.Length);
	        if (values == null) return;
	        foreach (var v in values) writer.Write(v);
	    }

	    private static void WriteBools(BinaryWriter writer, bool[] values)
	    {
	        writer.Write(values == null ? -1 : values.Length);
	        if (values == null) return;
	        foreach (var v in values) writer.Write(v);
	    }

	    private static void WriteStrings(BinaryWriter writer, string[] values)
	    {
	        writer.Write(values == null ? -1 : values.Length);
	        if (values == null) return;
	        foreach (var v in values) WriteString(writer, v);
	    }

	    /// <summary>
	    /// A presence flag comes before each string because BinaryWriter.Write(string) rejects
	    /// null. BinaryWriter length-prefixes the text itself.
	    /// </summary>
	    private static void WriteString(BinaryWriter writer, string value)
	    {
	        writer.Write(value != null);
	        if (value != null) writer.Write(value);
	    }

	    // reads an array length, rejecting lengths the remaining data cannot hold
	    private static int ReadCount(BinaryReader reader)
	    {
	        int count = reader.ReadInt32();
	        // Each element takes at least one byte, so a count larger than the bytes left can't be
	        // real, and throwing avoids allocating for it. For example, with 8 bytes left a count
	        // of 1000 throws, while -1 passes through.
	        if (count > reader.BaseStream.Length - reader.BaseStream.Position) {
	        	throw new EndOfStreamException("Array length exceeds message size");
	        }
	        return count;
	    }

	    private static int[] ReadInts(BinaryReader reader)
	    {
	        int count = ReadCount(reader);
	        // A negative count means the array was null when it was sent.
	        if (count < 0) return null;
	        int[] values = new int[count];
	        for (int i = 0; i < count; i++) values[i] = reader.ReadInt32();
	        return values;
	    }

	    private static float[] ReadFloats(BinaryReader reader)
	    {
	        int count = ReadCount(reader);
	        if (count < 0) return null;
	        float[] values = new float[count];
	        for (int i = 0; i < count; i++) values[i] = reader.ReadSingle();
	        return values;
	    }

	    private static bool[] ReadBools(BinaryReader reader)
	    {
	        int count = ReadCount(reader);
	        if (count < 0) return null;
	        bool[] values = new bool[count];
	        for (int i = 0; i < count; i++) values[i] = reader.ReadBoolean();
	        return values;
	    }

	    private static string[] ReadStrings(BinaryReader reader)
	    {
	        int count = ReadCount(reader);
	        if (count < 0) return null;
	        string[] values = new string[count];
	        for (int i = 0; i < count; i++) values[i] = ReadString(reader);
	        return values;
	    }

	    private static string ReadString(BinaryReader reader)
	    {
	        // Reads the flag written by WriteString, and reads the text only when that flag is
	        // true.
	        return reader.ReadBoolean() ? reader.ReadString() : null;
	    }
	}



    //---------------------------------------------

	public List<Participant> participants = new List<Participant>();
	/// <summary>
	/// Updated on each room callback from the connected participants, new ones added in their
	/// order; a player who leaves after finishing stays for the ranking.
	/// </summary>
	public List<MPlayer> players = new List<MPlayer>();
	/// <summary>
	/// Rebuilt from players after each finish message in ascending runTime, so index 0 holds the
	/// fastest finisher.
	/// </summary>
	public List<MPlayer> finishedPlayers = new List<MPlayer>(); // order by time
    /// <summary>
    /// Set by SendStartGame or by a peer's StartGame message. RoomNavScript loads the race scene
    /// when it sees this set.
    /// </summary>
    public bool isStartedGame = false;

    // ** array of all scenes
    public string[] allScenes = new string[]{
    	"MPcityScene", "MPcityScene2", "MPcityScene3", "MPcityScene4",
    	"MPparkScene", "MPparkScene2", "MPparkScene3", "MPparkScene4"
    };

    /// <summary>
    /// Index into allScenes, rolled again on each room request. ReceiveWaitState replaces it with
    /// the first joined participant's choice so every peer loads the same scene.
    /// </summary>
    public int selectedScene = 0;
    /// <summary>
    /// The room countdown in seconds. RoomNavScript resets it and counts it down, and
    /// ReceiveWaitState raises it to the largest value a peer reports.
    /// </summary>
    public float remainingTime;

    /// <summary>
    /// Set by OnRoomConnected. RoomNavScript switches between its waiting view and its countdown
    /// using this flag and the next one.
    /// </summary>
    public bool isRoomCreated = false;
    public bool isRoomCreateFailed = false;

    /// <summary>
    /// Filled by MPSceneController for the race. Run-state, run-action and leave handling look
    /// peers up here rather than in players.
    /// </summary>
    public List<MPGuestRunner> guestRunners; // guestobjects are also players but different class
    public MPRunner runner;

    public bool isQuickGame;

    /// <summary>
    /// Set when a peer reports a newer MPC_VERSION. RoomNavScript then leaves the room and shows
    /// latestMPCVer.
    /// </summary>
    public bool isOutdated = false;
    public int latestMPCVer;

	void Start () {
		game = GameController.game;
	}

	void Awake() {
		// Only the first instance becomes mpc. A duplicate is destroyed below and never replaces
		// it.
		if (mpc == null) {
			mpc = this;
		}

		// maintain only one object among scenes
		if (!created) {
			DontDestroyOnLoad(gameObject);
			created = true;
		} else {
			Destroy(gameObject);
		}
	}
	
	#region Public Methods
	/// <summary>
	/// Resets the room flags, rolls a new scene and requests a quick-match room with one to three
	/// opponents (two to four players) and variant 0, with this object as listener. Returns false
	/// without requesting anything when Play Games is missing or the user isn't signed in, and
	/// MultiplayerSelectNav then starts sign-in.
	/// </summary>
	public bool CreateQuickGame()
	{
		Debug.Log("CreateQuickGame()");

		isQuickGame = true;
		isRoomCreated = false;
		isRoomCreateFailed = false;
		isStartedGame = false;
		isOutdated = false;

		// reset random selected scene
		selectedScene = RandomScene();

		if (PlayGamesPlatform.Instance != null &&
			DataStore.isSignIn)
		{
			PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 3, 0, mpc);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same reset as CreateQuickGame, but opens the invitation screen instead, and it does not
	/// check sign-in.
	/// </summary>
	public void CreateWithInvitationScreen()
	{
		Debug.Log("CreateWithInvitationScreen()");

		isQuickGame = false;
		isRoomCreated = false;
		isRoomCreateFailed = false;
		isStartedGame = false;
		isOutdated = false;

		// reset random selected scene
		selectedScene = RandomScene();

		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 3, 0, mpc);
	}

	public void ShowWaitingRoom() {
		Debug.Log("ShowWaitingRoom()");

		PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
	}

	/// <summary>
	/// Resets the room flags and the scene choice, then opens the invitation inbox with this object
	/// as listener.
	/// </summary>
	public void AcceptFromInbox()
	{
		Debug.Log("AcceptFromInbox()");

		isQuickGame = false;
		isRoomCreated = false;
		isRoomCreateFailed = false;
		isStartedGame = false;

		// reset random selected scene
		selectedScene = RandomScene();

		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(mpc);
	}

	/// <summary>
	/// Updates player list.
	/// **Call after receive participants eg. OnRoomConnected, OnPeersConnected
	/// </summary>
	public void GetAllParticipants() {
		// Takes the connected list, then prunes and merges players in place. This way the existing
		// MPlayer objects, which guest runners hold, keep their looks and results.
		participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

		// drop the players gone from the room, but keep those who finished, so the players still
		// here keep their results and looks and the finishers keep their place
		players.RemoveAll(p => !p.isFinish && !participants.Exists(x => x.ParticipantId == p.playerId));

		foreach (var participant in participants) {
			bool haveAdded = false;

			// Iterates a copy so that a participant with status Left can be removed from players
			// inside the loop.
			foreach (var p in players.ToList()) {
				if (participant.ParticipantId == p.playerId) {
					p.displayName = participant.DisplayName;

					// check leave room
					if (participant.Status == Participant.ParticipantStatus.Left) {
						players.Remove(p);
					}

					haveAdded = true;
				}
			}

			// create new object for new participant
			if (!haveAdded) {
				// Only Joined participants become new players. A participant with any other status
				// is skipped until a later callback shows them joined.
				if (participant.Status == Participant.ParticipantStatus.Joined) {
					MPlayer p = new MPlayer();
					p.playerId = participant.ParticipantId;
					p.displayName = participant.DisplayName;

					players.Add(p);
				}
			}
		}

		// Runs last so the local entry, whether new or kept, carries this device's current look.
		UpdateMyColor();
	}

	public void UpdateMyColor() {
		foreach (var p in players) {
			if (p.playerId == GetMyParticipantId()) {
				p.puppyColor = game.puppyColor;
				p.puppyCollar = game.puppyCollar;
				p.puppyCloth = game.puppyCloth;
			}
		}
	}

	/// <summary>
	/// Returns true when parId is the first Joined entry in participants, false when an earlier
	/// Joined entry exists, and true when nobody has joined. For example, with [Invited A, Joined
	/// B, Joined C], B gives true and C gives false.
	/// </summary>
	public bool isFirstParticipant(string parId) {
		for (int i = 0; i < participants.Count; i++)
		{
			if (participants[i].Status == Participant.ParticipantStatus.Joined) {
				if (participants[i].ParticipantId == parId) {
					return true;
				}
				return false;
			}
		}
		return true;
	}

	public void LeaveRoom() {
		Debug.Log("LeaveRoom()");
		isRoomCreated = false;
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
	}

	/// <summary>
	/// If GetSelf throws, the error is logged and the fixed string below is returned as the id.
	/// </summary>
	public string GetMyParticipantId()
	{
		string parId = "";
		try {
			parId = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
		} catch (Exception e) {
			Debug.Log(e.Message);
			return "hello";
		}
		return parId;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the result always falls in 0 to
	/// allScenes.Length - 1.
	/// </summary>
	public int RandomScene() {
		return UnityEngine.Random.Range(0, allScenes.Count());
	}

	#endregion

	#region RealTimeMultiplayerListener implementation
	
	public void OnRoomSetupProgress(float percent)
	{
		Debug.Log("OnRoomSetupProgress: " + percent);
	}
	
	/// <summary>
	/// On success, marks the room created and loads the roster. isRoomCreateFailed mirrors the
	/// result either way, and RoomNavScript reacts to it.
	/// </summary>
	public void OnRoomConnected(bool success)
	{
		Debug.Log("OnRoomConnected success: " + success);
		if (success) {
			isRoomCreated = true;
			GetAllParticipants();
		}
		isRoomCreateFailed = !success;
	}
	
	public void OnLeftRoom()
	{
		Debug.Log("OnLeftRoom()");
	}
	
	/// <summary>
	/// Stops the leaver's on-screen runner first, then rebuilds the roster through
	/// GetAllParticipants.
	/// </summary>
	public void OnParticipantLeft(Participant participant)
	{
		Debug.Log("OnParticipantLeft(): " + participant.DisplayName);

		// check who left room, then stop this character
		foreach (var guest in guestRunners) {
			if (guest.player.playerId == participant.ParticipantId) {
				guest.player.isLeave = true;
				guest.PlayerLeave();
				Debug.Log("Participant: " + participant.ParticipantId + " has left.");
			}
		}

		GetAllParticipants();
	}
	
	public void OnPeersConnected(string[] participantIds)
	{
		Debug.Log("OnPeersConnected() count:" + participantIds.Length);
		GetAllParticipants();
	}
	
	public void OnPeersDisconnected(string[] participantIds)
	{
		Debug.Log("OnPeersDisconnected() count:" + participantIds.Length);
		GetAllParticipants();
	}

	/// <summary>
	/// Decode and handler errors are caught and logged here, including a message whose arrays are
	/// shorter than its handler indexes. Types with no case, such as UnKnow, are ignored.
	/// </summary>
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
	{
		Debug.Log("OnRealTimeMessageReceived() isReliable:" + isReliable + " sid:" + senderId);

		try{
			MPMessage m = MPMessage.FromByteArray(data);

			//** message handler
			switch (m.type)
			{
				case MPMessage.MessageType.WaitState:
					ReceiveWaitState(m);
					break;
				case MPMessage.MessageType.RunState:
					ReceiveRunState(m);
					break;
				case MPMessage.MessageType.RunAction:
					ReceiveRunAction(m);
					break;
				case MPMessage.MessageType.StartGame:
					ReceiveStartGame(m);
					break;
				case MPMessage.MessageType.FinishGame:
					ReceiveFinishGame(m);
					break;
			}
		}
		catch(Exception e)
		{
			Debug.Log("DeSerialize error: " + e.Message);
		}
	}

	/// <summary>
	/// Sends the message.
	/// Call this method to send message to all peers
	/// </summary>
	/// <param name="reliable">Whether to send reliably.</param>
	/// <param name="message">Message.</param>
	public void SendMessageToAll(bool reliable, MPMessage message)
	{
		Debug.Log("SendMessageToAll() isReliable:" + reliable);

		// senderId is set here on every outgoing message before serialization.
		message.senderId = GetMyParticipantId();
		byte[] data = MPMessage.ToByteArray(message);

		// Nothing is sent when Play Games or its real-time client is missing.
		if (PlayGamesPlatform.Instance != null && 
			PlayGamesPlatform.Instance.RealTime != null) {
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, data);
		}
	}

	#endregion

	#region Message Handler

	/// <summary>
	/// RoomNavScript sends this about once a second while waiting, unreliably. The indexes must
	/// match ReceiveWaitState: ints hold color, collar, cloth, scene and version, and floats[0]
	/// holds the countdown.
	/// </summary>
	public void SendWaitState()
	{
		MPMessage m = new MPMessage();
		m.type = MPMessage.MessageType.WaitState;
		m.floats = new float[1];
		m.ints = new int[5];

		m.ints[0] = game.puppyColor;
		m.ints[1] = game.puppyCollar;
		m.ints[2] = game.puppyCloth;
		m.ints[3] = selectedScene;
		m.ints[4] = MPC_VERSION;
		m.floats[0] = remainingTime;

		SendMessageToAll(false, m);
	}

	public void ReceiveWaitState(MPMessage m)
	{
		Debug.Log("ReceiveWaitState()");

		// update player
		foreach (var p in players) {
			Debug.Log("player matched");
			// Only the sender's entry is updated. A sender not yet in players is ignored until the
			// roster catches up.
			if (p.playerId == m.senderId) 
			{
				p.puppyColor = m.ints[0];
				p.puppyCollar = m.ints[1];
				p.puppyCloth = m.ints[2];
				
				//** update scene selection
				if (isFirstParticipant(m.senderId) &&
					m.ints[3] >= 0 && m.ints[3] < allScenes.Length) {
					// Only the first joined participant's choice is accepted, and only when it is
					// in range, so all peers settle on one scene.
					selectedScene = m.ints[3];
				}

				p.timeRemaining = m.floats[0];

				// update max time
				if (p.timeRemaining > remainingTime) {
					// Keeps the largest countdown heard. For example, a local 4.2 and a peer's 8.7
					// set remainingTime to 8.7.
					remainingTime = p.timeRemaining;
				}

				// check if other player has lastest version
				int otherVer = m.ints[4];
				// Version values above 100 are ignored.
				if (otherVer > MPC_VERSION && otherVer <= 100) {
					Debug.Log("other player has newer MPC_VERSION");
					isOutdated = true;
					latestMPCVer = otherVer;
				}
			}
		}
	}

	/// <summary>
	/// Sent unreliably for each discrete action. Position and speed go with it so the guest is
	/// placed correctly before the action plays.
	/// </summary>
	public void SendRunAction(MPMessage.ActionType action, float posX, float posY, float speedX, float speedY)
	{
		Debug.Log("SendRunAction(): " + action.ToString());

		MPMessage m = new MPMessage();
		m.senderId = GetMyParticipantId();
		m.type = MPMessage.MessageType.RunAction;
		m.action = action;
		m.floats = new float[4]; // posX, posY, speedX, speedY
		m.floats[0] = posX;
		m.floats[1] = posY;
		m.floats[2] = speedX;
		m.floats[3] = speedY;

		SendMessageToAll(false, m);
	}

	/// <summary>
	/// Finds the sender's guest runner, sets its position and speed, then plays the action. DblJump
	/// plays as a plain Jump, and FlyUp or FlyDown start the rocket first if it isn't running.
	/// Actions with no case only update the position.
	/// </summary>
	public void ReceiveRunAction(MPMessage m)
	{
		Debug.Log("ReceiveRunAction(): " + m.action.ToString());

		foreach (var p in guestRunners) 
		{
			if (p.player.playerId == m.senderId) 
			{
				float posX = m.floats[0];
				float posY = m.floats[1];
				float speedX = m.floats[2];
				float speedY = m.floats[3];

				p.UpdatePosition(posX, posY, speedX, speedY);

				switch (m.action)
				{
					case MPMessage.ActionType.Jump:
						p.Jump();
						break;

					case MPMessage.ActionType.Crouch:
						p.Crouch();
						break;

					case MPMessage.ActionType.Crash:
						p.Damage(50);
						break;

					case MPMessage.ActionType.DblJump:
						p.Jump();
						break;

					case MPMessage.ActionType.FlyUp:
						if (!p.isRocket) {
							p.StartRocket();
						}
						p.Jump();
						break;

					case MPMessage.ActionType.FlyDown:
						if (!p.isRocket) {
							p.StartRocket();
						}
						p.Crouch();
						break;

					case MPMessage.ActionType.GetRocket:
						p.StartRocket();
						break;

					case MPMessage.ActionType.NoRocket:
						p.EndRocket();
						break;

					case MPMessage.ActionType.GetSkate:
						p.StartSkate();
						break;

					case MPMessage.ActionType.NoSkate:
						p.EndSkate();
						break;

					case MPMessage.ActionType.GetShield:
						p.StartShield();
						break;

					case MPMessage.ActionType.NoShield:
						p.EndShield();
						break;
				}

				break; // player match
			}
		}
	}

	/// <summary>
	/// Periodic unreliable state update. The floats carry position and speed, and the bools carry
	/// skate, rocket and shield, in the order ReceiveRunState reads them.
	/// </summary>
	public void SendRunState(float posX, float posY, float speedX, float speedY, 
	                         bool isSkate, bool isRocket, bool isShield)
	{
		MPMessage m = new MPMessage();
		m.type = MPMessage.MessageType.RunState;
		m.senderId = GetMyParticipantId();
		m.floats = new float[4]; // posX, posY, speedX, speedY
		m.floats[0] = posX;
		m.floats[1] = posY;
		m.floats[2] = speedX;
		m.floats[3] = speedY;
		m.bools = new bool[3];
		m.bools[0] = isSkate;
		m.bools[1] = isRocket;
		m.bools[2] = isShield;

		SendMessageToAll(false, m);
	}

	/// <summary>
	/// Overwrites the matching guest's position, speed and power-up flags in one call.
	/// </summary>
	public void ReceiveRunState(MPMessage m)
	{
		foreach (var p in guestRunners) 
		{
			if (p.player.playerId == m.senderId) 
			{
				float posX = m.floats[0];
				float posY = m.floats[1];
				float speedX = m.floats[2];
				float speedY = m.floats[3];

				bool isSkate = m.bools[0];
				bool isRocket = m.bools[1];
				bool isShield = m.bools[2];

				p.UpdatePosition(posX, posY, speedX, speedY, isSkate, isRocket, isShield);
			}
		}
	}

	/// <summary>
	/// Sent reliably. Also sets isStartedGame locally, so the sender's own room proceeds as well.
	/// </summary>
	public void SendStartGame()
	{
		MPMessage m = new MPMessage();
		m.type = MPMessage.MessageType.StartGame;
		m.senderId = GetMyParticipantId();

		SendMessageToAll(true, m);

		isStartedGame = true;
	}

	public void ReceiveStartGame(MPMessage m)
	{
		isStartedGame = true;
	}

	/// <summary>
	/// Sends a reliable finish report with the run time and coins. It also marks the local player's
	/// entry finished, then rebuilds the ranking.
	/// </summary>
	public void SendFinishGame(float runTime, int coinCollected)
	{
		MPMessage m = new MPMessage();
		m.type = MPMessage.MessageType.FinishGame;
		m.floats = new float[1];
		m.floats[0] = runTime;
		m.ints = new int[1];
		m.ints[0] = coinCollected;
		m.senderId = GetMyParticipantId();

		// send message all
		SendMessageToAll(true, m);

		// set self player runTime
		foreach (var p in players) {
			if (p.playerId == GetMyParticipantId()) {
				p.isFinish = true;
				p.runTime = runTime;
				p.coinCollected = coinCollected;
				break;
			}
		}

		finishedPlayers = sortPlayerByFinishTime(players);
	}

	/// <summary>
	/// Marks the sender finished with their reported time and coins, then rebuilds the ranking. If
	/// the sender isn't in players, only the rebuild happens.
	/// </summary>
	public void ReceiveFinishGame(MPMessage m)
	{
		foreach (var p in players) {
			if (p.playerId == m.senderId) {
				p.isFinish = true;
				p.runTime = m.floats[0];
				p.coinCollected = m.ints[0];

				break;
			}
		}

		finishedPlayers = sortPlayerByFinishTime(players);
	}

	/// <summary>
	/// Keeps finished players only and orders them by ascending runTime. OrderBy is stable, so
	/// equal times keep roster order. For example, runTimes 42.1, unfinished and 38.5 give [38.5,
	/// 42.1].
	/// </summary>
	public List<MPlayer> sortPlayerByFinishTime(List<MPlayer> playersList) {
		List<MPlayer> sorted = new List<MPlayer>();

		foreach (var p in playersList) {
			if (p.isFinish) {
				sorted.Add(p);
			}
		}

		sorted = sorted.OrderBy(o => o.runTime).ToList();

		return sorted;
	}
	

	#endregion

}
