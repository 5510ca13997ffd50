using UnityEngine;

//Whether a level is loading, and the screens shown meanwhile; on the GameObject that carries Ad
public class Loading_Manager : MonoBehaviour{
	public static Loading_Manager instance;
	public bool inProcess;
	public GameObject Black_Screen;
	public GameObject Loading_Screen;

	void Awake(){
		instance = this;
	}
}
