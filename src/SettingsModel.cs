using UnityEngine;

//The player's choices and settings, kept from the menu to the stage; its GameObject carries the music
public class SettingsModel : MonoBehaviour{
	public static SettingsModel instance;
	public int stage;
	public int character;
	public bool isPlaying;
	public bool soundMuted;

	void Awake(){
		instance = this;
	}
}
