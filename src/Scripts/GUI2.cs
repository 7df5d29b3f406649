using System;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class GUI2 : MonoBehaviour
{
	public virtual void Start()
	{
		GameObject labelObject = new GameObject("label");
		GUITexture labelTexture = (GUITexture)labelObject.AddComponent(typeof(GUITexture));
		labelObject.transform.localScale = Vector3.zero;
		float labelX = (float)Screen.width * 0.6719f;
		Rect insetX = labelTexture.pixelInset;
		insetX.x = labelX;
		labelTexture.pixelInset = (insetX);
		int labelY = checked(Screen.height * 0);
		Rect insetY = labelTexture.pixelInset;
		insetY.y = (float)labelY;
		labelTexture.pixelInset = (insetY);
		float labelWidth = (float)Screen.width * 0.3281f;
		Rect insetWidth = labelTexture.pixelInset;
		insetWidth.width = labelWidth;
		labelTexture.pixelInset = (insetWidth);
		float labelHeight = (float)Screen.height * 0.4375f;
		Rect insetHeight = labelTexture.pixelInset;
		insetHeight.height = labelHeight;
		labelTexture.pixelInset = (insetHeight);
		labelTexture.texture = (Texture)Resources.Load("Textures/NewUI");
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
