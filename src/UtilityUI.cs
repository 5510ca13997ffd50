using UnityEngine;

public class UtilityUI : MonoBehaviour{
	public static UtilityUI instance;
	public bool blockMenuInput; //true while a UI panel is shown over the menu

	void Awake(){
		// The last Awake wins; MenuButton checks this for null before reading it.
		instance = this;
	}
}
