/*
 * Builds, for each scene name, the objects and inspector fields that scene's scripts read, and
 * keeps the ones the route needs in static fields. AddComponent runs Awake at once, so fields
 * assigned after it are still unset during Awake. Start waits for the next Host.Frame and sees
 * them all. Run takes the physics engine's place: on its first frame it gives the ground check a
 * floor contact. On each frame after that, it sends one trigger contact to every remaining trigger
 * whose x the runner has reached, until another scene becomes active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the objects of the scenes the route reaches, with the fields their
/// inspector would set, and sends the level's contacts as the physics engine would.
/// </summary>
public static class Scenes
{
	public static MainMenuNav menu;
	public static PetShopNav shop;
	public static LevelSelectNav select;
	public static StarPart part;
	public static tutorialScript tutorial;
	public static Renderer avatar;
	public static Runner runner;
	public static CameraMove cameraMove;
	public static GameObject groundCheck, floor;
	/// <summary>
	/// These are the triggers not yet reached, in creation order; Run removes each one after
	/// sending its contact.
	/// </summary>
	public static List<GameObject> triggers;
	public static Text coins;
	public static Renderer healthBar;
	public static Result result;
	public static Navigation navigation;

	public static void Build(string scene)
	{
		switch (scene) {
		case "mainMenuScene": MainMenu(); break;
		case "characterSelectScene": Shop(); break;
		case "episodeSelectScene": EpisodeSelect(); break;
		case "tutorial1Scene": tutorial = Obj("Tutorial").AddComponent<tutorialScript>(); break;
		case "city1Scene": Level(); break;
		case "resultScene": ResultScreen(); break;
		}
	}

	public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// The parent link is held on the transform and is what GetComponentInParent follows
		// upward; positions stay independent.
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static Text Label(string name) { return Obj(name).AddComponent<Text>(); }
	/// <summary>
	/// These instances are shared, so a star Image's sprite can be compared by reference with them,
	/// as Program does when it counts lit result stars.
	/// </summary>
	public static readonly Sprite starOn = new Sprite { name = "starOn" }, starOff = new Sprite { name = "starOff" };

	static GameObject Stars(string name, out GameObject star2, out GameObject star3)
	{
		// Returns star1 and hands out star2 and star3 as out parameters, so a caller can fill all
		// three fields in one statement.
		star2 = Obj(name + "2"); star2.AddComponent<Image>();
		star3 = Obj(name + "3"); star3.AddComponent<Image>();
		GameObject star1 = Obj(name + "1"); star1.AddComponent<Image>();
		return star1;
	}

	/// <summary>Blank placeholder textures for the outfit tables.</summary>
	static Texture[] Textures(string[] names) { return names.Select(n => new Texture { name = n }).ToArray(); }

	public static void MainMenu()
	{
		GameObject g = Obj("GameController");
		// This AudioSource is added before GameController's own, so GetComponent<AudioSource> on
		// this object returns it, not effectAudioSource.
		g.AddComponent<AudioSource>();
		GameController game = g.AddComponent<GameController>();
		game.effectAudioSource = g.AddComponent<AudioSource>();
		game.menuMusic = new AudioClip { name = "menuMusic" };
		game.gameMusic = new AudioClip { name = "gameMusic" };
		game.menuSound = new AudioClip { name = "menuSound" };
		game.puppyColorNames = new[] { "Beagle", "Chocolate", "Midnight" };
		game.puppyColorPNames = new[] { "pet_beagle", "pet_chocolate", "pet_midnight" };
		// Textures are named from the file-name array, so index 1, for example, is Chocolate, a
		// texture named pet_chocolate and a price of 100.
		game.puppyColors = Textures(game.puppyColorPNames);
		game.puppyColorPrices = new[] { 0, 100, 300 };
		// Collars and cloths use one array both for their shown names and for their file names.
		game.puppyCollarNames = game.puppyCollarPNames = new[] { "No Collar", "Red Collar" };
		game.puppyCollars = Textures(game.puppyCollarNames);
		game.puppyCollarPrices = new[] { 0, 50 };
		game.puppyClothNames = game.puppyClothPNames = new[] { "No Cloth", "Raincoat" };
		game.puppyCloths = Textures(game.puppyClothNames);
		game.puppyClothPrices = new[] { 0, 80 };
		g.AddComponent<MultiplayerController>().guestRunners = new List<MPGuestRunner>();

		menu = Obj("MainMenu").AddComponent<MainMenuNav>();
		menu.controls = Obj("Controls");
		menu.loading = Obj("Loading");
		menu.errorDiag = Obj("ErrorDialog");
		menu.errorDiag.SetActive(false);
		menu.animator = menu.gameObject.AddComponent<Animator>();
	}

	public static void Shop()
	{
		shop = Obj("PetShop").AddComponent<PetShopNav>();
		shop.priceTxt = Label("Price");
		shop.itemNameTxt = Label("ItemName");
		shop.buyBtn = Obj("Buy");
		shop.petsBtn = Obj("Pets"); shop.petsBtn.AddComponent<Image>();
		shop.collarsBtn = Obj("Collars"); shop.collarsBtn.AddComponent<Image>();
		shop.clothsBtn = Obj("Cloths"); shop.clothsBtn.AddComponent<Image>();
		shop.nextBtn = Obj("Next");
		shop.nextItemBtn = Obj("NextItem");
		shop.prevItemBtn = Obj("PrevItem");
		shop.normalBtn = new Sprite { name = "normal" };
		shop.selectedBtn = new Sprite { name = "selected" };
		shop.anim = shop.gameObject.AddComponent<Animator>();
		avatar = Obj("Avatar").AddComponent<Renderer>();
		// The Renderer is added first, so it is already on the object when PuppyCloth's Awake runs
		// inside AddComponent.
		avatar.gameObject.AddComponent<PuppyCloth>();
		shop.gameObject.AddComponent<PlayMenuMusic>();
	}

	public static void EpisodeSelect()
	{
		select = Obj("EpisodeSelect").AddComponent<LevelSelectNav>();
		Map(1);
		part = Part(0);
	}

	public static StarMap Map(int mapNum)
	{
		StarMap map = Obj("Episode" + mapNum).AddComponent<StarMap>();
		map.mapNum = mapNum;
		map.star1 = Stars("EpisodeStar", out map.star2, out map.star3);
		map.locked = Obj("EpisodeLocked");
		map.button = Obj("EpisodeButton");
		map.starOn = starOn;
		map.starOff = starOff;
		return map;
	}

	public static StarPart Part(int partNum)
	{
		StarPart p = Obj("Part" + partNum).AddComponent<StarPart>();
		p.partNum = partNum;
		p.star1 = Stars("PartStar", out p.star2, out p.star3);
		p.locked = Obj("PartLocked");
		p.button = Obj("PartButton");
		p.starOn = starOn;
		p.starOff = starOff;
		return p;
	}

	public static void Level()
	{
		SceneController scene = Obj("SceneController").AddComponent<SceneController>();
		scene.MapName = "PUP IN THE CITY";
		scene.PartName = "Part 1";
		scene.MapInt = 1;
		scene.PartInt = 1;
		scene.LevelInt = 1;

		// Tagged Player. Its physics, animation, audio and collider components are added before
		// Runner, so Runner's Awake can already find them.
		GameObject body = Obj("Beagle", "Player");
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<Animator>();
		body.AddComponent<AudioSource>();
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<Collider2D>();
		runner = body.AddComponent<Runner>();
		runner.audioSourceLoop = body.AddComponent<AudioSource>();
		runner.jumpVelocity = new Vector2(0, 600);
		runner.magnet = Obj("Magnet", "Magnet", body);
		runner.magnet.SetActive(false);
		// Because it is a child of the body, GetComponentInParent from the ground check reaches
		// the body's Runner.
		groundCheck = Obj("GroundCheck", "Untagged", body);
		groundCheck.AddComponent<GroundCheck>();

		floor = Obj("Floor", "Floor");
		floor.AddComponent<Collider2D>();
		triggers = new List<GameObject>();
		// Coins sit at x 5, 10 and 15, a blocker at 20 and the finish at 30; Run fires them in
		// that order as the runner's x passes each one.
		foreach (float x in new[] { 5f, 10f, 15f }) Trigger<Coin>("Coin", "Coin", x);
		Trigger<Blocker>("Blocker", "Untagged", 20f);
		Trigger<FinishGame>("Finish", "Untagged", 30f);

		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>();
		cameraMove = cam.AddComponent<CameraMove>();
		cameraMove.target = body.transform;
		Obj("Music").AddComponent<PlayGameMusic>();
		coins = Label("Coins");
		coins.gameObject.AddComponent<ScoreDisplay>();
		healthBar = Obj("HealthBar").AddComponent<Renderer>();
		healthBar.gameObject.AddComponent<HealthDisplay>().barNum = 1;
	}

	public static T Trigger<T>(string name, string tag, float x) where T : Component, new()
	{
		GameObject go = Obj(name, tag);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<Collider2D>().isTrigger = true;
		triggers.Add(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Plays the level: the runner lands on the floor, then each trigger it reaches gets the contact,
	/// until another scene loads.
	/// </summary>
	public static void Run(int maxFrames)
	{
		// The level's name is kept so the loop ends as soon as another scene, such as the result
		// screen, becomes active.
		string level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		for (int i = 0; i < maxFrames && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == level; i++) {
			Host.Frame();
			// On the first frame only, the floor's collider goes to the ground check as if the
			// runner had landed.
			if (i == 0) groundCheck.SendMessage("OnTriggerEnter2D", floor.GetComponent<Collider2D>());
			// Iterates over a copy because reached triggers are removed from the list inside the
			// loop. A destroyed runner sends no more contacts.
			foreach (GameObject t in triggers.ToArray())
				if (runner && t.activeSelf && runner.transform.position.x >= t.transform.position.x) {
					t.SendMessage("OnTriggerEnter2D", runner.GetComponent<Collider2D>());
					System.Console.WriteLine("== " + t.name + " reached: coins " + SceneController.scene.coinCollected + ", health " + runner.curHealth);
					// Each trigger fires once. If the runner's x goes from 9 to 16 between frames,
					// the coins at 10 and 15 both fire in that frame, in list order.
					triggers.Remove(t);
				}
		}
	}

	public static void ResultScreen()
	{
		result = Obj("Result").AddComponent<Result>();
		result.mapNameTxt = Label("MapName");
		result.partNameTxt = Label("PartName");
		result.coinTxt = Label("Coins");
		result.distanceTxt = Label("Distance");
		result.scoreTxt = Label("Score");
		// Result lights the first stars in this order, so with 2 stars, Star1 and Star2 show
		// starOn.
		result.stars = new[] { Obj("Star1").AddComponent<Image>(), Obj("Star2").AddComponent<Image>(), Obj("Star3").AddComponent<Image>() };
		result.starOn = starOn;
		result.starOff = starOff;
		navigation = result.gameObject.AddComponent<Navigation>();
	}
}
