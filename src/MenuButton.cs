using UnityEngine;

//Hands a click on a menu button to MainMenu
public class MenuButton : MonoBehaviour{

	void OnMouseUp(){
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		MainMenu.instance.gameObject.SendMessage("HandleMessageFrom", gameObject);
	}
}
