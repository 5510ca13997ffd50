/*
 * Shows a floating +N for a bonus, then after one second adds it to the current score and
 * refreshes the score text. A bonus arriving within one second of the last accepted one is
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	public TextMesh scoreDynamic;
	public TextMesh scoreAnim;
	public GameObject scoreSpeedy;
	public int curScore;

	public bool alreadyGotBonus;

	void Awake () {
		scoreAnim.gameObject.SetActive(false);
		scoreAnim.text = string.Empty;
		scoreSpeedy.SetActive(false);
		curScore = 0;
	}

	public void UpdateScore(int val){
		// Calls are dropped until resetGotBonus clears the flag one second later.
		if(alreadyGotBonus) return;
		alreadyGotBonus = true;
		StartCoroutine(resetGotBonus());
		StartCoroutine(ScoreAnim(val));
	}

	IEnumerator resetGotBonus(){
		yield return new WaitForSeconds(1.0f);
		alreadyGotBonus = false;
	}

	public IEnumerator ScoreAnim(int val = 0){
		// A zero value adds nothing and shows no popup.
		if(val == 0) yield break;
		scoreAnim.gameObject.SetActive(true);
		scoreAnim.text = scoreAnim.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + val;
		yield return new WaitForSeconds(1.0f);

		curScore += val;
		scoreAnim.gameObject.SetActive(false);
		scoreDynamic.text = scoreDynamic.transform.GetChild(0).GetComponent<TextMesh>().text = curScore + "";
	}

	public void OnFinishStage(){ //To save score
		// Overwrites the stored stage score without comparing it to the old value.
		Score.instance.stageScore[SettingsModel.instance.stage] = curScore;
	}
}
