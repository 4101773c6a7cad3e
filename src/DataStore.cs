/*
 * Holds the game's save data in one static instance and moves it between a binary file in the
 * app's persistent data folder and a Google Play Games cloud save. Cloud loading runs as a
 * callback chain: SignIn, OnSignIn, LoadCloud, OnSavedGameOpenend, LoadGameData and then
 * OnSavedGameDataRead, which keeps whichever of the cloud and local copies has more play time. Any
 * failed step falls back to LoadLocal. Cloud saving commits against the metadata stored by the
 * last successful open. The status fields and GameController.loadingCompleted report progress to
 * the rest of the game.
 */
using System.Linq;
using System.IO;					//File Access
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;
using System;

// #################################################
// This script make the game data.
// Using Local storage and Cloud storage.
// Switch to local if cloud storage is not working.
// ################################################

[Serializable]
public class DataStore{

	/// <summary>
	/// This is appended directly to Application.persistentDataPath, so the leading slash supplies
	/// the path separator.
	/// </summary>
	private const string SAVEFILE = "/savedGames.gd";
	private const string SAVENAME = "savedGame";
	private const bool DEBUG = true;

	/// <summary>
	/// This is the shared save state that every save method writes and every load path replaces
	/// with a new object.
	/// </summary>
	public static DataStore saveGame = new DataStore();
	public static bool isSignIn = false;
	
	// Saved Game in the Google Cloud
	private static ISavedGameMetadata gameMeta = null;
	/// <summary>
	/// This is set to InProgress when a cloud operation starts and to Success or Failed when its
	/// callback chain ends.
	/// </summary>
	public static SaveStatus saveToCloudStatus = SaveStatus.UnKnow;
	public static SaveStatus loadFromCloudStatus = SaveStatus.UnKnow;
	public enum SaveStatus {UnKnow, InProgress, Success, Failed};

	[Serializable]
	public class Level
	{
		public int levelNum;
		public bool isCompleted;
		public long highScore;
		public int stars;
		public int lastDistance;
		public int coinCollected;
	}

	[Serializable]
	public class Episode
	{
		public int episodeNum;
		public bool isCompleted;
		public long highScore;
		public int stars;
	}

	[Serializable]
	public class ItemP
	{
		public int itemId;
		public string itemName;
		public int itemTypeId;
		public bool enabled;
		public bool purchased;
	}

	[Serializable]
	public class Consumable
	{
		public int consumableId;
		public string consumableName;
		public int consumableTypeId;
		public bool enabled;
		public bool purchased;
	}

	// Restricts deserialization to the save data types
	private sealed class SaveDataBinder : SerializationBinder
	{
		/// <summary>
		/// Only these save classes and their list and array forms may be created when reading save
		/// bytes, whether from the file or the cloud.
		/// </summary>
		private static readonly Type[] allowedTypes = new Type[] {
			typeof(DataStore), typeof(Level), typeof(Episode), typeof(ItemP), typeof(Consumable),
			typeof(List<Level>), typeof(List<Episode>), typeof(List<ItemP>), typeof(List<Consumable>),
			typeof(Level[]), typeof(Episode[]), typeof(ItemP[]), typeof(Consumable[])
		};

		/// <summary>
		/// Only the full type name is compared, and the assembly name is ignored. Any name outside
		/// the list throws, which ends the whole deserialization.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in allowedTypes)
			{
				if (type.FullName == typeName)
				{
					return type;
				}
			}

			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	// save data
	public int lastCompletedLevel;
	public long totalCoin;
	public bool isNotFirstPlay;
	public double totalPlayTime;
	public long totalRunDistance;

	public List<Level> levels = new List<Level> ();
	public List<Episode> episodes = new List<Episode> ();
	public List<ItemP> itemPs = new List<ItemP> ();
	public List<Consumable> consumables = new List<Consumable> ();

	////////////////////////////
	//// For Cloud Storage
	////////////////////////////

	// byte[] <-> DataStore
	private static byte[] ToByteArray(DataStore ds)
	{
		Debug.Log("ToByteArray()");

		BinaryFormatter bf = new BinaryFormatter();
		using (var ms = new MemoryStream())
		{
			bf.Serialize(ms, ds);
			return ms.ToArray();
		}
	}


