using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// Fetches the promo XML for the platform, picks one game at random, and draws its button once the
/// thumbnail has arrived.
/// </summary>
public class CrossPromoOldGUI : MonoBehaviour{
	//Instance of class
	public static CrossPromoOldGUI instance;

	//Don't show ads if true
	public bool hide=false;

	//Links to our xml file for each platform
	public string crossPromoXMLUrlIOS = "http://promo.example/games/promo.xml";
	public string crossPromoXMLUrlWeb = "http://promo.example/games/promo.xml";
	public string crossPromoXMLUrlAndroid = "http://promo.example/games/promo.xml";

	//Platform independent variables
	int id;
	string promoText;
	string thumbURL;
	string link;

	//Background image to display our ad
	public Texture2D background;

	//Custom GUI skin
	public GUISkin gS;

	//Confirm loaded data before displaying
	bool loaded = false;

	//Thumbnail image
	Texture2D image;

	//Text to display
	string text;

	// Reference to our Utility class
	Utility util;

	void Awake(){
		instance=this;
	}

	IEnumerator Start(){
		hide=false;

		WWW www;
		if(Application.platform == RuntimePlatform.Android)
			www = new WWW(crossPromoXMLUrlAndroid);
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			www = new WWW(crossPromoXMLUrlIOS);
		else
			www = new WWW(crossPromoXMLUrlWeb);

		yield return www;                       // waits for data 
		
		if (www.error == null) { // no errors trying to download?
			// create the XML document 
			var doc = new XmlDocument();
			// No resolver, so DTDs or entities referenced by the downloaded XML are not fetched.
			doc.XmlResolver = null;
			// load the downloaded text into the doc..
			doc.LoadXml(www.text);
			
			// process our games
			ProcessGames(doc.SelectNodes("games/game"));
			
		}else{
			Debug.Log("ERROR: " + www.error);        // if error is not null, must be error
		}
		
		yield return null;
	}
	
	void ProcessGames(XmlNodeList nodes){
		// Floored Range(1f,3.99f) yields 1, 2 or 3. If no game has that id, nothing loads and
		// nothing is drawn.
		double id = Math.Floor(UnityEngine.Random.Range(1f,3.99f));

		foreach (XmlNode game in nodes){
			// Every matching node starts setThumb, so with duplicate ids the last one's text and
			// link are kept.
			if(id==Convert.ToInt16(game.Attributes.GetNamedItem( "id" ).Value)){
				promoText=game.SelectSingleNode("promoText").InnerText;
				thumbURL=game.SelectSingleNode("thumbURL").InnerText;
				link=game.SelectSingleNode("Link").InnerText;
				text=promoText;
				StartCoroutine("setThumb");
			}
		} 
	}

	IEnumerator setThumb(){
		WWW www = new WWW(thumbURL);
		yield return www;
		image = www.texture;
		// loaded stays false if the thumbnail fails, so the ad is never drawn.
		loaded = www.error == null;
	}

	void OnGUI(){		
		if(Loading_Manager.instance.inProcess) return;
		if(Utility.instance != null && !Utility.instance.loading && loaded && !hide){
			GUI.skin=gS;
			
			// Font is 2.25% of screen width; for example, 1920 px gives 43.
			GUI.skin.label.fontSize=(int)(0.0225f*Screen.width);
			
			// Width and height both come from screen width, so the box keeps its shape on any
			// aspect ratio; for example, 1920 px gives 480x576.
			Rect r = new Rect(Screen.width*0.02f,Screen.height*0.4f,Screen.width*0.25f,Screen.width*0.3f);
	
			// The empty button is drawn first and the background on top, and the button still
			// receives the click.
			if(GUI.Button(r, string.Empty)){
				Utility.instance.LogEvent("Button", "XML Click", string.Empty);
				Application.OpenURL(link);
			}
			
			GUI.DrawTexture(r, background);
			
			r.x+=Screen.width*0.025f;
			r.y+=Screen.width*0.02f;
			r.height=Screen.width*0.05f;
			r.width=Screen.width*0.2f;
			OutlinedText(r, text);
			r.y+=Screen.width*0.05f;
			r.height=r.width;
			
			GUI.DrawTexture(r,image);
		}
	}

	public void OutlinedText(Rect r,string text){
		DrawOutline(r, text);
		Color temp=GUI.skin.label.normal.textColor;
		GUI.skin.label.normal.textColor=Color.white;
		GUI.Label(r,text);
		GUI.skin.label.normal.textColor=temp;
	}

	/// <summary>
	/// Draws the text offset one pixel left, right, up and down, forming an outline behind the
	/// white label drawn afterwards.
	/// </summary>
	public void DrawOutline(Rect r,string text){
		int outline=1;
		r.x-=outline;
		GUI.Label(r,text);
		r.x+=outline*2;
		GUI.Label(r,text);
		r.x-=outline;
		r.y-=outline;
		GUI.Label(r,text);
		r.y+=outline*2;
		GUI.Label(r,text);
	}
}
