/*
 * Runs the main menu as a small state machine over Page values. Button clicks arrive through
 * HandleMessageFrom, which changes currentPage according to the current page and calls SetView to
 * show only that page's buttons, models and titles. Character and stage selection cycle indices
 * into parallel lists of objects and names. Confirming a stage writes the choices to SettingsModel
 * and loads scene 2 after a two-second delay, while Update animates the loading title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour{
	public static MainMenu instance;
	public List<string> herosNames;
	public List<string> stageNames;

	public List<GameObject> heros;
	public List<GameObject> stages;
	public List<TextMesh> scoresStageTexts;

	public int selectedHeroIndex;
	public int selectedStageIndex;

	public GameObject selectedHero;

	public TextMesh heroName;
	public Text heroNameText;
	public TextMesh stageName;
	public Text stageNameText;
	public Text stageIndexText;

	public TextMesh pageTitleText;
	public GameObject btnContinue;
	public GameObject btnQuit;
	public GameObject btnBack;
	public GameObject btnLeft;
	public GameObject btnRight;
	public GameObject btnLoading;
	public GameObject btnScores;

	public Transform dialogBG;
	public Transform scoresContainer;

	public Page currentPage;

	int tempRot;
	public float previousTime;
	public int currentLoading;

	/// <summary>
	/// Setting the time scale to 1 makes WaitForSeconds in startGame run at normal speed. Every
	/// hero and stage starts hidden so SetView can reveal just the selected one.
	/// </summary>
	void Awake(){
		Time.timeScale = 1.0f;
		instance = GetComponent<MainMenu>();
		currentPage = Page.Main;
		for(int i=0; i<heros.Count; i++){
			heros[i].SetActive(false);
		}
		for(int i=0; i<stages.Count; i++){
			stages[i].SetActive(false);
		}
		SetView();
		heroNameText.text = herosNames[selectedHeroIndex];
		stageNameText.text = stageNames[selectedStageIndex];
		// The stage number is shown one-based, so index 0 displays as 1.
		stageIndexText.text = (selectedStageIndex+1) + "";
	}

	void Update(){
		if(currentPage == Page.Loading){
			tempRot += 3;
			tempRot = tempRot%(359);
			SetLoading();
		}
	}

	/// <summary>
	/// Only buttons that belong to the current page have an effect; any other sender leaves the
	/// page unchanged.
	/// </summary>
	void HandleMessageFrom(GameObject sender){

		if(currentPage == Page.Main){
			if(sender == btnQuit){
				Application.Quit();
			}
			else if (sender == btnContinue){
				currentPage = Page.SelectCharacter;
				SetView();
			}
			else if (sender == btnScores){
				currentPage = Page.Scores;
				SetView();
				for(int i=0; i<scoresStageTexts.Count; i++){
					// A zero score is shown as not played, so a stage that was played and scored 0
					// also reads not played.
					scoresStageTexts[i].text = Score.instance.stageScore[i] == 0 ? "not played" : Score.instance.stageScore[i] + "";
				}
			}
		}
		else if(currentPage == Page.SelectCharacter){
			if (sender == btnBack){
				currentPage = Page.Main;
				SetView();
			}
			else if (sender == btnContinue){
				currentPage = Page.SelectStage;
				SetView();
			}
			else if (sender == btnLeft){
				ChangeCharacterSelect(false);
			}
			else if (sender == btnRight){
				ChangeCharacterSelect(true);
			}
		}
		else if(currentPage == Page.SelectStage){
			if (sender == btnBack){
				currentPage = Page.SelectCharacter;
				SetView();
			}
			else if (sender == btnLeft){
				ChangeStageSelect(false);
			}
			else if (sender == btnRight){
				ChangeStageSelect(true);
			}
			else if (sender == btnContinue){
				// Switching to Loading first makes Update animate the title while startGame waits.
				currentPage = Page.Loading;
				SetView();
				SettingsModel.instance.stage = selectedStageIndex;
				SettingsModel.instance.character = selectedHeroIndex;
				SettingsModel.instance.isPlaying = true;
				StartCoroutine(startGame());
			}
		}else if(currentPage == Page.Scores){
			if(sender == btnBack){
				currentPage = Page.Main;
				SetView();
			}
		}
	}

	public IEnumerator startGame(){
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(2);
	}

	public void SetView(){

		btnContinue.gameObject.SetActive(currentPage != Page.Loading && currentPage != Page.Scores);
		btnLeft.gameObject.SetActive(currentPage == Page.SelectCharacter || currentPage == Page.SelectStage);
		btnRight.gameObject.SetActive(currentPage == Page.SelectCharacter || currentPage == Page.SelectStage);
		btnBack.gameObject.SetActive(currentPage == Page.SelectCharacter || currentPage == Page.SelectStage || currentPage == Page.Scores);
		btnLoading.gameObject.SetActive(currentPage == Page.Loading);
		dialogBG.gameObject.SetActive(currentPage == Page.SelectCharacter || currentPage == Page.SelectStage || currentPage == Page.Scores);
		btnScores.gameObject.SetActive(currentPage == Page.Main);
		scoresContainer.gameObject.SetActive(currentPage == Page.Scores);


		// Only the selected hero and stage are toggled here, so the others must already be hidden;
		// Awake and the Change methods ensure this.
		heros[selectedHeroIndex].SetActive(currentPage == Page.SelectCharacter);
		heroName.gameObject.SetActive(currentPage == Page.SelectCharacter);
		heroName.text = herosNames[selectedHeroIndex];
		heroNameText.text = herosNames[selectedHeroIndex];
		
		stages[selectedStageIndex].SetActive(currentPage == Page.SelectStage);
		stageName.gameObject.SetActive(currentPage == Page.SelectStage);
		stageName.text = stageNames[selectedStageIndex];
		
		pageTitleText.gameObject.SetActive(currentPage == Page.SelectCharacter || currentPage == Page.SelectStage || currentPage == Page.Loading || currentPage == Page.Scores);
		pageTitleText.text = currentPage == Page.SelectCharacter ? "SELECT CHARACTER" : (currentPage == Page.SelectStage ? "SELECT STAGE" : (currentPage == Page.Scores ? "SCORES" : string.Empty));
		pageTitleText.transform.GetChild(0).GetComponent<TextMesh>().text = pageTitleText.text;
		btnQuit.gameObject.SetActive(false);
		btnQuit.gameObject.SetActive(currentPage == Page.Main);
	}

	public void ChangeStageSelect(bool isLeft){
		for(int i=0; i<stages.Count; i++){
			stages[i].SetActive(false);
		}
		// isLeft true adds 1 and false subtracts 1. The index wraps within 0 to 4 whatever the
		// list length, so 4 becomes 0 and 0 becomes 4, which means stages needs at least five
		// entries.
		selectedStageIndex += isLeft ? 1 : -1;
		if(selectedStageIndex < 0){
			selectedStageIndex = 4;
		}else if(selectedStageIndex > 4){
			selectedStageIndex = 0;
		}
		stageName.text = stageNames[selectedStageIndex];
		stageNameText.text = stageNames[selectedStageIndex];
		stageIndexText.text = (selectedStageIndex + 1) + "";
		stages[selectedStageIndex].SetActive(true);
	}

	public void ChangeCharacterSelect(bool isLeft){
		for(int i=0; i<heros.Count; i++){
			heros[i].SetActive(false);
		}
		selectedHeroIndex += isLeft ? 1 : -1;
		
		// Same wrapping as for stages, but bounded by heros.Count; with three heroes, index 2 plus
		// one becomes 0.
		if(selectedHeroIndex < 0){
			selectedHeroIndex = heros.Count-1;
		}else if(selectedHeroIndex > heros.Count-1){
			selectedHeroIndex = 0;
		}
		heros[selectedHeroIndex].SetActive(true);
		selectedHero = heros[selectedHeroIndex];
		heroName.text = herosNames[selectedHeroIndex];
		heroNameText.text = herosNames[selectedHeroIndex];
	}

	public void SetCharacter(bool b){
		heros[selectedHeroIndex].SetActive(b);
	}

	/// <summary>
	/// Writes the same settings as the stage Continue button and starts the delayed load, but
	/// leaves currentPage unchanged, so no loading animation runs.
	/// </summary>
	public void Play(){
		SettingsModel.instance.stage = selectedStageIndex;
		SettingsModel.instance.character = selectedHeroIndex;
		SettingsModel.instance.isPlaying = true;
		StartCoroutine(startGame());
	}

	public void SetLoading(){
		// Advances a counter from 0 to 3 at most once per real second, so the title cycles through
		// Loading with zero to three dots. Real time keeps it moving even when timeScale is 0.
		if(Time.realtimeSinceStartup - previousTime > 1){
			currentLoading++;
			currentLoading = currentLoading%4;
			previousTime = Time.realtimeSinceStartup;
		}

		switch(currentLoading){
			case 0:
				pageTitleText.text = "Loading";
				break;
			case 1:
				pageTitleText.text = "Loading.";
				break;
			case 2:
				pageTitleText.text = "Loading..";
				break;
			case 3:
				pageTitleText.text = "Loading...";
				break;
		}
	}
}
