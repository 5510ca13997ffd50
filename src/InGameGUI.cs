using UnityEngine;

public enum InGameGUIPage { myGame, Dead, Finish }

//The pages shown on the stage
public class InGameGUI : MonoBehaviour{
	public InGameGUIPage curInGamePage;
	public InGameGUIPages pages = new InGameGUIPages();
	public TextMesh countdownText;
	public GameObject[] views; //one view a page, in InGameGUIPage order

	public void SetView(){
		for(int i=0; i<views.Length; i++){
			// A page whose index is at or beyond views.Length leaves every view hidden.
			views[i].SetActive(i == (int)curInGamePage);
		}
	}
}

public class InGameGUIPages{
	public InGameGUIPage myGame = InGameGUIPage.myGame;
}
