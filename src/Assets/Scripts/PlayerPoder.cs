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
		float num = 0.09f * (float)Screen.width;
		float num2 = 0.13f * (float)Screen.height;
		float num3 = (float)Screen.height - 2f * num - 4f;
		float num4 = default(float);
		float num5 = ((float)Screen.width - (3f * num + 4f)) / 2f;
		int num6 = 0;
		for (int i = 0; i < 6; i++)
		{
			if (i == 3)
			{
				num6 = 0;
				num3 += num + 2f;
			}
			num4 = num5 + num * (float)num6;
			TGameManager.instance.GetPoder(i).rect = new Rect(num4, num3, num, num2);
			if (TGameManager.instance.GetPoder(i).disponivel)
			{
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
			num6++;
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
			rect.y = (float)Screen.height - rect.y - rect.height;
			Debug.Log(string.Concat(new object[]
			{
				" rect x",
				rect.x,
				" y",
				rect.y,
				" w: ",
				rect.width,
				" h ",
				rect.height
			}));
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
