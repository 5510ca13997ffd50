/*
 * On Awake, optionally zeroes the RectTransform offsets so it fits its anchors, then deactivates
 * the object if disable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartHelper : MonoBehaviour {

	public bool resetPosition = true;
	public bool disable = true;

	void Awake(){
		if(resetPosition){
			RectTransform rectAttach = GetComponent<RectTransform>();
			rectAttach.offsetMin = rectAttach.offsetMax = new Vector2(0,0);
		}
		gameObject.SetActive(!disable);
	}

}
