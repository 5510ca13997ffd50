/*
 * Tracks hit points and scales a bar to match, hiding the bar and running the death sequence once
 * the total drops below zero.
 */
using UnityEngine;

public class Health : MonoBehaviour{
	public GameObject guiCam;
	public GameObject gameCam;
	public int total;
	public bool isDead;
	public Transform bar;

	void Start(){
		total = 99;
		bar.localScale = new Vector3(5f,2f,1f);
		bar.gameObject.SetActive(true);
		isDead = false;
	}

	public void SetHealth(int val){
		total += val;
		CheckDead();
		if(total < 0){
			bar.gameObject.SetActive(false);
		}else{
			bar.gameObject.SetActive(true);
			// Bar width is five times the fraction of 100, so a total of 99 gives 4.95 and 50
			// gives 2.5.
			float barScaleX = (total/100f);
			bar.localScale = new Vector3(barScaleX*5f,2f,1f);
		}
	}

	public void CheckDead(){
		// The isDead guard makes the death handling run only once, even if damage keeps arriving.
		if(total < 0 && !isDead){
			isDead = true;
			guiCam.GetComponent<InGameGUI>().curInGamePage = InGameGUIPage.Dead;
			guiCam.GetComponent<InGameGUI>().SetView();
			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			gameCam.GetComponent<CameraScript>().enabled = false;
			Destroy(GetComponent<RigidbodyRotationConstraints>());
		}
	}

}
