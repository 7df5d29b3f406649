/*
 * Draws the six skill slots of the play screen in OnGUI and polls for taps on them in Update.
 * OnGUI writes each slot's rectangle into the shared TPoder objects held by TGameManager, and
 * CheckPoder reads those rectangles back. Hits therefore match the most recently drawn layout, and
 * the first six powers must exist.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPoder : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
		this.ClickPoder();
	}

	public virtual void OnGUI()
	{
		float w = 0.09f * Screen.width;
		float h = 0.13f * Screen.height;
		// Rows are spaced by the width-based size w. On a 1024x768 screen, w is 92.16 and h is
		// 99.84, the rows sit at y 579.68 and 673.84, and xInicio 371.76 centres three slots plus
		// 4 pixels.
		float y = Screen.height - 2f * w - 4f;
		float x;
		float xInicio = (Screen.width - (3f * w + 4f)) / 2f;
		int coluna = 0;
		for (int i = 0; i < 6; i++)
		{
			if (i == 3)
			{
				coluna = 0;
				y += w + 2f;
			}
			x = xInicio + w * coluna;
			TGameManager.instance.GetPoder(i).rect = new Rect(x, y, w, h);
			if (TGameManager.instance.GetPoder(i).disponivel)
			{
				// Both textures are loaded once and cached on the TPoder, so later passes skip
				// Resources.Load.
				if (TGameManager.instance.GetPoder(i).iconeTexture == null)
				{
					TGameManager.instance.GetPoder(i).iconeTexture = (Texture2D)Resources.Load("Textures/" + TGameManager.instance.GetPoder(i).icone, typeof(Texture2D));
				}
				if (TGameManager.instance.GetPoder(i).iconeTextureSel == null)
				{
					TGameManager.instance.GetPoder(i).iconeTextureSel = (Texture2D)Resources.Load("Textures/" + TGameManager.instance.GetPoder(i).iconeSel, typeof(Texture2D));
				}
				if (TGameManager.instance.GetPoder(i).selecionado)
				{
					GUI.DrawTexture(TGameManager.instance.GetPoder(i).rect, TGameManager.instance.GetPoder(i).iconeTextureSel);
				}
				else
				{
					GUI.DrawTexture(TGameManager.instance.GetPoder(i).rect, TGameManager.instance.GetPoder(i).iconeTexture);
				}
			}
			else
			{
				GUI.DrawTexture(TGameManager.instance.GetPoder(i).rect, this.slotEmpty);
			}
			coluna++;
		}
	}

	private void ClickPoder()
	{
		Vector2 aPos = default(Vector2);
		if (!Input.multiTouchEnabled)
		{
			if (Input.GetMouseButtonDown(0))
			{
				aPos = Input.mousePosition;
				this.CheckPoder(aPos);
			}
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				aPos = touch.position;
				this.CheckPoder(aPos);
			}
		}
	}

	private void CheckPoder(Vector2 aPos)
	{
		Debug.Log(" clicou " + aPos.x + " " + aPos.y);
		for (int i = 0; i < 6; i++)
		{
			Rect rect = new Rect(TGameManager.instance.GetPoder(i).rect);
			// Here the rectangle is flipped to the bottom-left input origin, not the point. On a
			// 768-high screen, a first-row slot at y 579.68 with h 99.84 becomes y 88.48.
			rect.y = Screen.height - rect.y - rect.height;
			Debug.Log(" rect x" + rect.x + " y" + rect.y + " w: " + rect.width + " h " + rect.height);
			if (rect.Contains(aPos))
			{
				Debug.Log(" contem");
				Debug.Log(" selecionou poder :" + TGameManager.instance.poderSelecionado.icone);
				break;
			}
		}
	}

	public virtual void Main()
	{
	}

	public Texture2D slotEmpty;
}
