/*
 * At startup, spawns the chosen hero prefab under the Player-tagged container and enables scenery
 * groups cumulatively by the stage index in SettingsModel.
 */
using UnityEngine;

public class InitializeStage : MonoBehaviour{

	public GameObject hero;
	public GameObject heroContainer;

	public GameObject allModels;
	public GameObject allTables;
	public GameObject allTrees;
	public GameObject allRedDokaria;
	public GameObject allBlueDokaria;

	void Awake(){
		heroContainer = GameObject.FindWithTag("Player");
		// The prefab path appends the character index, so character 2 loads PREFABS/hero2.
		hero = Instantiate(Resources.Load("PREFABS/hero" + SettingsModel.instance.character)) as GameObject;
		heroContainer.GetComponent<HeroAnimationController>().hero = hero.transform;
		hero.transform.parent = heroContainer.transform;
		hero.transform.localPosition = Vector3.zero;
		hero.transform.localEulerAngles = new Vector3(0, 180, 0);

		Time.timeScale = 1.0f;

		SetObjects();
	}

	void SetObjects(){
		// Stage 0 shows none of these groups, stage 2 shows trees and red groups, and stage 3 or
		// above shows all four.
		allTrees.SetActive(SettingsModel.instance.stage >= 1);
		allRedDokaria.SetActive(SettingsModel.instance.stage >= 2);
		allBlueDokaria.SetActive(SettingsModel.instance.stage >= 3);
		allTables.SetActive(SettingsModel.instance.stage >= 3);
	}



}
