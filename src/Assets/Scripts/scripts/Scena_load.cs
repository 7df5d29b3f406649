/*
 * Loading scene: Start frees memory and clears the boss flag. OnGUI shows a loading picture from
 * 0.2 seconds on. After 1.5 seconds, Update saves the scene name from GameLoadControl under the
 * cena preference and loads that scene.
 */
using UnityEngine;

public class Scena_load : MonoBehaviour {
	private Texture2D LoadingBG;
	private bool flagLoad = false;
	
	private float startTime;
	
	// Use this for initialization
	void Start () {
		System.GC.Collect();
		
		Resources.UnloadUnusedAssets(); 
		
		TGameManager.instance.matouBoss = false;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {	
	    if (Time.time >= (startTime + 1.5f)) {
			// flagLoad limits the save and load to one call, since Update keeps running until the
			// level actually changes.
			if (flagLoad == false) {
				flagLoad = true;	
				PlayerPrefs.SetString("cena", GameLoadControl.GetInstance().cenaToLoad);
				
				LoadingBG = null;	
			    Resources.UnloadUnusedAssets(); 				
				Application.LoadLevel(GameLoadControl.GetInstance().cenaToLoad);
			}
		}				
	}
	
	void OnGUI()  {
		if (Time.time >= (startTime + 0.2f)) {
			if (LoadingBG == null) {
				LoadingBG = (Texture2D) Resources.Load("Textures/Loading", typeof(Texture2D));
			}				
		
		    if (LoadingBG) {     
		        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingBG); 
			}
		}
	}
}
