/*
 * Shows a merchant or ancient label above this character while the main camera sees it. Start
 * switches to the first camera, turns off the gate camera and loads both label textures. OnGUI
 * projects a point above the character to screen space each frame to draw the label. Aciona hands
 * control to the second camera and sets the game manager's GUI status to 2, which hides the
 * joysticks.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC : MonoBehaviour
{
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

	public virtual void Start()
	{
		cam1.enabled = true;
		cam2.enabled = false;
		cam3.enabled = false;
		cam4.enabled = false;
		cam5.enabled = false;
		camMapa = GameObject.Find("CameraGate").camera;
		camMapa.enabled = false;
		textureMerchant = Resources.Load("Textures/UI_merchant", typeof(Texture2D)) as Texture2D;
		textureAncient = Resources.Load("Textures/UI_ancient", typeof(Texture2D)) as Texture2D;
		boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		fullRect = new Rect(0, 0, Screen.width * 0.15f, Screen.height * 0.04f);
	}

	public virtual void OnGUI()
	{
		if (Camera.main == null)
		{
			return;
		}
		if (textureMerchant == null)
		{
			return;
		}
		Vector3 labelPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if (boxCollider != null)
		{
			// Lifts the label point to 3.5 times the collider's height above the pivot; without a
			// collider the pivot itself is used.
			labelPosition.y = labelPosition.y + boxCollider.size.y * 3.5f;
		}
		thisVector = Camera.main.WorldToScreenPoint(labelPosition);
		// Centres the label horizontally on the point and flips y to the top-left origin that GUI
		// drawing uses.
		thisVector.x = thisVector.x - fullRect.width / 2;
		thisVector.y = Screen.height - thisVector.y;
		// Skips drawing when the point is behind the camera (negative z) or the label's left edge
		// falls off either side of the screen.
		if (!(thisVector.z < 0) && !(thisVector.x < 0) && !(thisVector.x >= Screen.width))
		{
			if (isAncient)
			{
				GUI.DrawTexture(new Rect(thisVector.x, thisVector.y, Screen.width * 0.15f, Screen.height * 0.04f), textureAncient);
			}
			else
			{
				GUI.DrawTexture(new Rect(thisVector.x, thisVector.y, Screen.width * 0.15f, Screen.height * 0.04f), textureMerchant);
			}
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseUp()
	{
	}

	public virtual void Aciona()
	{
		TGameManager.instance.npcAcionadoIsAncient = isAncient;
		// Stores which kind of NPC was activated and switches the GUI status, then leaves only the
		// second camera enabled.
		TGameManager.instance.guiStatus = 2;
		cam1.enabled = false;
		cam2.enabled = true;
		cam3.enabled = false;
		cam4.enabled = false;
		cam5.enabled = false;
		camMapa.enabled = false;
	}

	public virtual void Main()
	{
	}
}
