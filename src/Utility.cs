using UnityEngine;

public class Utility : MonoBehaviour{
	public static Utility instance;
	public bool loading;

	void Awake(){
		instance = this;
	}

	//No analytics service: the event is logged
	public void LogEvent(string category, string action, string label){
		Debug.Log("Event: " + category + " / " + action + " / " + label);
	}
}
