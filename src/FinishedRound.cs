/*
 * When a living player enters this trigger, it saves the stage's best score and switches the
 * in-game GUI to the finish page, unless the death page is already showing.
 */
using UnityEngine;

public class FinishedRound : MonoBehaviour {
	

	public GameObject stageGlobalGO;
	public GameObject guiCam;
	public GameObject gameCam;

	void OnTriggerEnter(Collider col){
		if(col.tag=="Player" && !col.GetComponent<Health>().isDead){
			if(guiCam.GetComponent<InGameGUI>().curInGamePage == InGameGUIPage.Dead)
				return;
			// Keeps the higher of the two scores; for example, stored 40 and current 55 saves 55.
			if(Score.instance.stageScore[SettingsModel.instance.stage] < stageGlobalGO.GetComponent<ScoreManager>().curScore){
				Score.instance.stageScore[SettingsModel.instance.stage] = stageGlobalGO.GetComponent<ScoreManager>().curScore;
			}
			guiCam.GetComponent<InGameGUI>().curInGamePage = InGameGUIPage.Finish;
			guiCam.GetComponent<InGameGUI>().SetView();
			gameCam.GetComponent<CameraScript>().enabled = false;
		}
	}
}
