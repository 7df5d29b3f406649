/*
 * Draws the full-screen NPC dialogue whenever cam2 is enabled, choosing the ancient or merchant
 * portrait from the flag that Aciona stores on TGameManager. Each button sets guiStatus and
 * enables a single camera: OK sets 1 with cam1, Inventory sets 4 with cam3, Buy sets 3 with cam4
 * and Learn Skills sets 5 with cam5. The teleport button sends the player to another scene
 * instead. Portraits are loaded on demand, and their references are dropped whenever the dialogue
 * is hidden or left.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC_Cam01 : MonoBehaviour  {

	public Camera cam1;
	public Camera cam2;
	public Camera cam3;
	public Camera cam4;
	public Camera cam5;
	public Camera camMapa;

	private Texture2D			textureAncient;
	private Texture2D			textureMerchant;
	public GUISkin				customSkin;
	public GUISkin				customSkin22;
	public GUISkin				customSkin32;

	public virtual void FreeTextures() {

		if (textureMerchant != null)
			textureMerchant = null;
		
		if (textureAncient != null)
			textureAncient = null;
	}

	public virtual void Start()  {
		camMapa = GameObject.Find("CameraGate").camera;
	}

	public virtual void Update()  {
	}

	public virtual void OnGUI()  {

		// The iPad 3 skin is checked before the retina skin, and the default skin is used when
		// neither flag is set.
		if (TGameManager.instance.isIpad3)
			GUI.skin = customSkin32;
		else if (TGameManager.instance.isRetina)
			GUI.skin = customSkin22;
		else
			GUI.skin = customSkin;

		// Clearing the cached references while the dialogue is hidden means the portrait is loaded
		// again the next time it opens.
		if (!cam2.enabled)
			FreeTextures();

		if (cam2.enabled) {

			if (TGameManager.instance.npcAcionadoIsAncient) {
				if (textureAncient == null)
					textureAncient = Resources.Load("Textures/npc00", typeof(Texture2D)) as Texture2D;
				if (textureAncient)
					GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), textureAncient);

			} else {
				if (textureMerchant == null)
					textureMerchant = Resources.Load("Textures/npc01", typeof(Texture2D)) as Texture2D;
				if (textureMerchant != null)
					GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), textureMerchant);
			}

			// OK
			if (GUI.Button(	new Rect(Screen.width/10*3.5f, Screen.height/10* 8.5f, Screen.width*0.31f, Screen.height*0.1f), "OK")) {
				
				// Each exit clears the references before calling UnloadUnusedAssets, so the
				// portrait is no longer referenced when unused assets are freed.
				FreeTextures();
				Resources.UnloadUnusedAssets();
				
				TGameManager.instance.guiStatus = 1;
				cam1.enabled = true;
				cam2.enabled = false;
				cam3.enabled = false;
				cam4.enabled = false;
				cam5.enabled = false;
				camMapa.enabled = false;
			}

			// The ancient NPC offers only OK; this return skips the merchant buttons below.
			if (TGameManager.instance.npcAcionadoIsAncient)
				return ;


			// Inventory
			if (GUI.Button(new Rect(Screen.width/10* 4.6f, Screen.height/10* 3.5f, Screen.width*0.33f, Screen.height*0.1f), "Invetory")) {
				
				FreeTextures();
				Resources.UnloadUnusedAssets();
				
				TGameManager.instance.guiStatus = 4;
				cam1.enabled = false;
				cam2.enabled = false;
				cam3.enabled = true;
				cam4.enabled = false;
				cam5.enabled = false;
				camMapa.enabled = false;
			}

			// Buy Itens
			if (GUI.Button(new Rect(Screen.width/10* 4.6f, Screen.height/10* 4.5f, Screen.width*0.33f, Screen.height*0.1f), "Buy Itens")) {

				FreeTextures();
				Resources.UnloadUnusedAssets();
			
				TGameManager.instance.guiStatus = 3;
				cam1.enabled = false;
				cam2.enabled = false;
				cam3.enabled = false;
				cam4.enabled = true;
				cam5.enabled = false;
				camMapa.enabled = false;
			}

			// Learn Skills
			if (GUI.Button(new Rect(Screen.width/10* 4.6f, Screen.height/10* 5.5f, Screen.width*0.33f, Screen.height*0.1f), "Learn Skills")) {

				FreeTextures();
				Resources.UnloadUnusedAssets();
			
				TGameManager.instance.guiStatus = 5;
				cam1.enabled = false;
				cam2.enabled = false;
				cam3.enabled = false;
				cam4.enabled = false;
				cam5.enabled = true;
				camMapa.enabled = false;
			}

			// Teleport to Wolf fields
			if (GameLoadControl.GetInstance().cenaToLoad != "Scena01") {
			// Screen.width/10 is integer division, so at a width of 1024 it gives 102 and the x
			// offset is 102 times 4.6, or 469.2, not 471.04. The button is hidden while Scena01 is
			// already the stored destination.
			if (GUI.Button(new Rect(Screen.width/10* 4.6f, Screen.height/10* 6.6f, Screen.width*0.33f, Screen.height*0.1f), "Teleport to Wolf fields")) {

				FreeTextures();
				Resources.UnloadUnusedAssets();
			
				// The destination is recorded in GameLoadControl before the Scena_load scene is
				// loaded.
				GameLoadControl.GetInstance().cenaToLoad = "Scena01";
				Application.LoadLevel("Scena_load");
			}}
		}
	}

	public virtual void Main()  {
	}
} //class

//[EOF]
