/*
 * Drives the game from outside and checks what a player would see and what the shared singletons
 * hold afterwards. Each test starts through Play.Menu or Play.Stage. It then advances time with
 * Engine.Step or Engine.Seconds and feeds input through clicks, sent messages or the static Input
 * and Application fields. Assertions read back SettingsModel, Score, MainMenu,
 * HeroAnimationController and the in-game GUI. Several expected speeds are written as a force
 * times 0.02 divided by the body's mass, so they move with those force values.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

//One test for each thing the game does, through the game's own code as the example joins it
public class GameTests{

	[Fact]
	public void MenuPagesLeadToTheStage(){
		var menu = Play.Menu();
		Scenes.Click(menu.btnScores);
		Assert.Equal(Page.Scores, menu.currentPage);
		Assert.True(menu.scoresContainer.gameObject.activeSelf);
		Scenes.Click(menu.btnBack);
		Scenes.Click(menu.btnContinue);
		Assert.Equal("SELECT CHARACTER", menu.pageTitleText.text);
		// One right press from the first entry on each select page is what later makes both
		// character and stage read 1.
		Scenes.Click(menu.btnRight);
		Scenes.Click(menu.btnContinue);
		// Back from the stage page must return to character select, not to the main page.
		Scenes.Click(menu.btnBack);
		Assert.Equal(Page.SelectCharacter, menu.currentPage);
		Scenes.Click(menu.btnContinue);
		Assert.Equal("SELECT STAGE", menu.pageTitleText.text);
		Scenes.Click(menu.btnRight);
		Scenes.Click(menu.btnContinue);
		Assert.Equal(Page.Loading, menu.currentPage);
		// The level must still be unloaded after 1.9 seconds on the loading page and loaded by
		// 2.1, so the delay sits between those bounds.
		Engine.Seconds(1.9f);
		Assert.Equal(-1, Application.loadedLevel);
		Engine.Seconds(0.2f);
		Assert.Equal(2, Application.loadedLevel);
		// isPlaying is set once the stage level has loaded.
		Assert.Equal((1, 1, true), (SettingsModel.instance.stage, SettingsModel.instance.character, SettingsModel.instance.isPlaying));

		// Booting again brings back the menu for the quit check.
		menu = Play.Menu();
		Scenes.Click(menu.btnQuit);
		Assert.True(Application.quit);
	}

	[Fact]
	public void HeroAndStageChoiceWrapAround(){
		var menu = Play.Menu();
		// Left from the first hero wraps to the third, with heros[2] shown and both name texts
		// set; right then goes back to the first.
		menu.ChangeCharacterSelect(false);
		Assert.Equal(("Leo", "Leo"), (menu.heroName.text, menu.heroNameText.text));
		Assert.True(menu.heros[2].activeSelf);
		menu.ChangeCharacterSelect(true);
		Assert.Equal("Nick", menu.heroNameText.text);
		// Stages wrap the same way: left from the first shows the last as 5, and right returns to
		// the first as 1, so the shown index is one more than the stored stage.
		menu.ChangeStageSelect(false);
		Assert.Equal(("Summit", "5"), (menu.stageNameText.text, menu.stageIndexText.text));
		menu.ChangeStageSelect(true);
		Assert.Equal(("Meadow", "1"), (menu.stageName.text, menu.stageIndexText.text));
		// SetCharacter(false) hides the current hero model, heros[0].
		menu.SetCharacter(false);
		Assert.False(menu.heros[0].activeSelf);
		menu.ChangeStageSelect(true);
		// Play skips the Continue buttons but keeps the same two-second loading delay.
		menu.Play();
		Engine.Seconds(2.1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, SettingsModel.instance.stage);
	}

	[Fact]
	public void LoadingTitleStepsOnceASecond(){
		var menu = Play.Menu();
		// Setting currentPage directly starts the loading title animation without any clicks.
		menu.currentPage = Page.Loading;
		var titles = new System.Collections.Generic.List<string>();
		for(int i=0; i<250; i++){
			Engine.Step();
			// Only changes of the title are kept, so the list holds the sequence of titles, not
			// one entry per step.
			if(titles.LastOrDefault() != menu.pageTitleText.text) titles.Add(menu.pageTitleText.text);
		}
		// The fifth title shows that after three dots the cycle restarts at plain Loading.
		Assert.Equal(new[]{ "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, titles.Take(5));
	}

	[Fact]
	public void ScoresShowBestOrNotPlayed(){
		Play.Menu();
		// Stage 1 gets a best of 450 and stage 0 has none, so the first two texts read not played
		// and 450.
		Score.instance.stageScore[1] = 450;
		// Level 1 has its own UIScores, which must agree with the menu's score page opened
		// afterwards.
		Application.LoadLevel(1);
		Engine.Step();
		Engine.Step();
		Assert.Equal(new[]{ "not played", "450" }, Object.FindObjectOfType<UIScores>().scoresStageTexts.Take(2).Select(t => t.text));
		Scenes.Click(MainMenu.instance.btnScores);
		Assert.Equal(new[]{ "not played", "450" }, MainMenu.instance.scoresStageTexts.Take(2).Select(t => t.text));
	}

	[Fact]
	public void StageSetUpPutsHeroAndObjects(){
		Play.Menu();
		// Character 1 should put the hero1 prefab as the Player's first child, and the
		// controller's hero must be that same instance.
		SettingsModel.instance.character = 1;
		SettingsModel.instance.stage = 2;
		Application.LoadLevel(2);
		Engine.Step();
		Engine.Step();
		var player = GameObject.FindWithTag("Player").transform;
		Assert.Equal("hero1(Clone)", player.GetChild(0).gameObject.name);
		Assert.Same(player.GetChild(0), HeroAnimationController.instance.hero);
		var stage = Object.FindObjectOfType<InitializeStage>();
		// On stage 2 only the trees and red dokaria are active.
		Assert.Equal(new[]{ true, true, false, false },
			new[]{ stage.allTrees, stage.allRedDokaria, stage.allBlueDokaria, stage.allTables }.Select(o => o.activeSelf));
	}

	[Fact]
	public void CountdownAfterLoadingThenSteering(){
		Play.Menu();
		// While inProcess is set, the body is frozen on every rotation and position axis.
		Loading_Manager.instance.inProcess = true;
		Application.LoadLevel(2);
		Engine.Step();
		Engine.Seconds(2f);
		var rider = HeroAnimationController.instance;
		var body = rider.GetComponent<Rigidbody>();
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ
			| RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ, body.constraints);
		// Clearing inProcess frees position and Y rotation within one step, while X and Z rotation
		// stay frozen.
		Loading_Manager.instance.inProcess = false;
		// The 0.25 tilt is held through the countdown to show that steering stays at 0 until GO.
		Input.acceleration = new Vector3(0.25f, 0, 0);
		Engine.Step();
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, body.constraints);
		Engine.Seconds(0.5f);
		Assert.Equal(0f, rider.anim.GetFloat("Horizontal")); //no steering in the blank second either
		var text = rider.ingamegui.countdownText;
		// Each second shows the next countdown text: 3 and 2 in red, 1 in yellow, GO in green.
		// Only at GO does Horizontal take the tilt of 0.25.
		var seen = new[]{ "3", "2", "1", "GO" }.Select(_ => { Engine.Seconds(1f); return (text.text, text.color, rider.anim.GetFloat("Horizontal")); }).ToArray();
		Assert.Equal(new[]{ ("3", Color.red, 0f), ("2", Color.red, 0f), ("1", Color.yellow, 0f), ("GO", Color.green, 0.25f) }, seen);
		// The child TextMesh carries the same text as the countdown.
		Assert.Equal("GO", text.transform.GetChild(0).GetComponent<TextMesh>().text);
		Engine.Seconds(1f);
		Assert.False(text.gameObject.activeSelf);
	}

	[Fact]
	public void RidingSteersCapsJumpsAndFalls(){
		var rider = Play.Stage(0);
		var body = rider.GetComponent<Rigidbody>();
		// A 0.5 tilt gives Horizontal 1 and positive Y spin. A speed of 50 is cut to 20 within one
		// step.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		body.velocity = new Vector3(-50, 0, 0);
		Engine.Step();
		Assert.Equal(1f, rider.anim.GetFloat("Horizontal"));
		Assert.True(body.angularVelocity.y > 0);
		Assert.Equal(20f, body.velocity.magnitude, 3);
		Assert.True(rider.anim.GetBool("OnGround") && rider.snowParticles.emit && rider.snowParticlesAudio.isPlaying);
		Assert.Equal(5.5f, rider.camScript.height);

		Input.buttonsDown.Add("Jump");
		Engine.Step();
		Assert.True(rider.anim.GetBool("Jump") && rider.jumped);
		// The jump adds upward speed equal to a force of 8000 over one 0.02 step, divided by the
		// mass.
		Assert.Equal(8000 * 0.02f / body.mass, body.velocity.y, 3);
		Assert.Equal("jump", rider.GetComponent<AudioSource>().clip.name);
		Assert.True(rider.GetComponent<AudioSource>().isPlaying);
		// Clearing the wheel's ground puts the rider in the air.
		rider.GetComponent<WheelCollider>().ground = null;
		Engine.Step();
		Engine.Step();
		// In the air, gravity is -16, steering is zeroed, the camera drops from 5.5 to 4.9 and the
		// snow audio stops.
		Assert.Equal(-16f, Physics.gravity.y);
		Assert.Equal(0f, rider.anim.GetFloat("Horizontal"));
		Assert.Equal(4.9f, rider.camScript.height, 3);
		Assert.False(rider.snowParticlesAudio.isPlaying);
	}

	[Fact]
	public void RampsBoostAndScore(){
		var rider = Play.Stage(3);
		var sm = rider.sm;
		var body = rider.GetComponent<Rigidbody>();
		foreach(var (tag, bonus) in new[]{ ("jumpYellowRamp", 100), ("jumpRedRamp", 50), ("jumpTable", 200) }){
			body.velocity = Vector3.zero;
			int before = sm.curScore;
			// The push comes at once and the popup shows the bonus, for example +100. The score
			// and its text only change about a second later, when the popup hides.
			Play.Trigger(rider, tag);
			Assert.True(body.velocity.magnitude > 0);
			Assert.Equal("+" + bonus, sm.scoreAnim.text);
			Engine.Seconds(1.1f);
			Assert.Equal(before + bonus, sm.curScore);
			Assert.Equal(sm.curScore + "", sm.scoreDynamic.text);
			Assert.False(sm.scoreAnim.gameObject.activeSelf);
		}
	}

	[Fact]
	public void SpeedBonusOnStagesThreeAndFour(){
		var rider = Play.Stage(3);
		// At speed 24 on stage 3 the score rises by one per step, so 15 steps give 15.
		rider.sm.curScore = 0;
		rider.GetComponent<Rigidbody>().velocity = new Vector3(-24, 0, 0);
		for(int i=0; i<15; i++){
			Engine.Step();
		}
		Assert.Equal(15, rider.sm.curScore);
		Assert.True(rider.sm.scoreSpeedy.activeSelf);

		// At speed 22 on stage 2, 0.3 seconds add nothing.
		rider = Play.Stage(2);
		rider.GetComponent<Rigidbody>().velocity = new Vector3(-22, 0, 0);
		Engine.Seconds(0.3f);
		Assert.Equal(0, rider.sm.curScore);
	}

	[Fact]
	public void TreeCrashesHurtThenKill(){
		var rider = Play.Stage(1);
		var body = rider.GetComponent<Rigidbody>();
		var health = rider.GetComponent<Health>();
		body.velocity = new Vector3(-10, 0, 0);
		// A crash at speed 10 leaves health at 49 and scales the bar to 0.49 of 5. It throws the
		// rider back along +x at speed 3.
		Play.Hit(rider, "tree");
		Assert.Equal(49, health.total);
		Assert.Equal(0.49f * 5f, health.bar.localScale.x, 3);
		Assert.Equal(3f, body.velocity.magnitude, 3);
		Assert.True(body.velocity.x > 0);
		Assert.True(rider.anim.GetBool("Hit"));
		Assert.Equal("crash", rider.GetComponent<AudioSource>().clip.name);
		body.velocity = new Vector3(-10, 0, 0);
		// A second crash kills. The Dead page shows views[1], the camera is off, and the body
		// loses all constraints and its RigidbodyRotationConstraints.
		Play.Hit(rider, "tree");
		Assert.True(health.isDead);
		Assert.Equal(InGameGUIPage.Dead, rider.ingamegui.curInGamePage);
		Assert.Equal(new[]{ false, true, false }, rider.ingamegui.views.Select(v => v.activeSelf));
		Assert.False(rider.camScript.enabled);
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Null(rider.GetComponent<RigidbodyRotationConstraints>());
	}

	[Fact]
	public void FinishKeepsBestScore(){
		var rider = Play.Stage(2);
		rider.sm.curScore = 500;
		// Finishing stores the running score as the stage best and shows views[2].
		Play.Finish(rider);
		Assert.Equal(500, Score.instance.stageScore[2]);
		Assert.Equal(new[]{ false, false, true }, rider.ingamegui.views.Select(v => v.activeSelf));
		Assert.False(rider.camScript.enabled);
		rider.sm.curScore = 40;
		// Called directly, OnFinishStage overwrites 500 with 40; the finish trigger is what keeps
		// a higher best.
		rider.sm.OnFinishStage();
		Assert.Equal(40, Score.instance.stageScore[2]);
	}

	[Fact]
	public void AnimationPushAndJumpPad(){
		var rider = Play.Stage(0);
		var body = rider.GetComponent<Rigidbody>();
		// The AddForwardForce event pushes along -x with 20000 over one 0.02 step.
		rider.hero.gameObject.SendMessage("AddForwardForce");
		Assert.Equal(-20000 * 0.02f / body.mass, body.velocity.x, 3);
		// The jumpForce pad pushes up with 10000 the same way.
		Object.FindObjectOfType<jumpForce>().gameObject.SendMessage("OnCollisionEnter", new Collision{ collider = rider.GetComponent<Collider>() });
		Assert.Equal(10000 * 0.02f / body.mass, body.velocity.y, 3);

		// Once off the ground, AddForwardForce leaves the velocity unchanged.
		rider.GetComponent<WheelCollider>().ground = null;
		Engine.Step();
		var before = body.velocity;
		rider.hero.gameObject.SendMessage("AddForwardForce");
		Assert.Equal(before, body.velocity);
	}

	[Fact]
	public void SoundButtonMutesMusic(){
		Play.Menu();
		var sound = Object.FindObjectOfType<SoundOnOff>();
		var music = SettingsModel.instance.GetComponent<AudioSource>();
		// Muting stops the music on SettingsModel's audio source, shows the icon child and leaves
		// the parent at scale 0.95.
		Scenes.Click(sound.gameObject);
		Assert.True(SettingsModel.instance.soundMuted);
		Assert.False(music.isPlaying);
		Assert.True(sound.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(0.95f, sound.transform.parent.localScale.x);
		Scenes.Click(sound.gameObject);
		Assert.False(SettingsModel.instance.soundMuted);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MoreGamesOpensLinkUnlessLeft(){
		Play.Menu();
		var more = Object.FindObjectOfType<MoreGames>().gameObject;
		// Hover scales the parent to 1.02 and press to 0.98.
		more.SendMessage("OnMouseEnter");
		Assert.Equal(1.02f, more.transform.parent.localScale.x);
		more.SendMessage("OnMouseDown");
		Assert.Equal(0.98f, more.transform.parent.localScale.x);
		// Leaving while the button is held cancels the click, so no link opens.
		Input.mouseButtons[0] = true;
		more.SendMessage("OnMouseExit");
		more.SendMessage("OnMouseUp");
		Assert.Empty(Application.openedURLs);
		Scenes.Click(more);
		Assert.Equal(new[]{ "https://games.example/more" }, Application.openedURLs);
	}

	[Fact]
	public void CrossPromotionPanel(){
		Play.Menu();
		// After two steps the panel has drawn its title five times, plus a background and a
		// thumbnail.
		Engine.Step();
		Engine.Step();
		var text = GUI.shown.First(s => s.StartsWith("Play game"));
		Assert.Equal(5, GUI.shown.Count(s => s == text));
		Assert.Contains("[promo background]", GUI.shown);
		Assert.Contains(GUI.shown, s => s.EndsWith("thumb.png]"));
		// A click at 100,300 logs the click and opens a link ending with the title's last
		// character.
		GUI.click = new Vector2(100, 300);
		var log = Play.Log(Engine.Step);
		Assert.Contains("Button / XML Click", log);
		Assert.Equal(new[]{ "https://games.example/game" + text.Last() }, Application.openedURLs);
	}

	[Fact]
	public void InterstitialShownThenRequestedAgain(){
		Play.Menu();
		var loading = Loading_Manager.instance;
		Assert.True(Ad.I.IsAdReady());
		var shown = Ad.interstitial;
		loading.Black_Screen.SetActive(true);
		loading.Loading_Screen.SetActive(true);
		// Showing hides both screens and requests a new ad, which is ready again.
		Ad.I.ShowInterstitial();
		Assert.False(loading.Black_Screen.activeSelf || loading.Loading_Screen.activeSelf);
		Assert.NotSame(shown, Ad.interstitial);
		Assert.True(Ad.I.IsAdReady());
	}

	[Fact]
	public void StartPanelsResetAndHidden(){
		// Within one step of boot, the start panel's right offset is reset to 0 and the panel is
		// hidden.
		Scenes.Boot();
		var panel = Object.FindObjectOfType<UIStartHelper>();
		Engine.Step();
		Assert.Equal(0f, panel.GetComponent<RectTransform>().offsetMax.x);
		Assert.False(panel.gameObject.activeSelf);
	}
}
