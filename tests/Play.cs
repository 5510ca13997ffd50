using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Starts the game through the example's scenes, as the host does
static class Play{
	public static MainMenu Menu(){
		Scenes.Boot();
		Engine.Step();
		return MainMenu.instance;
	}

	//The stage loaded; after GO when ride is set
	public static HeroAnimationController Stage(int stage, bool ride = true){
		Menu();
		SettingsModel.instance.stage = stage;
		Application.LoadLevel(2);
		Engine.Step();
		Engine.Step();
		if(ride) Engine.Seconds(4.1f);
		return HeroAnimationController.instance;
	}

	public static Collider Tagged(string tag){
		return GameObject.FindWithTag(tag).GetComponent<Collider>();
	}

	public static void Hit(HeroAnimationController rider, string tag){
		rider.gameObject.SendMessage("OnCollisionEnter", new Collision{ collider = Tagged(tag) });
	}

	public static void Trigger(HeroAnimationController rider, string tag){
		rider.gameObject.SendMessage("OnTriggerEnter", Tagged(tag));
	}

	public static void Finish(HeroAnimationController rider){
		UnityEngine.Object.FindObjectOfType<FinishedRound>().gameObject.SendMessage("OnTriggerEnter", rider.GetComponent<Collider>());
	}

	//What the game logged while it ran
	public static string Log(Action run){
		var before = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { run(); } finally { Console.SetOut(before); }
		return log.ToString();
	}
}
