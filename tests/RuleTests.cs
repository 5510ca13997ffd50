/*
 * Checks the limits play rests on: when bonuses count, when a jump is allowed, the crash speed,
 * when a best score is kept, and how mute, blocked input, a missing ad and a failed promo fetch
 * are handled. The ad test turns InterstitialAd.fill off and restores it in a finally block so
 * later tests get ads again.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

//The rules and branches that play rests on
public class RuleTests{

	[Fact]
	public void OneBonusASecond_HigherWithinTwoSecondsOfAJump(){
		var rider = Play.Stage(3);
		// Only one ramp bonus counts per second: the yellow 100 lands and the table in the same
		// second adds nothing.
		Play.Trigger(rider, "jumpYellowRamp");
		Play.Trigger(rider, "jumpTable");
		Engine.Seconds(1.1f);
		Assert.Equal(100, rider.sm.curScore);

		// Within two seconds of a jump, bonuses triple: the table gives 600 and the red ramp 1.1
		// seconds later gives 150. The yellow ramp at about 2.2 seconds gives its plain 100, for
		// 950 in all.
		Input.buttonsDown.Add("Jump");
		Engine.Step();
		Play.Trigger(rider, "jumpTable");
		Engine.Seconds(1.1f);
		Play.Trigger(rider, "jumpRedRamp");
		Engine.Seconds(1.1f);
		Play.Trigger(rider, "jumpYellowRamp");
		Engine.Seconds(1.1f);
		Assert.Equal(100 + 600 + 150 + 100, rider.sm.curScore);
	}

	[Fact]
	public void JumpFromEachInput_OnlyFromASurface(){
		var rider = Play.Stage(0);
		var body = rider.GetComponent<Rigidbody>();
		// Joystick button 0 and the androidJump flag both jump, and the flag is cleared once used.
		Input.keysDown.Add(KeyCode.JoystickButton0);
		Engine.Step();
		Assert.True(body.velocity.y > 0);
		body.velocity = Vector3.zero;
		rider.androidJump = true;
		Engine.Step();
		Assert.True(body.velocity.y > 0);
		Assert.False(rider.androidJump);

		body.velocity = Vector3.zero;
		// A ramp counts as ground for jumping, while with no ground Jump leaves vertical speed at
		// 0.
		rider.GetComponent<WheelCollider>().ground = Play.Tagged("ramp");
		Input.buttonsDown.Add("Jump");
		Engine.Step();
		Assert.True(body.velocity.y > 0);
		body.velocity = Vector3.zero;
		rider.GetComponent<WheelCollider>().ground = null;
		Input.buttonsDown.Add("Jump");
		Engine.Step();
		Assert.Equal(0f, body.velocity.y);
	}

	[Fact]
	public void NoCrashAtSpeedThreeOrBelow(){
		var rider = Play.Stage(1);
		// At speed 3 a tree is no crash: health reads 99, against 49 after a crash at speed 10.
		rider.GetComponent<Rigidbody>().velocity = new Vector3(-3, 0, 0);
		Play.Hit(rider, "tree");
		Assert.Equal(99, rider.GetComponent<Health>().total);
	}

	[Fact]
	public void FinishKeepsOnlyABetterScore_NothingAfterDeath(){
		var rider = Play.Stage(1);
		// Finishing with 300 keeps the stored 500.
		Score.instance.stageScore[1] = 500;
		rider.sm.curScore = 300;
		Play.Finish(rider);
		Assert.Equal(500, Score.instance.stageScore[1]);

		rider = Play.Stage(1);
		var body = rider.GetComponent<Rigidbody>();
		// Two crashes kill the rider, and finishing with 900 afterwards keeps the Dead page and
		// leaves the best at 0.
		for(int i=0; i<2; i++){
			body.velocity = new Vector3(-10, 0, 0);
			Play.Hit(rider, "tree");
		}
		rider.sm.curScore = 900;
		Play.Finish(rider);
		Assert.Equal(InGameGUIPage.Dead, rider.ingamegui.curInGamePage);
		Assert.Equal(0, Score.instance.stageScore[1]);
	}

	[Fact]
	public void MutedSoundPlaysNothing(){
		Play.Menu();
		// Muted before the stage loads, the crash clip is still assigned, but neither it nor the
		// snow audio plays.
		Scenes.Click(Object.FindObjectOfType<SoundOnOff>().gameObject);
		SettingsModel.instance.stage = 1;
		Application.LoadLevel(2);
		Engine.Step();
		Engine.Seconds(4.1f);
		var rider = HeroAnimationController.instance;
		rider.GetComponent<Rigidbody>().velocity = new Vector3(-15, 0, 0);
		Input.buttonsDown.Add("Jump");
		Engine.Step();
		Play.Hit(rider, "tree");
		Assert.Equal("crash", rider.GetComponent<AudioSource>().clip.name);
		Assert.False(rider.GetComponent<AudioSource>().isPlaying);
		Assert.False(rider.snowParticlesAudio.isPlaying);
	}

	[Fact]
	public void BlockedMenuInputIgnoresClicks(){
		var menu = Play.Menu();
		// With blockMenuInput set, the Continue, mute and more-games clicks all do nothing.
		UtilityUI.instance.blockMenuInput = true;
		Scenes.Click(menu.btnContinue);
		Scenes.Click(Object.FindObjectOfType<SoundOnOff>().gameObject);
		Scenes.Click(Object.FindObjectOfType<MoreGames>().gameObject);
		Assert.Equal(Page.Main, menu.currentPage);
		Assert.False(SettingsModel.instance.soundMuted);
		Assert.Empty(Application.openedURLs);
	}

	[Fact]
	public void AdNotLoaded_HidesScreensAndRequestsAgain(){
		// With no fill no ad is ready, yet showing still hides both screens and requests a fresh
		// ad.
		InterstitialAd.fill = false;
		try {
			Play.Menu();
			var loading = Loading_Manager.instance;
			var requested = Ad.interstitial;
			Assert.False(Ad.I.IsAdReady());
			loading.Black_Screen.SetActive(true);
			loading.Loading_Screen.SetActive(true);
			Ad.I.ShowInterstitial();
			Assert.False(loading.Black_Screen.activeSelf || loading.Loading_Screen.activeSelf);
			Assert.NotSame(requested, Ad.interstitial);
		} finally {
			InterstitialAd.fill = true;
		}
	}

	[Fact]
	public void FailedPromoFetchIsLogged(){
		Scenes.Boot();
		// An unreachable promo address logs an ERROR line, and nothing is drawn.
		Object.FindObjectOfType<CrossPromoOldGUI>().crossPromoXMLUrlWeb = "file:///nonexistent/promo.xml";
		var log = Play.Log(() => Engine.Seconds(0.1f));
		Assert.Contains("ERROR: ", log);
		Assert.Empty(GUI.shown);
	}
}
