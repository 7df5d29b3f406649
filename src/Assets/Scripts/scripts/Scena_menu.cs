/*
 * Main menu that picks a skin from the TGameManager device flags, draws the background, then shows
 * either the menu buttons or a reset confirmation panel. The panel is driven by showConfirmaReset
 * and showConfirmaTime, which the Reset Char button sets. It closes on No, on Yes (which also
 * deletes all PlayerPrefs), or after 20 seconds. Play hands the scene to load to GameLoadControl
 * and goes through the loading scene, which saves that choice back to PlayerPrefs.
 */
using UnityEngine;

public class Scena_menu : MonoBehaviour {
	private Texture2D textPnlBG;
	
	bool showConfirmaReset = false;
	float showConfirmaTime = 0;
	
	Rect rectMenu;
	
	public Texture2D someTexture;
		
	// Use this for initialization
	void Start () {
		// Loaded once at Start; if the resource is missing, the panel is drawn without a
		// background because of the check in OnGUI.
		textPnlBG = (Texture2D) Resources.Load("Textures/Invent3", typeof(Texture2D));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
	
		if (TGameManager.instance.isIpad3) {
			GUI.skin = customSkin32;				
		} else if (TGameManager.instance.isRetina) {
			GUI.skin = customSkin22;				
		} else {
			GUI.skin = customSkin;				
		}
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), someTexture); 

		if (showConfirmaReset) {  
			// The timeout is checked on each GUI pass, so the panel disappears 20 seconds after
			// Reset Char was pressed even if nothing is clicked.
			if (Time.time > (showConfirmaTime + 20)) {
				showConfirmaReset = false;
			} else {
			
				var w = 0.55f*Screen.width;		
				var h = 0.3f*Screen.height;
		
				// Centres the panel: on a 1000x800 screen w = 550 and h = 240, giving x = 225 and
				// y = 280. The drawn rect is 8 pixels taller than h.
				var x = (Screen.width - w) / 2;
				var y = (Screen.height - h ) / 2;
		
				Rect rect = new Rect(x, y, w, h+8);
			
				if(textPnlBG)
					GUI.DrawTexture(rect, textPnlBG);	
		
				GUI.Label(new Rect(x+6, Screen.height*0.38f, Screen.width*0.54f, Screen.height*0.16f), "All progress of your character will be lost. Do you confirm the Reset?");

				rect = new Rect(Screen.width*0.32f, Screen.height*0.55f, Screen.width*0.15f, Screen.height*0.08f);				

				if (GUI.Button (rect, "No") ){			
				   	showConfirmaReset = false;										    										    											
				}	
				
				rect = new Rect(Screen.width*0.56f, Screen.height*0.55f, Screen.width*0.15f, Screen.height*0.08f);				

				if (GUI.Button (rect, "Yes") ){				
					showConfirmaReset = false;														
				    PlayerPrefs.DeleteAll();						   										    											
				}	
				
			}
		} else {

			if (GUI.Button (new Rect (Screen.width/10*1.5f, Screen.height/10*3.5f, Screen.width*0.31f, Screen.height*0.1f), "How to Play") ){			
				Application.LoadLevel ("Scena_instruct");								   
			}
					
			if (GUI.Button (new Rect (Screen.width/10*1.5f, Screen.height/10*4.5f, Screen.width*0.31f, Screen.height*0.1f), "Lore") ){			
				Application.LoadLevel ("Scena_lore");								   
			}
								
			if (GUI.Button (new Rect (Screen.width/10*1.5f, Screen.height/10*5.5f, Screen.width*0.31f, Screen.height*0.1f), "Reset Char") ){			
				showConfirmaReset = true;														
				showConfirmaTime = Time.time;
			}
			
			if (GUI.Button (new Rect (Screen.width/10*1.5f, Screen.height/10*6.5f, Screen.width*0.31f, Screen.height*0.1f), "Scoreloop") ){			
				Application.LoadLevel("leaderboardList");
			}
					
			if (GUI.Button (new Rect (Screen.width/10*1.5f, Screen.height/10*8f, Screen.width*0.31f, Screen.height*0.1f), "Rate This App") ){
				PlayerPrefs.SetInt("popreview", 1);
				EtceteraBinding.askForReview("Do you like this game?", "Please review the game if you do!", "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=APP_ID&type=Purple+Software");
			}
			
			if (GUI.Button (new Rect (Screen.width/10*6, Screen.height/10*6.5f, Screen.width*0.31f, Screen.height*0.1f), "Play") ){			
				
				GameLoadControl.GetInstance().cenaToLoad = "Scena01";
				
				// Defaults to Scena01, replaced by the scene saved under cena, which the loading
				// scene writes on each level load.
				if (PlayerPrefs.HasKey("cena")) {
					// Load the Level Number associated with this key
					GameLoadControl.GetInstance().cenaToLoad = PlayerPrefs.GetString("cena");
				}
				
				
				Application.LoadLevel("Scena_load");				   
			}
		}								   
	}
		
	public GUISkin customSkin;
	public GUISkin customSkin22;
	public GUISkin customSkin32;
}
