// Stand-in for the Play Games services behind the plugin's device client, not the services
// themselves: one local player, and saved games, leaderboards, achievements and a real-time room
// kept in this process. Each answer comes on a later frame, as the services' answers do. The static
// members marked "stand-in only" are the host's side: what the player and the other players do.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.Native
{
	public class NativeClient : IPlayGamesClient, ISavedGameClient, IRealTimeMultiplayerClient
	{
		public class Slot : ISavedGameMetadata
		{
			public string Filename;
			public bool IsOpen { get; set; }
			public byte[] Data = new byte[0];
			public TimeSpan PlayedTime;
		}

		public class Message
		{
			public bool Reliable;
			public byte[] Data;
		}

		/// <summary>Stand-in only: the local player.</summary>
		public static readonly Participant Player = new Participant { ParticipantId = "local", DisplayName = "Local Beagle" };
		/// <summary>Stand-in only: the player dismisses the sign-in.</summary>
		public static bool DismissSignIn;
		public static bool SignedIn;
		/// <summary>Saved games by name, as committed.</summary>
		public static readonly Dictionary<string, Slot> Slots = new Dictionary<string, Slot>();
		/// <summary>Each leaderboard's best score.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		/// <summary>Each achievement's progress: 100 is unlocked, 0 revealed.</summary>
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		/// <summary>The room's participants, listed by id; null when there is no room.</summary>
		public static List<Participant> Room;
		/// <summary>What this player sent to the room, as the others get it.</summary>
		public static readonly List<Message> Sent = new List<Message>();
		static RealTimeMultiplayerListener listener;
		static uint minOpponents;
		static bool connected;

		readonly PlayGamesClientConfiguration config;

		public NativeClient(PlayGamesClientConfiguration config, GooglePlayGames.Android.AndroidClient platform)
		{
			this.config = config;
		}

		public void Authenticate(Action<bool> callback)
		{
			Host.Later(() => {
				SignedIn = !DismissSignIn;
				callback(SignedIn);
			});
		}

		public void SignOut() { SignedIn = false; }

		public void SubmitScore(string board, long score, Action<bool> callback)
		{
			if (SignedIn) {
				long best;
				Scores[board] = Scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
			}
			Answer(callback, SignedIn);
		}

		public void UpdateAchievement(string id, double progress, Action<bool> callback)
		{
			if (SignedIn) {
				double now;
				Achievements[id] = Achievements.TryGetValue(id, out now) ? Math.Max(now, progress) : progress;
			}
			Answer(callback, SignedIn);
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			if (SignedIn) {
				double now;
				Achievements.TryGetValue(id, out now);
				Achievements[id] = now + steps;
			}
			Answer(callback, SignedIn);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + string.Join(", ", Achievements.Select(a => a.Key + " " + a.Value)));
		}

		public void ShowLeaderboardUI(string board)
		{
			Debug.Log("Leaderboard " + (board ?? "all") + ": " + string.Join(", ",
				Scores.Where(s => board == null || s.Key == board).Select(s => s.Key + " " + s.Value)));
		}

		public ISavedGameClient GetSavedGameClient() { return config.IsSavedGamesEnabled ? this : null; }
		public IRealTimeMultiplayerClient GetRtmpClient() { return this; }

		static void Answer<T>(Action<T> callback, T value) { Host.Later(() => callback(value)); }

		// -- saved games --

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			bool ok = SignedIn;
			Host.Later(() => callback(ok ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError,
				ok ? new Slot { Filename = filename, IsOpen = true } : null));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
		{
			Slot stored;
			byte[] data = Slots.TryGetValue(((Slot)metadata).Filename, out stored) ? stored.Data : new byte[0];
			Host.Later(() => callback(SavedGameRequestStatus.Success, data));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Slot open = (Slot)metadata;
			if (!open.IsOpen) {
				Host.Later(() => callback(SavedGameRequestStatus.BadInputError, null));
				return;
			}
			open.IsOpen = false;
			Slot stored = new Slot { Filename = open.Filename, Data = data, PlayedTime = update.PlayedTime ?? TimeSpan.Zero };
			Slots[open.Filename] = stored;
			Host.Later(() => callback(SavedGameRequestStatus.Success, stored));
		}

		public void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool showCreate, bool showDelete,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			Slot stored = Slots.Values.FirstOrDefault();
			Host.Later(() => callback(stored != null ? SelectUIStatus.SavedGameSelected : SelectUIStatus.UserClosedUI, stored));
		}

		// -- real-time room --

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			OpenRoom(minOpponents, listener);
		}

		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			OpenRoom(minOpponents, listener);
		}

		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			OpenRoom(1, listener);
		}

		static void OpenRoom(uint min, RealTimeMultiplayerListener roomListener)
		{
			listener = roomListener;
			if (!SignedIn) {
				// The services set up no room for a player who is not signed in.
				Host.Later(() => roomListener.OnRoomConnected(false));
				return;
			}
			Room = new List<Participant> { Player };
			minOpponents = min;
			connected = false;
		}

		public void ShowWaitingRoomUI()
		{
			Debug.Log("Waiting room: " + (Room == null ? "no room" : string.Join(", ", Room.Select(p => p.DisplayName))));
		}

		public List<Participant> GetConnectedParticipants() { return Room == null ? new List<Participant>() : new List<Participant>(Room); }
		public Participant GetSelf() { return Room == null ? null : Player; }
		public void SendMessageToAll(bool reliable, byte[] data) { Sent.Add(new Message { Reliable = reliable, Data = data }); }

		public void LeaveRoom()
		{
			Room = null;
			RealTimeMultiplayerListener left = listener;
			Host.Later(() => left.OnLeftRoom());
		}

		/// <summary>Stand-in only: another player joins the room.</summary>
		public static void Join(string id, string name)
		{
			Room.Add(new Participant { ParticipantId = id, DisplayName = name });
			Room.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
			RealTimeMultiplayerListener l = listener;
			bool connects = !connected && Room.Count - 1 >= minOpponents;
			connected |= connects;
			Host.Later(() => {
				l.OnPeersConnected(new[] { id });
				if (connects) l.OnRoomConnected(true);
			});
		}

		/// <summary>Stand-in only: another player leaves the room.</summary>
		public static void Leave(string id)
		{
			Participant p = Room.Find(x => x.ParticipantId == id);
			Room.Remove(p);
			p.Status = Participant.ParticipantStatus.Left;
			RealTimeMultiplayerListener l = listener;
			Host.Later(() => {
				l.OnParticipantLeft(p);
				l.OnPeersDisconnected(new[] { id });
			});
		}

		/// <summary>Stand-in only: another player's message reaches this one.</summary>
		public static void Receive(string senderId, bool reliable, byte[] data)
		{
			RealTimeMultiplayerListener l = listener;
			Host.Later(() => l.OnRealTimeMessageReceived(reliable, senderId, data));
		}
	}
}

namespace GooglePlayGames.Android
{
	/// <summary>The device platform the native client runs on; nothing to do here.</summary>
	public class AndroidClient { }
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static void d(string message)
		{
			if (PlayGamesPlatform.DebugLogEnabled) Debug.Log(" [Play Games] " + message);
		}
	}
}
