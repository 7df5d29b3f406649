/*
 * Builds one GUITexture object at start that shows the NewUI texture, placed and sized as
 * fractions of the current screen width and height; Update and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI2 : MonoBehaviour
{
	public virtual void Start()
	{
		GameObject labelObject = new GameObject("label");
		GUITexture labelTexture = (GUITexture)labelObject.AddComponent(typeof(GUITexture));
		// Zero scale lets the pixel inset alone set the on-screen rectangle; on a 1024-wide screen
		// it starts near x 688 and is about 336 wide.
		labelObject.transform.localScale = Vector3.zero;
		Rect insetX = labelTexture.pixelInset;
		insetX.x = Screen.width * 0.6719f;
		labelTexture.pixelInset = (insetX);
		Rect insetY = labelTexture.pixelInset;
		insetY.y = Screen.height * 0;
		labelTexture.pixelInset = (insetY);
		Rect insetWidth = labelTexture.pixelInset;
		insetWidth.width = Screen.width * 0.3281f;
		labelTexture.pixelInset = (insetWidth);
		Rect insetHeight = labelTexture.pixelInset;
		insetHeight.height = Screen.height * 0.4375f;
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
