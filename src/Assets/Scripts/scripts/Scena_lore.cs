/*
 * Lore screen drawing a full-screen background in a skin chosen from the TGameManager device
 * flags, with an Ok button that loads the menu scene.
 */
using UnityEngine;

public class Scena_lore : MonoBehaviour {
	
	public Texture2D someTexture;
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		// iPad 3 is tested before Retina, so it takes precedence.
		if (TGameManager.instance.isIpad3) {
			GUI.skin = customSkin32;				
		} else if (TGameManager.instance.isRetina) {
			GUI.skin = customSkin22;				
		} else {
			GUI.skin = customSkin;				
		}
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), someTexture); 
		
		if (GUI.Button (new Rect ((Screen.width/10)*5.8f, (Screen.height/10)*8.2f, Screen.width*0.31f, Screen.height*0.1f), "Ok") ){			
			Application.LoadLevel ("Scena_menu");								   
		}		
	}
	
	public GUISkin customSkin;
	public GUISkin customSkin22;
	public GUISkin customSkin32;
}
