// Stand-in for the Play Games plugin (GooglePlayGames), not the plugin itself: the platform the
// game and Social call, the client types PlayGamesClientFactory names, and the data types of saved
// games and real-time rooms.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled;
		readonly IPlayGamesClient client;

		PlayGamesPlatform(PlayGamesClientConfiguration config)
		{
			client = PlayGamesClientFactory.GetPlatformPlayGamesClient(config);
		}

		public static PlayGamesPlatform Instance {
			get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			instance = new PlayGamesPlatform(config);
		}

		/// <summary>Makes this platform the one Social hands its calls to.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// Here localUser is the platform object itself, while the plugin's platform returns a
		/// separate local-user object.
		/// </summary>
		public ILocalUser localUser { get { return this; } }
		public void Authenticate(Action<bool> callback) { client.Authenticate(callback); }
		public void SignOut() { client.SignOut(); }
		public ISavedGameClient SavedGame { get { return client.GetSavedGameClient(); } }
		public IRealTimeMultiplayerClient RealTime { get { return client.GetRtmpClient(); } }
		public void ReportScore(long score, string board, Action<bool> callback) { client.SubmitScore(board, score, callback); }
		public void ReportProgress(string id, double progress, Action<bool> callback) { client.UpdateAchievement(id, progress, callback); }
		public void IncrementAchievement(string id, int steps, Action<bool> callback) { client.IncrementAchievement(id, steps, callback); }
		public void ShowAchievementsUI() { client.ShowAchievementsUI(); }
		public void ShowLeaderboardUI() { client.ShowLeaderboardUI(null); }
		public void ShowLeaderboardUI(string board) { client.ShowLeaderboardUI(board); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }

	public class PlayGamesClientConfiguration
	{
		public bool IsSavedGamesEnabled;

		public class Builder
		{
			bool savedGames;
			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { IsSavedGamesEnabled = savedGames }; }
		}
	}

	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		void SignOut();
		void SubmitScore(string board, long score, Action<bool> callback);
		void UpdateAchievement(string id, double progress, Action<bool> callback);
		void IncrementAchievement(string id, int steps, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI(string board);
		ISavedGameClient GetSavedGameClient();
		IRealTimeMultiplayerClient GetRtmpClient();
	}

	/// <summary>The editor's client: sign-in fails and there are no services.</summary>
	public class DummyClient : IPlayGamesClient
	{
		/// <summary>
		/// The callbacks are called without a null check in this stub, so a null one throws here;
		/// the plugin's DummyClient skips it.
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback(false); }
		public void SignOut() { }
		public void SubmitScore(string board, long score, Action<bool> callback) { callback(false); }
		public void UpdateAchievement(string id, double progress, Action<bool> callback) { callback(false); }
		public void IncrementAchievement(string id, int steps, Action<bool> callback) { callback(false); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI(string board) { }
		public ISavedGameClient GetSavedGameClient() { return null; }
		public IRealTimeMultiplayerClient GetRtmpClient() { return null; }
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime }
	/// <summary>
	/// This enum has fewer statuses than the plugin's, with no timeout or internal error, and its
	/// values are numbered from 0 in declaration order rather than using the plugin's values.
	/// </summary>
	public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }
	public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public TimeSpan? PlayedTime;

		public struct Builder
		{
			TimeSpan? playedTime;
			public Builder WithUpdatedPlayedTime(TimeSpan time) { playedTime = time; return this; }
			/// <summary>The description is shown only in the services' own UI, so it is not kept.</summary>
			public Builder WithUpdatedDescription(string text) { return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { PlayedTime = playedTime }; }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool showCreate, bool showDelete,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Public settable fields with Joined as the default status. In the plugin, participants come
	/// from the services with read-only properties and more statuses.
	/// </summary>
	public class Participant
	{
		public enum ParticipantStatus { Joined, Left }
		public string ParticipantId;
		public string DisplayName;
		public ParticipantStatus Status = ParticipantStatus.Joined;
	}

	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient
	{
		void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void AcceptFromInbox(RealTimeMultiplayerListener listener);
		void ShowWaitingRoomUI();
		List<Participant> GetConnectedParticipants();
		Participant GetSelf();
		void SendMessageToAll(bool reliable, byte[] data);
		void LeaveRoom();
	}
}
