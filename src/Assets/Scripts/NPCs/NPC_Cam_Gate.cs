/*
 * Shows the teleport map while the gate camera is enabled. It draws the full-screen background and
 * places invisible buttons over the map spots, with positions scaled through the TUtil helpers.
 * Every destination except Wolf fields needs a minimum player level, checked by GetPermission
 * against the TAtributos found in Start. A refused jump only changes msg, so the map stays open.
 * OK closes the map, enables the main camera and sets guiStatus back to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC_Cam_Gate : MonoBehaviour  {

	private Camera camMain;
	private Camera camMapa;
	private Transform player;
	private TAtributos attrPlayer;

	private string msg;
	private Texture2D TexturaBG;
	public GUISkin customSkin;
	public GUISkin skinVazio;
	public GUISkin customSkin22;
	public GUISkin customSkin32;

	public virtual void Start()  {

		camMain = CamerasUtil.GetMainCamera();
		camMapa = CamerasUtil.GetCameraGate();

		GameObject objCameraRelativa = GameObject.Find("CameraRelative");
		if (objCameraRelativa != null)
			player = objCameraRelativa.transform.FindChild("Player");

		if (player != null)
			attrPlayer = (TAtributos) player.gameObject.GetComponent(typeof(TAtributos));
		msg = "Tap the location on map to teleport.";
	}

	public virtual void Update()  {
	}

	public virtual void OnGUI()  {

		// The empty skin is active while the map hotspots are drawn, so they act as invisible
		// buttons over the background.
		GUI.skin = skinVazio;

		if (CamerasUtil.IsCameraEnabled(camMapa)) {

			// Background
			if (TexturaBG == null)
				TexturaBG = Resources.Load("Textures/gatemap", typeof(Texture2D)) as Texture2D;
			// The background is loaded only once and kept until a button clears it before leaving.
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), TexturaBG);

			// Wolf fields
			if (GUI.Button(new Rect(TUtil.GetPixelRelativeW(157), TUtil.GetPixelRelativeH(297), Screen.width*0.15f, Screen.height*0.15f), string.Empty)) {

				TexturaBG = null;
				Resources.UnloadUnusedAssets();

				GameLoadControl.GetInstance().cenaToLoad = "Scena01";
				Application.LoadLevel("Scena_load");
			}

			// The required levels are 10, 20, 25 and 30 for Scena02 to Scena05; a failed check
			// only replaces msg.
			if (GUI.Button(new Rect(TUtil.GetPixelRelativeW(471), TUtil.GetPixelRelativeH(512), Screen.width*0.15f, Screen.height*0.15f), string.Empty)) {

				if (GetPermission(10)) {

					TexturaBG = null;
					Resources.UnloadUnusedAssets();

					GameLoadControl.GetInstance().cenaToLoad = "Scena02";
					Application.LoadLevel("Scena_load");
				
				} else
					msg = "You need to be level 10.";
			}

			if (GUI.Button(new Rect(TUtil.GetPixelRelativeW(459), TUtil.GetPixelRelativeH(237), Screen.width*0.15f, Screen.height*0.15f), string.Empty)) {

				if (GetPermission(20)) {

					TexturaBG = null;
					Resources.UnloadUnusedAssets();

					GameLoadControl.GetInstance().cenaToLoad = "Scena03";
					Application.LoadLevel("Scena_load");
				
				} else
					msg = "You need to be level 20.";
			}

			if (GUI.Button(new Rect(TUtil.GetPixelRelativeW(652), TUtil.GetPixelRelativeH(338), Screen.width*0.15f, Screen.height*0.15f), string.Empty)) {

				if (GetPermission(25)) {

					TexturaBG = null;
					Resources.UnloadUnusedAssets();

					GameLoadControl.GetInstance().cenaToLoad = "Scena04";
					Application.LoadLevel("Scena_load");
				
				} else
					msg = "You need to be level 25.";
			}

			if (GUI.Button(new Rect(TUtil.GetPixelRelativeW(739), TUtil.GetPixelRelativeH(143), Screen.width*0.15f, Screen.height*0.15f), string.Empty)) {

				if (GetPermission(30)) {

					TexturaBG = null;
					Resources.UnloadUnusedAssets();

					GameLoadControl.GetInstance().cenaToLoad = "Scena05";
					Application.LoadLevel("Scena_load");
				
				} else
					msg = "You need to be level 30.";
			}

			// The device skin is chosen only after the hotspots, so the OK button and the message
			// label use the styled look.
			if (TGameManager.instance.isIpad3)
				GUI.skin = customSkin32;
			else if (TGameManager.instance.isRetina)
				GUI.skin = customSkin22;
			else
				GUI.skin = customSkin;
		
			// OK
			if (GUI.Button(new Rect(Screen.width/10*3.5f, Screen.height/10* 8.5f, Screen.width*0.31f, Screen.height*0.1f), "OK")) {
				// Clearing the background lets UnloadUnusedAssets free it, and the map loads it
				// again the next time it opens.
				TexturaBG = null;
				Resources.UnloadUnusedAssets();
				TGameManager.instance.guiStatus = 1;
				camMain.enabled = true;
				camMapa.enabled = false;
			}

			GUI.Label(new Rect(Screen.width/10*2.5f, Screen.height/10* 0.8f, Screen.width*0.5f, Screen.height*0.2f), msg);
		}
	}

	/// <summary>
	/// Returns true when the player's nivel is at least the required level. For example, nivel 10
	/// passes a check for 10 but fails one for 20. With no TAtributos it always returns false.
	/// </summary>
	public virtual bool GetPermission(int aNivelRequired)  {

		if (attrPlayer == null)
			return false;

		if (aNivelRequired > attrPlayer.nivel)
			return false;
		
		return true;
	}

	public virtual float GetPixelRelativeW(float aPixel)  {

		float p = aPixel * 100 / 1014;
		return (Screen.width * p / 100);
	}

	public virtual float GetPixelRelativeH(float aPixel)  {

		float p = aPixel * 100 / 1014;
		return (Screen.height * p / 100);
	}

	public virtual void Main()  {
	}
} //class

//[EOF]