	// convert serialized data to DataStore
	private static DataStore FromByteArray(byte[] array)
	{
		Debug.Log("FromByteArray()");

		// A null or empty buffer returns null. OnSavedGameDataRead treats null as having no usable
		// cloud save and loads locally instead.
		if (array == null || array.Length == 0)
		{
			Debug.LogWarning("Serialization of zero sized array!");
			return null;
		}

		using (var ms = new MemoryStream(array))
		{
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SaveDataBinder();
				DataStore save = (DataStore) bf.Deserialize(ms);
				return save;
			}
			catch (Exception ex)
			{
				Debug.LogError("Error when reading stream: " + ex.Message);
				// Unreadable bytes give an empty save with zero play time. The comparison in
				// OnSavedGameDataRead then picks the local copy if it has any play time.
				return new DataStore();
			}
		}
	}


	////////////////////////////
	////// For Local Storage
	////////////////////////////
	//(local) Check the save file exist
	public static bool CheckLocalExist()
	{
		Debug.Log("CheckLocalExist()");

		if (File.Exists(Application.persistentDataPath + SAVEFILE))
		{
			return true;
		}

		return false;
	}


	// Called when complete level or press exit button.
	public static void SaveLocal()  
	{
		Debug.Log("SaveLocal()");

		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any existing file. Nothing here catches exceptions, so a write
		// failure reaches the caller.
		using (FileStream file = File.Create (Application.persistentDataPath + SAVEFILE)) {
			bf.Serialize(file, saveGame);
		}

		Debug.Log("Save game to Local Success.");
	}


	// Load game from Local storage
	public static void LoadLocal()
	{
		Debug.Log("LoadLocal()");

		// A missing file and an unreadable file both leave saveGame as a fresh object, so callers
		// always find it non-null afterwards.
		try {
			
			if(File.Exists (Application.persistentDataPath + SAVEFILE))
			{
				
				BinaryFormatter bf = new BinaryFormatter ();
				bf.Binder = new SaveDataBinder();
				using (FileStream file = File.Open (Application.persistentDataPath + SAVEFILE, FileMode.Open)) {
					saveGame = (DataStore) bf.Deserialize (file);
				}

				Debug.Log("Save Game load from LOCAL.");
				
			} else {

				// Create new save file
				saveGame = new DataStore();
				Debug.Log("Create new save file.");
				
			}
			
		} catch (Exception ex) {
			
			saveGame = new DataStore ();
			Debug.Log("Can't open save file." + ex.Message);
			
		}

		// local data loadin completed
		GameController.loadingCompleted = true;
	}

	// Method to load game for sync with cloud save
	public static DataStore LoadLocalforCmp()
	{
		Debug.Log("LoadLocalforCmp()");

		// This default instance is returned when the file is missing or cannot be read, which
		// gives it zero play time in the cloud comparison.
		DataStore saveTemp = new DataStore();

		try {
			
			//If file exists open file and set saveGame to the one saved in file
			if (File.Exists (Application.persistentDataPath + SAVEFILE))
			{
				Debug.Log ("LoadLocalforCmp() file is exist.");

				BinaryFormatter bf = new BinaryFormatter ();
				bf.Binder = new SaveDataBinder();
				using (FileStream file = File.Open (Application.persistentDataPath + SAVEFILE, FileMode.Open)) {
					saveTemp = (DataStore) bf.Deserialize (file);
				}

				return saveTemp;
			}
			else
			{
				return saveTemp;
			}

		} catch (Exception ex) {
			Debug.Log ("Can't open save file." + ex.Message);

			return saveTemp;
		}
	}

	////////////////////////////
	//// For CLOUD Storage
	////////////////////////////

	// Load data from cloud save (Google Cloud)
	public static void LoadCloud()
	{
		Debug.Log("LoadCloud()");

		// Cloud loading started
		loadFromCloudStatus = SaveStatus.InProgress;

		// Call OnSavedGameOpenend() when Google Play gets the cloud save request
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		// Without a saved-game client, loading goes straight to the local file.
		if (savedGameClient != null)
		{
			Debug.Log("savedGameClient not null.");
			// The cloud resolves any conflict between saved versions by keeping the one with the
			// longest playtime before OnSavedGameOpenend runs.
			savedGameClient.OpenWithAutomaticConflictResolution(SAVENAME,
		         																DataSource.ReadCacheOrNetwork,
		         															    ConflictResolutionStrategy.UseLongestPlaytime,
		        															    OnSavedGameOpenend);
		}
		else
		{
			loadFromCloudStatus = SaveStatus.Failed;
			Debug.Log ("savedGameClient is null, Can't get saveGameClient switch to local.");
			LoadLocal ();
		}
	}


