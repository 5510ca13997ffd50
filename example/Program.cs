/*
 * Drives one round from the host side through the stub engine, reading the same objects the game's
 * scripts change. Scenes.Boot builds the persistent objects and the menu. Scenes.Click and
 * Engine.Step then carry the menu from scores through hero and stage choice until level 2 is
 * loaded. On the stage, tilt, push events, a jump, a ramp trigger, a tree collision and the finish
 * trigger are fed to the rider. The run then goes back to level 1 to read scores, the GUI panel,
 * opened links and sound. Readings are printed through Show.
 */
using System;
using System.Linq;
using UnityEngine;

//Plays a round as a player would and prints what the player sees.
//Arguments: how many clicks on Right to choose the hero, then the stage.
public static class Program{

	static void Main(string[] args){
		// A missing argument falls back to 1 hero click and 3 stage clicks; a non-numeric one
		// makes int.Parse throw.
		int heroClicks = args.Length > 0 ? int.Parse(args[0]) : 1;
		int stageClicks = args.Length > 1 ? int.Parse(args[1]) : 3;

		Scenes.Boot();
		// This Step runs Awake and Start for the behaviours Boot created, before the menu instance
		// is read.
		Engine.Step();
		var menu = MainMenu.instance;
		Show("Menu", menu.currentPage);
		Scenes.Click(menu.btnScores);
		Show("Scores", string.Join(", ", menu.scoresStageTexts.Select(t => t.text)));
		Scenes.Click(menu.btnBack);
		Scenes.Click(menu.btnContinue);
		Show("Page", menu.pageTitleText.text);
		for(int i=0; i<heroClicks; i++){
			Scenes.Click(menu.btnRight);
		}
		Show("Hero", menu.heroNameText.text);
		Scenes.Click(menu.btnContinue);
		Show("Page", menu.pageTitleText.text);
		for(int i=0; i<stageClicks; i++){
			Scenes.Click(menu.btnRight);
		}
		Show("Stage", menu.stageNameText.text + " (" + menu.stageIndexText.text + ")");
		Scenes.Click(menu.btnContinue);
		// The title starts as null, so the first title is always printed. Steps repeat until the
		// end-of-frame load sets loadedLevel to 2; if no load is ever requested, this loop never
		// ends.
		for(string title = null; Application.loadedLevel != 2; Engine.Step()){
			if(title != menu.pageTitleText.text) Show("Page", title = menu.pageTitleText.text);
		}

		// Stage objects are built during the loading Step, so this extra Step gives them Awake and
		// Start.
		Engine.Step();
		var rider = HeroAnimationController.instance;
		var gui = rider.ingamegui;
		var wheel = rider.GetComponent<WheelCollider>();
		var body = rider.GetComponent<Rigidbody>();
		var score = rider.sm.scoreDynamic;
		Show("Level", Application.loadedLevel + ", " + rider.hero.gameObject.name + " under " + rider.hero.parent.gameObject.name);
		// A sideways tilt of 0.3 that stays set for the rest of the run.
		Input.acceleration = new Vector3(0.3f, 0, 0);
		for(string count = null; rider.countdown > 0 || gui.countdownText.gameObject.activeSelf; Engine.Step()){
			var text = gui.countdownText;
			if(text.gameObject.activeSelf && count != text.text) Show("Countdown", (count = text.text) + " in " + ColorName(text.color) + ", heading " + rider.transform.localEulerAngles.y);
		}
		for(int i=0; i<60; i++){
			// Each push is followed by a frame: 60 frames of 0.02 s give 1.2 simulated seconds.
			rider.hero.gameObject.SendMessage("AddForwardForce"); //the push animation's event
			Engine.Step();
		}
		Show("Riding", "speed " + body.velocity.magnitude.ToString("F1") + ", heading " + rider.transform.localEulerAngles.y.ToString("F0")
			+ ", camera height " + rider.camScript.height + ", snow " + rider.snowParticles.emit + ", score " + score.text);
		// Step clears buttonsDown at its end, so Jump counts as pressed for exactly one frame.
		Input.buttonsDown.Add("Jump");
		Engine.Step();
		// With no ground, WheelCollider.GetGroundHit reports false; 0.1 s is five frames.
		wheel.ground = null;
		Engine.Seconds(0.1f);
		Show("Jump", "sound " + rider.GetComponent<AudioSource>().clip.name + ", gravity " + Physics.gravity.y.ToString("F1"));
		// The stub engine detects no collisions, so the trigger is delivered by message.
		rider.gameObject.SendMessage("OnTriggerEnter", GameObject.FindWithTag("jumpYellowRamp").GetComponent<Collider>());
		Engine.Step();
		Show("Ramp", rider.sm.scoreAnim.text);
		Engine.Seconds(1.1f);
		wheel.ground = GameObject.FindWithTag("ground").GetComponent<Collider>();
		Engine.Step();
		Show("Score", score.text + (rider.sm.scoreSpeedy.activeSelf ? ", speedy" : ""));
		var tree = GameObject.FindWithTag("tree");
		// FindWithTag gives null when no active object has the tag, and the crash is then skipped.
		if(tree != null){
			// The velocity is set before the collision so its handler sees a speed of 10.
			body.velocity = new Vector3(-10, 0, 0);
			rider.gameObject.SendMessage("OnCollisionEnter", new Collision{ collider = tree.GetComponent<Collider>() });
			Show("Tree", "health " + rider.GetComponent<Health>().total + ", bar " + rider.GetComponent<Health>().bar.localScale);
		}
		// FindObjectOfType searches only active objects; if none has FinishedRound, this line
		// throws.
		UnityEngine.Object.FindObjectOfType<FinishedRound>().gameObject.SendMessage("OnTriggerEnter", rider.GetComponent<Collider>());
		Show("Finish", "page " + gui.curInGamePage + ", best " + Score.instance.stageScore[SettingsModel.instance.stage]);
		Loading_Manager.instance.Black_Screen.SetActive(true);
		Ad.I.ShowInterstitial();
		Show("Ad", "shown, black screen " + Loading_Manager.instance.Black_Screen.activeSelf + ", next ready " + Ad.I.IsAdReady());

		// The load happens at the end of the first Step; the second Step runs Awake and Start of
		// the new menu, which is why menu is read again.
		Application.LoadLevel(1);
		Engine.Step();
		Engine.Step();
		menu = MainMenu.instance;
		Scenes.Click(menu.btnScores);
		Show("Scores", string.Join(", ", menu.scoresStageTexts.Select(t => t.text)));
		// GUI.shown holds only what OnGUI drew in the last frame; Distinct drops repeats.
		Show("Panel", string.Join(" | ", GUI.shown.Distinct()));
		// On the 800×480 screen this is (80, 288). The first GUI.Button containing it consumes it,
		// and Step clears it if none does.
		GUI.click = new Vector2(Screen.width * 0.1f, Screen.height * 0.6f);
		Engine.Step();
		Scenes.Click(UnityEngine.Object.FindObjectOfType<MoreGames>().gameObject);
		Show("Opened", string.Join(", ", Application.openedURLs));
		Scenes.Click(UnityEngine.Object.FindObjectOfType<SoundOnOff>().gameObject);
		Show("Sound", "muted " + SettingsModel.instance.soundMuted + ", music playing " + SettingsModel.instance.GetComponent<AudioSource>().isPlaying);
	}

	static void Show(string what, object value){
		Console.WriteLine(what + ": " + value);
	}

	static string ColorName(Color c){
		// Any colour other than red or yellow, white included, is named green.
		return c.Equals(Color.red) ? "red" : c.Equals(Color.yellow) ? "yellow" : "green";
	}
}
