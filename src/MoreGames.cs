using UnityEngine;

/// <summary>
/// Sits on a collider and scales its parent for hover and press feedback; the link opens on
/// release.
/// </summary>
public class MoreGames : MonoBehaviour{
	public string moreGamesLink;
	public string moreGamesLinkAndroid;

	Transform thisTransform;
	bool exit = false;

	void Awake(){
		thisTransform = transform.parent;
	}

	void OnMouseUp(){
		// A release after dragging off the button is swallowed once instead of opening the link.
		if(exit){
			exit = false;
			return;
		}
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		// Android gets its own link; every other platform uses the general one.
		Application.OpenURL(Application.platform == RuntimePlatform.Android ? moreGamesLinkAndroid : moreGamesLink);
	}

	void OnMouseExit(){
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		thisTransform.localScale = new Vector3(1f,1f,1f);
		if(Input.GetMouseButton(0)){ //Warning :: Do not show when walk away from the button while pressing mouse button
			exit = true;
		}
	}

	void OnMouseDown(){
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		thisTransform.localScale = new Vector3(0.98f,0.98f,1f);
	}

	void OnMouseEnter(){
		if(UtilityUI.instance != null && UtilityUI.instance.blockMenuInput) return; //Block menu for showing UI
		thisTransform.localScale = new Vector3(1.02f,1.02f,1f);
	}

}
