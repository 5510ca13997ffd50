/*
 * Builds each level's objects and sets their public fields directly. Boot resets the engine,
 * registers hero prefabs and sounds in Resources, creates the settings and manager objects kept
 * across loads, and builds the menu. The onLoadLevel hook then rebuilds level 1 with Menu or level
 * 2 with Stage whenever Engine.Step completes a load. Behaviours made here get Awake and Start
 * only on the next Step, so fields set now are already in place when those run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//The host's part: builds the objects the game's scenes would hold and sets their public fields
public static class Scenes{
	/// <summary>
	/// Index i of heroNames gives prefab path PREFABS/hero i and the menu's i-th hero object. Each
	/// stage name gets a stage object and two score texts.
	/// </summary>
	public static string[] heroNames = { "Nick", "Anna", "Leo" };
	public static string[] stageNames = { "Meadow", "Forest", "Ridge", "Glacier", "Summit" };

	//A fresh start: the objects kept across levels (settings, loading, ads, cross-promotion), then the menu
	public static void Boot(){
		Engine.Reset();
		// Only levels 1 and 2 are built; loading any other level leaves just the kept objects.
		Engine.onLoadLevel = level => { if(level == 1) Menu(); else if(level == 2) Stage(); };
		// The interstitial is static, so it is cleared here to keep an ad object from an earlier
		// Boot in the same process out of this one.
		Ad.interstitial = null;
		for(int i=0; i<heroNames.Length; i++){
			var hero = new GameObject("hero" + i);
			hero.AddComponent<Animator>();
			hero.AddComponent<AddForce>().extraForce = 20000f;
			// The GameObject constructor adds the hero to the scene, and Resources.Add takes it
			// out again, so a prefab gets no messages until it is instantiated.
			Resources.Add("PREFABS/hero" + i, hero);
		}
		Resources.Add("SOUNDS/jump", new AudioClip{ name = "jump" });
		Resources.Add("SOUNDS/crash", new AudioClip{ name = "crash" });

		var settings = Make<SettingsModel>("Settings");
		settings.gameObject.AddComponent<Score>();
		settings.gameObject.AddComponent<AudioSource>().Play(); //the music
		var loading = Make<Loading_Manager>("Managers");
		loading.Black_Screen = new GameObject("Black_Screen");
		loading.Loading_Screen = new GameObject("Loading_Screen");
		loading.gameObject.AddComponent<Ad>();
		loading.gameObject.AddComponent<Utility>();
		loading.gameObject.AddComponent<UtilityUI>();
		var promo = loading.gameObject.AddComponent<CrossPromoOldGUI>();
		// WritePromo returns a file: URL, which the stub WWW reads straight from disk.
		promo.crossPromoXMLUrlWeb = WritePromo();
		promo.background = new Texture2D{ name = "promo background" };
		promo.gS = new GUISkin();
		// Only these four objects survive a load; the menu and stage objects are removed.
		foreach(var o in new[]{ settings.gameObject, loading.gameObject, loading.Black_Screen, loading.Loading_Screen }){
			UnityEngine.Object.DontDestroyOnLoad(o);
		}
		// Menu is called directly, not through LoadLevel, so Application.loadedLevel stays -1
		// until the first load.
		Menu();
	}

	//The cross-promotion XML with three games and a blank thumbnail, in a temporary folder
	static string WritePromo(){
		// The same folder is reused and its files are overwritten on every Boot; CreateDirectory
		// does nothing if the folder exists.
		string folder = Path.Combine(Path.GetTempPath(), "downhill-promo");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "thumb.png"), new byte[0]);
		// Ids 1 to 3 give, for example, id 1 with promoText "Play game 1" and its own link; all
		// three share one thumbnail URL.
		string games = string.Concat(Enumerable.Range(1, 3).Select(i => "<game id=\"" + i + "\"><promoText>Play game " + i + "</promoText><thumbURL>"
			+ new Uri(Path.Combine(folder, "thumb.png")) + "</thumbURL><Link>https://games.example/game" + i + "</Link></game>"));
		File.WriteAllText(Path.Combine(folder, "promo.xml"), "<games>" + games + "</games>");
		return new Uri(Path.Combine(folder, "promo.xml")).ToString();
	}

	public static void Menu(){
		var menu = Make<MainMenu>("MainMenu");
		menu.herosNames = heroNames.ToList();
		menu.stageNames = stageNames.ToList();
		menu.heros = heroNames.Select(n => new GameObject(n)).ToList();
		menu.stages = stageNames.Select(n => new GameObject(n)).ToList();
		menu.scoresStageTexts = stageNames.Select(n => Make<TextMesh>("score " + n)).ToList();
		menu.heroName = Make<TextMesh>("heroName");
		menu.heroNameText = Make<Text>("heroNameText");
		menu.stageName = Make<TextMesh>("stageName");
		menu.stageNameText = Make<Text>("stageNameText");
		menu.stageIndexText = Make<Text>("stageIndexText");
		menu.pageTitleText = Shadowed("pageTitle");
		menu.btnContinue = Make<MenuButton>("Continue").gameObject;
		menu.btnQuit = Make<MenuButton>("Quit").gameObject;
		menu.btnBack = Make<MenuButton>("Back").gameObject;
		menu.btnLeft = Make<MenuButton>("Left").gameObject;
		menu.btnRight = Make<MenuButton>("Right").gameObject;
		menu.btnScores = Make<MenuButton>("Scores").gameObject;
		// btnLoading has no MenuButton, so a Click on it reaches no script.
		menu.btnLoading = new GameObject("Loading");
		menu.dialogBG = new GameObject("dialogBG").transform;
		menu.scoresContainer = new GameObject("scoresContainer").transform;

		// Putting the objects under frame objects makes their activeInHierarchy, and so their
		// messages, depend on the frame.
		var sound = Make<SoundOnOff>("SoundOnOff", parent: new GameObject("sound frame").transform);
		new GameObject("muted").transform.parent = sound.transform;
		var more = Make<MoreGames>("MoreGames", parent: new GameObject("more games frame").transform);
		more.moreGamesLink = more.moreGamesLinkAndroid = "https://games.example/more";
		Make<UIScores>("UIScores").scoresStageTexts = stageNames.Select(n => Make<Text>("ui score " + n)).ToArray();
		// The RectTransform is a second component beside the object's plain Transform; the
		// transform property still returns the plain one.
		Make<UIStartHelper>("UI panel").gameObject.AddComponent<RectTransform>().offsetMax = new Vector2(10, 10);
	}

	public static void Stage(){
		var init = Make<InitializeStage>("Stage");
		init.allModels = new GameObject("Models");
		init.allTrees = new GameObject("Trees");
		init.allTables = new GameObject("Tables");
		init.allRedDokaria = new GameObject("Red gates");
		init.allBlueDokaria = new GameObject("Blue gates");
		// The Trees parent sits at the origin, so the tree's local x is also -40.
		Make<Collider>("Tree", "tree", init.allTrees.transform).transform.position = new Vector3(-40, 0, 0);
		Make<Collider>("Table", "jumpTable", init.allTables.transform);
		// Program clears this ground on the wheel for the jump and assigns it again to land.
		var ground = Make<Collider>("Ground", "ground");
		Make<Collider>("Ramp", "ramp");
		Make<Collider>("Yellow ramp", "jumpYellowRamp");
		Make<Collider>("Red ramp", "jumpRedRamp");

		var score = Make<ScoreManager>("StageGlobal");
		score.scoreDynamic = Shadowed("score");
		score.scoreAnim = Shadowed("scoreAnim");
		score.scoreSpeedy = new GameObject("speedy");
		var gui = Make<InGameGUI>("GUICamera");
		gui.countdownText = Shadowed("countdown");
		gui.views = new[]{ new GameObject("game view"), new GameObject("dead view"), new GameObject("finish view") };
		// curInGamePage starts at myGame (0), so only the game view is active and the dead and
		// finish views are off.
		gui.SetView();
		var cam = Make<CameraScript>("GameCamera");

		var hero = new GameObject("Hero"){ tag = "Player" };
		hero.transform.localEulerAngles = new Vector3(0, 270, 0);
		cam.target = hero.transform;
		hero.AddComponent<Collider>();
		var body = hero.AddComponent<Rigidbody>();
		body.mass = 70;
		// The stub Rigidbody reads only FreezePositionY and FreezeRotationY, so these flags leave
		// movement and yaw free.
		body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		hero.AddComponent<WheelCollider>().ground = ground;
		hero.AddComponent<AudioSource>();
		hero.AddComponent<RigidbodyRotationConstraints>();
		var health = hero.AddComponent<Health>();
		health.guiCam = gui.gameObject;
		health.gameCam = cam.gameObject;
		health.bar = new GameObject("health bar").transform;
		var rider = hero.AddComponent<HeroAnimationController>();
		rider.ingamegui = gui;
		rider.stageGlobalGO = score.gameObject;
		rider.camScript = cam;
		rider.snowParticles = Make<ParticleEmitter>("snow");
		rider.snowParticlesAudio = rider.snowParticles.gameObject.AddComponent<AudioSource>();
		// Five entries, as many as stageNames.
		rider.maxVelocities = new List<int>{ 20, 22, 24, 26, 28 };

		var finish = Make<FinishedRound>("Finish");
		finish.stageGlobalGO = score.gameObject;
		finish.guiCam = gui.gameObject;
		finish.gameCam = cam.gameObject;
		Make<jumpForce>("Jump pad");
	}

	//A press and release on a button, then a frame
	public static void Click(GameObject button){
		button.SendMessage("OnMouseDown");
		button.SendMessage("OnMouseUp");
		Engine.Step();
	}

	/// <summary>
	/// The object is a root unless a parent is given, and is tagged "Untagged" unless a tag is
	/// given.
	/// </summary>
	static T Make<T>(string name, string tag = "Untagged", Transform parent = null) where T : Component{
		var o = new GameObject(name){ tag = tag };
		o.transform.parent = parent;
		return o.AddComponent<T>();
	}

	//A text with its shadow text as child 0
	static TextMesh Shadowed(string name){
		var text = Make<TextMesh>(name);
		Make<TextMesh>(name + " shadow", parent: text.transform);
		return text;
	}
}
