/*
 * Toggles sound on click and stores the choice in SettingsModel. It stops or plays the AudioSource
 * on the SettingsModel object and, while muted, shows the first child and shrinks the parent
 * slightly.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour {

	private bool mute;
	private Transform thisTransform;

	void Awake () {
		mute = SettingsModel.instance.soundMuted;
		// The first child reflects the saved mute state from the start.
		transform.GetChild (0).gameObject.SetActive (mute);

		thisTransform = transform.parent;
	}

	void OnMouseDown () {
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		mute = !mute;
		SettingsModel.instance.soundMuted = mute;
		transform.GetChild (0).gameObject.SetActive (mute);
		if(mute){
			SettingsModel.instance.gameObject.GetComponent<AudioSource>().Stop();
		}else{
			SettingsModel.instance.gameObject.GetComponent<AudioSource>().Play();
		}

		if(mute){
			thisTransform.localScale = new Vector3(0.95f,0.95f,1f);
		}
		else{
			thisTransform.localScale = new Vector3(1f,1f,1f);
		}
	}

}
