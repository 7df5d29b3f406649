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
		textureMerchant = (Resources.Load("Textures/UI_merchant", typeof(Texture2D))) as Texture2D;
		textureAncient = (Resources.Load("Textures/UI_ancient", typeof(Texture2D))) as Texture2D;
		boxCollider = (GetComponent(typeof(BoxCollider))) as BoxCollider;
		fullRect = new Rect((float)0, (float)0, (float)Screen.width * 0.07f, (float)Screen.height * 0.08f);
	}

	public virtual void OnGUI()
	{
		if ((UnityEngine.Object)Camera.main == (UnityEngine.Object)null)
		{
			return;
		}
		if ((UnityEngine.Object)textureMerchant == (UnityEngine.Object)null)
		{
			return;
		}
		float x = transform.position.x;
		float y = transform.position.y;
		Vector3 position = transform.position;
		Vector3 labelPosition = new Vector3(x, y, position.z);
		if ((UnityEngine.Object)boxCollider != (UnityEngine.Object)null)
		{
			labelPosition.y = labelPosition.y + boxCollider.size.y * 3.5f;
		}
		thisVector = Camera.main.WorldToScreenPoint(labelPosition);
		thisVector.x = thisVector.x - fullRect.width / 2;
		thisVector.y = (float)Screen.height - thisVector.y;
		if (!(thisVector.x < 0) && !(thisVector.x >= (float)Screen.width))
		{
			if (isAncient)
			{
				UnityEngine.GUI.DrawTexture(new Rect(thisVector.x, thisVector.y, (float)Screen.width * 0.15f, (float)Screen.height * 0.04f), (Texture)textureAncient);
			}
			else
			{
				UnityEngine.GUI.DrawTexture(new Rect(thisVector.x, thisVector.y, (float)Screen.width * 0.15f, (float)Screen.height * 0.04f), (Texture)textureMerchant);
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
