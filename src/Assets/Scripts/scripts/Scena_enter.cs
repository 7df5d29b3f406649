/*
 * Entry screen that, at Start, copies its inspector tuning values and the device display flags
 * into the shared TGameManager singleton. On each GUI pass it picks a skin from those flags, draws
 * a full-screen background and shows a Start button. Start calls Initialize on the manager before
 * loading the menu scene.
 */
using UnityEngine;

public class Scena_enter : MonoBehaviour {
	
	public float xpBotFator = 0.1f;
	public float xpBotFatorMax = 1;
	public float coinsBotFator = 1;	
	public float poder1DanoFator = 1;
	
	public float granaBauLevel1 = 50;
	public float granaBauLevel2 = 100;
	public float granaBauLevel3 = 200;
	public float granaBauLevel4 = 300;
	
	public Texture2D someTexture;
	
	// Use this for initialization
	void Start () {		
		// These flags are set here so that OnGUI below can read them when picking a skin.
		TGameManager.instance.isRetina = TGameUtil.GetIsRetina();
		TGameManager.instance.isIpad3 = TGameUtil.GetIsPad3();
		
		TGameManager.instance.xpBotFator = xpBotFator;
		TGameManager.instance.xpBotFatorMax = xpBotFatorMax;
		TGameManager.instance.coinsBotFator  = coinsBotFator;
		TGameManager.instance.poder1DanoFator = poder1DanoFator;
		TGameManager.instance.granaBauLevel1 = granaBauLevel1;
		TGameManager.instance.granaBauLevel2 = granaBauLevel2;
		TGameManager.instance.granaBauLevel3 = granaBauLevel3;
		TGameManager.instance.granaBauLevel4 = granaBauLevel4;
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


		if (GUI.Button (new Rect ((Screen.width/10)*3.5f, (Screen.height/10)*8.5f, Screen.width*0.31f, Screen.height*0.1f), "Start") ){	
			// Initialize runs after Start has copied the tuning values, and before the menu scene
			// replaces this one.
			TGameManager.instance.Initialize();		
			Application.LoadLevel ("Scena_menu");								   
		}		
	}
	
	public GUISkin customSkin;
	public GUISkin customSkin22;
	public GUISkin customSkin32;
}
