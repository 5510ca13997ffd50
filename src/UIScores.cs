/*
 * At start, fills each stage's text with its stored score, or not played when that score is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScores : MonoBehaviour{
	public Text[] scoresStageTexts;

	void Start(){
		for(int i=0; i<scoresStageTexts.Length; i++){
			scoresStageTexts[i].text = Score.instance.stageScore[i] == 0 ? "not played" : Score.instance.stageScore[i] + "";
		}
	}

}
