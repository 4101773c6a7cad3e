using UnityEngine;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	public const bool DEBUG = true;
	public static GameController game;
	public static bool created = false;
	public static bool loadingCompleted = false;
	public static bool isGameMusicPlaying = false;
	public static bool isMenuMusicPlaying = false;

	public static class EpisodeConst{
		public static int getFirstLevelNum(int episode){
			switch(episode){
			case 1:				
				return 1;
			case 2:
				return 11;
			case 3:
				return 21;
			case 4:
				return 31;
			default:
				return -1;
			}
		}

		public static int getLevelCount(int episode){
			return 10;
		}

		public static string getEpisodeName(int episode){
			switch(episode){
			case 1:				
				return "PUP IN THE CITY";
			case 2:
				return "WALK IN A PARK";
			case 3:
				return "MIDNIGHT PARK";
			case 4:
				return "CITY NIGHT";
			default:
				return string.Empty;
			}
		}

		public static int getEpisodeCount(){
			return 1;
		}

		public static string getLevelScene(int levelInt){
			switch(levelInt){
			case 1:
				return IsTutorial1Passed?"city1Scene":"tutorial1Scene";
			case 2:
				return IsTutorial2Passed?"city2Scene":"tutorial2Scene";
			case 3:
				return IsTutorial3Passed?"city3Scene":"tutorial3Scene";
			case 4:				
				return IsTutorial4Passed?"city4Scene":"tutorial4Scene";
			case 5:
				return IsTutorial5Passed?"city5Scene":"tutorial5Scene";
			case 6:				
				return "city6Scene";
			case 7:
				return "city7Scene";
			case 8:
				return "city8Scene";
			case 9:			
				return "city9Scene";
			case 10:
				return "city10Scene";
			case 11:				
				return "park1Scene";
			case 12:
				return "park2Scene";
			case 13:
				return "park3Scene";
			case 14:
				return "park4Scene";
			case 15:			
				return "park5Scene";
			case 16:
				return "park6Scene";
			case 17:
				return "park7Scene";
			case 18:
				return "park8Scene";
			case 19:
				return "park9Scene";
			case 20:
				return "park10Scene";
			default:
				return "episodeSelectScene";
			}
		}

	}

	public static bool IsFirstPlay{
		get {
			return !DataStore.saveGame.isNotFirstPlay;
		}
		set {
			DataStore.saveGame.isNotFirstPlay = true;
		}
	}

	public static int LastCompletedLevel{
		get {
			return DataStore.saveGame.lastCompletedLevel;
		}
		set {
			DataStore.saveGame.lastCompletedLevel = value;
		}
	}

	public static long TotalCoinCollected{
		get{
			return DataStore.saveGame.totalCoin;
		}
		set{
			DataStore.saveGame.totalCoin = value;
		}
	}

	public static DataStore.Level getLevelSave(int level){
		if (DataStore.saveGame.levels == null)
						DataStore.saveGame.levels = new List<DataStore.Level> ();
		foreach (DataStore.Level l in DataStore.saveGame.levels) {
						if (l.levelNum == level) {
								return l;
						}
				}
		return new DataStore.Level (){ levelNum = level};
	}

	public static void setLevelSave(DataStore.Level level){
		if (DataStore.saveGame.levels == null)
						DataStore.saveGame.levels = new List<DataStore.Level> ();
		foreach (DataStore.Level l in DataStore.saveGame.levels) {
				if (l.levelNum == level.levelNum) {
					l.isCompleted = level.isCompleted;
					l.highScore = level.highScore;
					l.stars = level.stars;
					l.lastDistance = level.lastDistance;
					l.coinCollected = level.coinCollected;
					return;
				}
		}
		DataStore.saveGame.levels.Add (level);
	}

	public static DataStore.Episode getEpisodeSave(int epi){
		if (DataStore.saveGame.episodes == null)
			DataStore.saveGame.episodes = new List<DataStore.Episode> ();
		foreach (DataStore.Episode e in DataStore.saveGame.episodes) {
			if (e.episodeNum == epi) {
				return e;
			}
		}
		return new DataStore.Episode (){ episodeNum = epi};
	}

	public static void setEpisodeSave(DataStore.Episode ep){
		if (DataStore.saveGame.episodes == null)
						DataStore.saveGame.episodes = new List<DataStore.Episode> ();
		foreach (DataStore.Episode e in DataStore.saveGame.episodes) {
				if (e.episodeNum == ep.episodeNum) {
						e.isCompleted = ep.isCompleted;
						e.stars = ep.stars;
						e.highScore = ep.highScore;
						return;
				}
		}
		DataStore.saveGame.episodes.Add (ep);
	}

	public static bool IsTutorial1Passed{
		get {
						return PlayerPrefs.GetInt (IS_TUTORIAL1_PASSED) == 1;
				}
		set {
						PlayerPrefs.SetInt (IS_TUTORIAL1_PASSED,value?1:0);
				}
	}

	public static bool IsTutorial2Passed{
		get {
			return PlayerPrefs.GetInt (IS_TUTORIAL2_PASSED) == 1;
		}
		set {
			PlayerPrefs.SetInt (IS_TUTORIAL2_PASSED,value?1:0);
		}
	}

	public static bool IsTutorial3Passed{
		get {
			return PlayerPrefs.GetInt (IS_TUTORIAL3_PASSED) == 1;
		}
		set {
			PlayerPrefs.SetInt (IS_TUTORIAL3_PASSED,value?1:0);
		}
	}

	public static bool IsTutorial4Passed{
		get {
			return PlayerPrefs.GetInt (IS_TUTORIAL4_PASSED) == 1;
		}
		set {
			PlayerPrefs.SetInt (IS_TUTORIAL4_PASSED,value?1:0);
		}
	}

	public static bool IsTutorial5Passed{
		get {
			return PlayerPrefs.GetInt (IS_TUTORIAL5_PASSED) == 1;
		}
		set {
			PlayerPrefs.SetInt (IS_TUTORIAL5_PASSED,value?1:0);
		}
	}

	public static bool IsCloudDismissed{
		get {
			return PlayerPrefs.GetInt(IS_CLOUD_DISMISSED)==1;
		}
		set {
			PlayerPrefs.SetInt(IS_CLOUD_DISMISSED,value?1:0);
		}
	}

	public static bool IsCloudSignIn{
		get{
			return PlayerPrefs.GetInt(IS_CLOUD_SIGNIN)==1;
		}
		set{
			PlayerPrefs.SetInt(IS_CLOUD_SIGNIN,value?1:0);
			PlayerPrefs.Save ();
		}
	}

	public static bool IsMusicOff{
		get{
			return PlayerPrefs.GetInt(IS_MUSIC_OFF)==1;
		}
		set{
			PlayerPrefs.SetInt(IS_MUSIC_OFF,value?1:0);
			PlayerPrefs.Save ();
		}
	}

	public static bool IsEffectOff{
		get{
			return PlayerPrefs.GetInt(IS_EFFECT_OFF)==1;
		}
		set{
			PlayerPrefs.SetInt(IS_EFFECT_OFF,value?1:0);
			PlayerPrefs.Save ();
		}
	}


	private const string IS_CLOUD_DISMISSED = "isCloudDismissed";
	private const string IS_CLOUD_SIGNIN = "isCloudSignIn";
	private const string IS_MUSIC_OFF = "isMusicOff";
	private const string IS_EFFECT_OFF = "isEffectOff";
	private const string IS_TUTORIAL1_PASSED = "isTutorial1Passed";
	private const string IS_TUTORIAL2_PASSED = "isTutorial2Passed";
	private const string IS_TUTORIAL3_PASSED = "isTutorial3Passed";
	private const string IS_TUTORIAL4_PASSED = "isTutorial4Passed";
	private const string IS_TUTORIAL5_PASSED = "isTutorial5Passed";

	public const string LEAD_PUP_IN_THE_CITY = "YOUR_LEADERBOARD_ID_PUP_IN_THE_CITY";
	public const string LEAD_WALK_IN_A_PARK = "YOUR_LEADERBOARD_ID_WALK_IN_A_PARK";
	public const string ACH_PUP_IN_THE_CITY = "YOUR_ACHIEVEMENT_ID_PUP_IN_THE_CITY";
	public const string ACH_WALK_IN_A_PARK = "YOUR_ACHIEVEMENT_ID_WALK_IN_A_PARK";
	public const string ACH_TURNED_PRO = "YOUR_ACHIEVEMENT_ID_TURNED_PRO";
	public const string ACH_ATHELETE_BEAGLE = "YOUR_ACHIEVEMENT_ID_ATHELETE_BEAGLE";
	public const string ACH_TOUR_DE_BEAGLE = "YOUR_ACHIEVEMENT_ID_TOUR_DE_BEAGLE";
	public const string ACH_CHAMPION_BEAGLE = "YOUR_ACHIEVEMENT_ID_CHAMPION_BEAGLE";
	public const string ACH_ALL_STAR_BEAGLE = "YOUR_ACHIEVEMENT_ID_ALL_STAR_BEAGLE";
	public const string ACH_STAKE_LOVER = "YOUR_ACHIEVEMENT_ID_STAKE_LOVER";
	public const string ACH_BONE_LOVER = "YOUR_ACHIEVEMENT_ID_BONE_LOVER";


	public static void OnCloudDismissed(){
				if(!IsCloudSignIn)
					IsCloudDismissed = true;
				PlayerPrefs.Save ();
	}

	public static void saveData (){
		DataStore.saveGame.totalPlayTime += game.runTime;
		DataStore.saveGame.totalRunDistance += game.runDistance;
		DataStore.saveGame.totalCoin += game.coinCollected;
		IsFirstPlay = false;
		PlayerPrefs.Save ();
		DataStore.SaveLocal ();		
		if (DataStore.isSignIn) {
			DataStore.SaveCloud ();
		}
	}

	public static bool buyItemPinCoins (int itemTypeId,int itemId, string itemName,int price){
		if (!checkWasPurchased (itemName)) {				
			if(DataStore.saveGame.totalCoin >= price){
				DataStore.ItemP it = new DataStore.ItemP();
				it.itemId = itemId;
				it.itemTypeId = itemTypeId;
				it.itemName = itemName;
				it.purchased = true;
				DataStore.saveGame.itemPs.Add(it);
				DataStore.saveGame.totalCoin -= price;
				DataStore.SaveLocal();
				if(DataStore.isSignIn)
					DataStore.SaveCloud();
				return true;
			}
		} else {
			return true;
		}
		return false;
	}

	public static bool checkWasPurchased ( string name){
		foreach (DataStore.ItemP it in DataStore.saveGame.itemPs) {
			if (it.itemName == name && it.purchased) {
				return true;
			}
		}
		return false;
	}

	public static bool checkWasPurchased (int itemTypeId,int itemId){
		foreach (DataStore.ItemP it in DataStore.saveGame.itemPs) {
			if (it.itemId == itemId && it.itemTypeId == itemTypeId && it.purchased) {
				return true;
			}
		}
		return false;
	}

	public static void StartGameMusic (){
		if (!IsMusicOff) {
						game.audioSource.clip = game.gameMusic;
						game.audioSource.volume = 1f;
						game.audioSource.Play ();
						isGameMusicPlaying = true;
						isMenuMusicPlaying = false;
				}
		}

	public static void StartMenuMusic (){
		if (!IsMusicOff) {
						game.audioSource.clip = game.menuMusic;
						game.audioSource.volume = 1f;
						game.audioSource.Play ();
						isMenuMusicPlaying = true;
						isGameMusicPlaying = false;
				}
		}

	public static void StopMusic(){
		game.audioSource.Stop ();
		isGameMusicPlaying = false;
		isMenuMusicPlaying = false;
	}

	public static void PauseMusic(){
		if (!IsMusicOff) {
						game.audioSource.Pause ();
				}
	}

	public static void ResumeMusic(){
		if (!IsMusicOff) {
						game.audioSource.UnPause ();
				}
	}

	public static void StartMenuSound(){
		if (!IsEffectOff) {	
			game.effectAudioSource.clip = game.menuSound;
			game.effectAudioSource.Play ();
		}
	}
	public string lastScene;
	public AudioClip menuMusic;
	private AudioSource audioSource;
	public bool isFinish;
	public AudioClip gameMusic;
	public AudioClip menuSound;
	public AudioSource effectAudioSource;

	public string lastMapName;
	public string lastPartName;
	public int lastMapInt;
	public int lastPartInt;
	public bool isLastPart;
	public int lastLevelInt;

	public int coinCollected = 0;
	public int totalCoin = 0;
	public int runDistance;
	public int levelBonus = 0;
	public int totalScore = 0;
	public int boneCollected = 0;
	public int stakeCollected = 0;
	public long mapScore;
	public double runTime;

	public Texture[] puppyColors;
	public Texture[] puppyCloths;
	public Texture[] puppyCollars;
	public string[] puppyColorNames;
	public string[] puppyClothNames;
	public string[] puppyCollarNames;

	public string[] puppyColorPNames;
	public string[] puppyClothPNames;
	public string[] puppyCollarPNames;

	public int[] puppyColorPrices;
	public int[] puppyClothPrices;
	public int[] puppyCollarPrices;

	public int puppyColor = 0;
	public int puppyCollar = 0;
	public int puppyCloth = 0;
	public bool isMultiplayer = false;
	void Awake(){
		if (game == null) {
						game = this;				
				}
		if (created == false) {			
				
						DontDestroyOnLoad (this.gameObject);
						created = true;
				} else {
						Destroy (this.gameObject);
				}
	
	
	}

	void Start () {
		Application.targetFrameRate = 60;
		audioSource = gameObject.GetComponent<AudioSource>();
		DataStore.InitCloud ();

		if (!DataStore.isSignIn && !IsCloudDismissed) {
						DataStore.SignIn ();
						if (DataStore.CheckLocalExist ())
								DataStore.LoadLocal ();					
				} else {				
						DataStore.LoadLocal ();
				}
		RequestInterstitial ();
	}

	public static void SubmitLeaderboard(int mapInt, long score){
		if (DataStore.isSignIn) {
			string lead = string.Empty;
			switch(mapInt){
			case 1:
				lead = LEAD_PUP_IN_THE_CITY;
				break;
			case 2:
				lead = LEAD_WALK_IN_A_PARK;
				break;
			}
			Social.ReportScore (score,lead,(bool success)=>{
				Debug.Log("Submitted score to leaderboard "+mapInt+" : "+success);
			});
		}
	}

	public static void UnlockArchievement(string archId){
		if (DataStore.isSignIn) {
			
			Social.ReportProgress(archId,100,(bool success)=>{
				Debug.Log("Unlock archievement:"+archId+" : "+success);
			});
		}
	}

	public static void RevealArchievement(string archId){
		if (DataStore.isSignIn) {
			
			Social.ReportProgress(archId,0,(bool success)=>{
				Debug.Log("Reveal archievement:"+archId+" : "+success);
			});
		}
	}

	public static void IncrementingArchievement(string archId,int value){
		if (DataStore.isSignIn) {

			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(archId,value,(bool success)=>{
				Debug.Log("Incrementing archievement:"+archId +" value:"+value+" :"+success);
			});
		}
	}

	public static void RequestInterstitial(){
		#if UNITY_ANDROID
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";
		#elif UNITY_IPHONE
		string adUnitId = "ca-app-pub-0000000000000000/1111111111";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Initialize an InterstitialAd.
		game.interstitial = new InterstitialAd(adUnitId);
		// Create an ad request.
		AdRequest request = new AdRequest.Builder()
						.AddTestDevice("TEST_DEVICE_ID_1")
						.AddTestDevice("TEST_DEVICE_ID_2")
						.AddTestDevice("TEST_DEVICE_ID_3")
						.Build();
		// Load the interstitial with the request.
		game.interstitial.LoadAd(request);
	}

	public InterstitialAd interstitial;
	public bool wasShowStartAds = false;
	public static void ShowAds(){
		Debug.Log ("IsLoaded "+game.interstitial.IsLoaded () );
		if (game.interstitial.IsLoaded())
						game.interstitial.Show ();
				
	}

	public static void PreLoadAds(){
		if (game.interstitial!=null && !game.interstitial.IsLoaded ()) {
						RequestInterstitial ();
				}
	}

}