	// This method will be called when google play's method is completed
	public static void OnSavedGameOpenend(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("OnSavedGameOpened()");

		if (status == SavedGameRequestStatus.Success)
		{
			//Save game opened Sucessfully, now read its data
			gameMeta = game;
			// The opened metadata is kept so that SaveCloud can later commit to the same save.
			LoadGameData(game);
		}
		else
		{
			Debug.Log("OnSavedGameOpened() not success.");

			Debug.LogError(status.ToString());

			loadFromCloudStatus = SaveStatus.Failed;
			LoadLocal();
		}
	}

	// LoadGameData() actually loads and hands over to  OnSavedGameDataRead
	private static void   LoadGameData (ISavedGameMetadata game)
	{
		Debug.Log("LoadGameData()");

		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
	}

	private static void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		Debug.Log("OnSavedGameDataRead()");

		if (status == SavedGameRequestStatus.Success)
		{
			saveGame = FromByteArray(data);

			// The local copy is read so that play time decides the winner. With a cloud total of
			// 120 s and a local total of 300 s, local is kept. On a tie the cloud copy is kept,
			// because the comparison is strict.
			DataStore saveTemp = LoadLocalforCmp();

			Debug.Log ("Save game Loaded from google play.");

			if (saveGame == null)	// first sign-in
			{
				loadFromCloudStatus = SaveStatus.Failed;
				LoadLocal();
			}
			else
			{
				// Do sync and switch to true local
				if (saveGame.totalPlayTime < saveTemp.totalPlayTime) {
					//we will swap out the selected data with our true local state
					saveGame = saveTemp;
					
					Debug.Log("Local has more PlayTime.");

					loadFromCloudStatus = SaveStatus.Success;
				} else {
					Debug.Log("Load from cloud successed.");
					loadFromCloudStatus = SaveStatus.Success;
				}
			}
		}
		else
		{
			Debug.LogError(status.ToString());
			Debug.Log("LoadGameData() not success, loading local.");

			loadFromCloudStatus = SaveStatus.Failed;
			LoadLocal();
		}

