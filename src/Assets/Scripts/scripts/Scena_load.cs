using UnityEngine;

public class Scena_load : MonoBehaviour {
	private Texture2D SkillsBG;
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
			if (flagLoad == false) {
				flagLoad = true;	
				PlayerPrefs.SetString("cena", GameLoadControl.GetInstance().cenaToLoad);
				
				SkillsBG = null;	
			    Resources.UnloadUnusedAssets(); 				
				Application.LoadLevel(GameLoadControl.GetInstance().cenaToLoad);
			}
		}				
	}
	
	void OnGUI()  {
		if (Time.time >= (startTime + 0.2f)) {
			if (SkillsBG == null) {
				SkillsBG = (Texture2D) Resources.Load("Textures/Loading", typeof(Texture2D));
			}				
		
		    if (SkillsBG) {     
		        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SkillsBG); 
			}
		}
	}
}
