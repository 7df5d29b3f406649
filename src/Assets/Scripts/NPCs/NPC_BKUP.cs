/*
 * Draws a floating label above an NPC and, when the NPC is activated, switches the view to the NPC
 * dialogue. Start must run before elementosGUI, because it loads both label textures, caches the
 * box collider and sets fullRect. elementosGUI uses GUI calls, so it only works when called during
 * an OnGUI pass. Aciona stores the NPC kind on TGameManager, sets guiStatus to 2 and leaves only
 * cam2 enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC_BKUP : MonoBehaviour  {

	public Camera cam1;
	public Camera cam2;
	public Camera cam3;
	public Camera cam4;
	public Camera cam5;
	public Camera camMapa;

	public bool isAncient;

	private Rect fullRect;
	private Vector3 thisVector; 
	private BoxCollider boxCollider;
	private Texture2D textureMerchant;
	private Texture2D textureAncient;
	
	public virtual void Start()  {

		cam1.enabled = true;
		cam2.enabled = false;
		cam3.enabled = false;
		cam4.enabled = false;
		cam5.enabled = false;
		// The public camMapa value is replaced here by the camera found on the CameraGate object.
		camMapa = GameObject.Find("CameraGate").camera;
		camMapa.enabled = false;

		textureMerchant = Resources.Load("Textures/UI_merchant", typeof(Texture2D)) as Texture2D;
		textureAncient = Resources.Load("Textures/UI_ancient", typeof(Texture2D)) as Texture2D;
		boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;

		// Only the width of fullRect is used, to centre the label; at a 1024x768 screen it is
		// 153.6 by 30.72 pixels.
		fullRect = new Rect(0, 0, Screen.width * 0.15f, Screen.height * 0.04f);
	}

	public virtual void elementosGUI()  {

		if (Camera.main == null)
			return ;

		if (textureMerchant == null)
			return ;
		
		Vector3 tpos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// The anchor is raised by 3.5 times the collider's local height, so a size.y of 2 puts the
		// label 7 units above the pivot.
		if (boxCollider != null)
			tpos.y += boxCollider.size.y * 3.5f;

		thisVector = Camera.main.WorldToScreenPoint(tpos);
		
		thisVector.x = thisVector.x - fullRect.width / 2;
		// GUI coordinates count y down from the top, while WorldToScreenPoint counts up from the
		// bottom, so y is flipped.
		thisVector.y = Screen.height - thisVector.y;

		// A negative z means the point is behind the camera; the label is also skipped once its
		// left edge falls outside the screen.
		if (thisVector.z < 0f || thisVector.x < 0f || thisVector.x >= Screen.width)
			return ;

		if (isAncient) {
			GameObject t = new GameObject("Ancient");
			GUITexture textura = (GUITexture) t.AddComponent(typeof(GUITexture));
			t.transform.localScale = Vector3.zero;
			Rect inset = textura.pixelInset;
			inset.x = thisVector.x;
			inset.y = thisVector.y;
			inset.width = Screen.width * 0.15f;
			inset.height = Screen.height * 0.04f;
			textura.pixelInset = inset;
			textura.texture = textureAncient;

		} else {
			GUI.DrawTexture(new Rect(thisVector.x, thisVector.y, Screen.width * 0.15f, Screen.height * 0.04f), textureMerchant);
		}
	}

	public virtual void Update()  {
	}

	public virtual void OnMouseUp()  {
	}

	public virtual void Aciona()  {

		// NPC_Cam01.OnGUI reads this flag to choose the portrait and the set of buttons it shows.
		TGameManager.instance.npcAcionadoIsAncient = isAncient;
		TGameManager.instance.guiStatus = 2;
		cam1.enabled = false;
		cam2.enabled = true;
		cam3.enabled = false;
		cam4.enabled = false;
		cam5.enabled = false;
		camMapa.enabled = false;
	}

	public virtual void Main()  {
	}
} //class

//[EOF]