		// Loading is flagged complete on every branch, including the ones that already went
		// through LoadLocal.
		GameController.loadingCompleted = true;
	}

	// Save saveGame to cloud(google cloud)
	public static void SaveCloud()
	{
		Debug.Log("SaveCloud()");

		// On cloud save enabled
		saveToCloudStatus = SaveStatus.InProgress;

		try {

			// DataStore -> serialized byte[] data
			byte[] data = ToByteArray(saveGame);
			// The play time is captured now, because the commit may run later inside the reopen
			// callback.
			double playTime = saveGame.totalPlayTime;

			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			// check saveGame is opened
			if (!gameMeta.IsOpen)
			{
				// This branch reads gameMeta, so it needs an earlier successful cloud open. If
				// gameMeta is still null, the access throws and the catch below marks the save
				// Failed.
				Debug.Log("SaveMeta is not opened, Opening.");
				savedGameClient.OpenWithAutomaticConflictResolution(SAVENAME,
		         			DataSource.ReadCacheOrNetwork,
		         			ConflictResolutionStrategy.UseLongestPlaytime,
		        			(status, game) => {
						// On a failed reopen nothing is committed and the save is marked Failed.
						if (status == SavedGameRequestStatus.Success) {

							Debug.Log("SaveMeta Opened successfully.");
							gameMeta = game;
							// The commit continues only after a successful reopen, using the byte
							// array and play time captured before the reopen.
							UpdateGameMeta(playTime, savedGameClient, data);
						} else {
							saveToCloudStatus = SaveStatus.Failed;
						}
					});
			}
			else
			{
				UpdateGameMeta(playTime, savedGameClient, data);
			}
		} catch (Exception ex) {
			// This catch covers only the synchronous steps. Failures reported later by callbacks
			// set the status inside those callbacks.
			Debug.Log("Unable to save to cloud." + ex.Message);

			saveToCloudStatus = SaveStatus.Failed;
		}
	}

	private static void UpdateGameMeta (double playTime, ISavedGameClient savedGameClient, byte[] data)
	{
		Debug.Log ("UpdateGameMeta()");
		Debug.Log ("gameMeta is " + gameMeta.ToString());

		// Commit save data to cloud
		// Platform specific code that sets various
		// metadata fields for saved game.  Please
		// follow the correct guidance for your platform
		SavedGameMetadataUpdate.Builder builder =
				new SavedGameMetadataUpdate.Builder ();
		// The cloud played time comes from the save's total in seconds, so 3600 becomes one hour.
		// The description holds the device's local time.
		builder = builder
					.WithUpdatedPlayedTime (TimeSpan.FromSeconds(playTime))
					.WithUpdatedDescription ("Saved game at " + DateTime.Now);

		SavedGameMetadataUpdate updatedMetadata = builder.Build ();

		// The upload result arrives in OnSavedGameWritten, which sets the final saveToCloudStatus.
		savedGameClient.CommitUpdate (gameMeta, updatedMetadata, data,
		                              OnSavedGameWritten);
	}

	public static void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("OnSaveGameWritten()");

		if (status == SavedGameRequestStatus.Success) {
			// The returned metadata replaces the stored one, so the next SaveCloud commits against
			// the latest version.
			gameMeta = game;

			Debug.Log ("Save to Cloud success.");

			saveToCloudStatus = SaveStatus.Success;
		} else {
			Debug.Log("OnSavedGameWritten() not success.");
			Debug.LogError(status.ToString());

			saveToCloudStatus = SaveStatus.Failed;
		}
	}

	public static void ShowSelectUI()
	{
		Debug.Log("ShowSelectUI()");

		// The picker lists up to five saves and lets the player create new saves or delete
		// existing ones.
		uint maxNumToDisplay = 5;
		bool allowCreateNew = true;
		bool allowDelete = true;

		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ShowSelectSavedGameUI("Select saved game",
		                                      maxNumToDisplay,
		                                      allowCreateNew,
		                                      allowDelete,
		                                      OnSavedGameSelected);
	}

	public static void OnSavedGameSelected (SelectUIStatus status, ISavedGameMetadata game)
	{
		Debug.Log("OnSavedGameSelected()");

		if (status == SelectUIStatus.SavedGameSelected) {

			Debug.Log ("Loading Game Data");
			gameMeta = game;
			// A picked save goes through the same read and play-time comparison as an automatic
			// cloud load.
			LoadGameData(game);
		} else {
			Debug.Log ("Switching to local");
			// Cancelling or any other non-selection result loads the local file.
			LoadLocal();
		}
	}


	public static void InitCloud()
	{
		Debug.Log("InitCloud()");

		PlayGamesClientConfiguration config = new
			PlayGamesClientConfiguration.Builder ()
				.EnableSavedGames ().Build ();
		// Saved games must be enabled in this configuration for
		// PlayGamesPlatform.Instance.SavedGame to serve the cloud methods.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activation makes Google Play Games the Social platform, so SignIn's
		// Social.localUser.Authenticate goes through it.
		PlayGamesPlatform.Activate ();
	}


	public static void SignIn()
	{
		Debug.Log("SignIn()");

		Social.localUser.Authenticate(OnSignIn);
	}


	public static void SignOut()
	{
		Debug.Log("SignOut()");

		PlayGamesPlatform.Instance.SignOut();
		// Only this class's flag is cleared, and GameController.IsCloudSignIn keeps its value.
		isSignIn = false;
	}


	public static void OnSignIn(bool success)
	{
		Debug.Log("OnSignIn()");

		if(success)
		{
			Debug.Log("OnSignIn() Success, Loading from cloud.");
			isSignIn = true;
			GameController.IsCloudSignIn = true;
			LoadCloud();
		}
		else
		{
			// A failed or dismissed sign-in loads nothing here, but it still marks loading
			// complete so the game can continue.
			GameController.OnCloudDismissed();
			Debug.Log("User Dismissed Sign-in.");
			GameController.loadingCompleted = true;
		}
	}
}
