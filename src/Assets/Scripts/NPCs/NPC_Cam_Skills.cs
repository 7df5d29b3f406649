using System;
using UnityEngine;

[Serializable]
public class NPC_Cam_Skills : MonoBehaviour
{
	public virtual void Start()
	{
		GameObject gameObject = GameObject.Find("CameraRelative");
		if (gameObject != null)
		{
			this.player = gameObject.transform.FindChild("Player");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		bool flag = true;
		if (TGameManager.instance.isIpad3)
		{
			GUI.skin = this.customSkin32;
		}
		else if (TGameManager.instance.isRetina)
		{
			GUI.skin = this.customSkin22;
		}
		else
		{
			GUI.skin = this.customSkin;
		}
		if (this.cam5.camera.enabled == flag)
		{
			if (this.SkillsBG == null)
			{
				this.SkillsBG = (Texture2D)Resources.Load("Textures/npc_skills", typeof(Texture2D));
			}
			GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.SkillsBG);
			if (GUI.Button(new Rect((float)(Screen.width / 10) * 5.5f, (float)(Screen.height / 10) * 8.5f, (float)Screen.width * 0.31f, (float)Screen.height * 0.1f), "OK"))
			{
				this.SkillsBG = null;
				Resources.UnloadUnusedAssets();
				TGameManager.instance.guiStatus = 1;
				this.cam1.enabled = true;
				this.cam2.enabled = false;
				this.cam3.enabled = false;
				this.cam4.enabled = false;
				this.cam5.enabled = false;
			}
			this.ExibeIcones();
			this.ExibeItemSelecionado();
			this.ClickItem();
			Color color = GUI.color;
			GUI.color = new Color(1f, 0.6f, 0f, 1f);
			GUI.Label(new Rect((float)(Screen.width / 10) * 5.1f, (float)(Screen.height / 10) * 7.2f, (float)Screen.width * 0.49f, (float)Screen.height * 0.14f), this.msg);
			GUI.color = color;
		}
	}

	private void ExibeIcones()
	{
		if (this.playerInventario == null)
		{
			this.playerInventario = (TInventario)this.player.GetComponent(typeof(TInventario));
		}
		if (this.playerInventario == null)
		{
			return;
		}
		TPoder tpoder = null;
		int podereslen = TGameManager.instance.GetPodereslen();
		int num = 0;
		int num2 = 0;
		Rect position = default(Rect);
		Texture2D texture2D = null;
		int num3 = 0;
		bool flag = false;
		for (int i = 0; i < podereslen; i++)
		{
			tpoder = TGameManager.instance.GetPoder(i);
			num3++;
			position = new Rect((float)Screen.width * (0.11f + 0.125f * (float)num2), (float)Screen.height * (0.22f + 0.16f * (float)num), (float)Screen.width * 0.097f, (float)Screen.height * 0.13f);
			texture2D = (Texture2D)Resources.Load("Textures/" + tpoder.icone, typeof(Texture2D));
			if (tpoder == this.itemSelecionado)
			{
				texture2D = (Texture2D)Resources.Load("Textures/" + tpoder.iconeSel, typeof(Texture2D));
			}
			GUI.DrawTexture(position, texture2D);
			num2++;
			if (num2 > 1)
			{
				num++;
				num2 = 0;
			}
			if (this.lista == null)
			{
				this.lista = new UnityScript.Lang.Array();
				flag = true;
			}
			if (flag)
			{
				tpoder.rectLoja = new Rect(position);
				this.lista.Push(tpoder);
			}
		}
	}

	private void ExibeItemSelecionado()
	{
		if (this.itemSelecionado == null)
		{
			return;
		}
		GUI.Label(new Rect((float)Screen.width * 0.525f, (float)Screen.height * 0.18f, (float)Screen.width * 0.3f, (float)Screen.height * 0.1f), this.itemSelecionado.nome);
		GUI.Label(new Rect((float)Screen.width * 0.525f, (float)Screen.height * 0.25f, (float)Screen.width * 0.45f, (float)Screen.height * 0.2f), this.itemSelecionado.descricao);
		if (!this.itemSelecionado.disponivel)
		{
			GUI.Label(new Rect((float)Screen.width * 0.525f, (float)Screen.height * 0.42f, (float)Screen.width * 0.4f, (float)Screen.height * 0.08f), "Price: $" + this.itemSelecionado.preco);
			if (this.itemSelecionado.levelRequired > 1)
			{
				GUI.Label(new Rect((float)Screen.width * 0.525f, (float)Screen.height * 0.5f, (float)Screen.width * 0.4f, (float)Screen.height * 0.08f), "Required level: " + this.itemSelecionado.levelRequired);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 10) * 5.25f, (float)(Screen.height / 10) * 6f, (float)Screen.width * 0.2f, (float)Screen.height * 0.1f), "Learn"))
			{
				string text = this.playerInventario.LearnPoder(this.itemSelecionado);
				if (text != null)
				{
					this.msg = text;
					return;
				}
				this.itemSelecionado = null;
				return;
			}
		}
		else
		{
			this.msg = "You already  have learned this skill";
		}
	}

	private void ClickItem()
	{
		Vector2 aPos = default(Vector2);
		if (!Input.multiTouchEnabled)
		{
			if (Input.GetMouseButtonDown(0))
			{
				aPos = Input.mousePosition;
				this.CheckItem(aPos);
			}
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				aPos = new Vector2((float)touch.position.x, (float)touch.position.y);
				this.CheckItem(aPos);
			}
		}
	}

	private void CheckItem(Vector2 aPos)
	{
		if (this.lista == null)
		{
			return;
		}
		aPos.y = (float)Screen.height - aPos.y;
		TPoder tpoder = null;
		for (int i = 0; i < this.lista.length; i++)
		{
			tpoder = (this.lista[i] as TPoder);
			if (new Rect(tpoder.rectLoja).Contains(aPos))
			{
				this.itemSelecionado = tpoder;
				this.msg = string.Empty;
				return;
			}
		}
	}

	public NPC_Cam_Skills()
	{
		this.msg = string.Empty;
	}

	public virtual void Main()
	{
	}

	public Camera cam1;

	public Camera cam2;

	public Camera cam3;

	public Camera cam4;

	public Camera cam5;

	public Transform player;

	[NonSerialized]
	private TInventario playerInventario;

	[NonSerialized]
	private TPoder itemSelecionado;

	[NonSerialized]
	private UnityScript.Lang.Array lista;

	[NonSerialized]
	private string msg;

	[NonSerialized]
	private Texture2D SkillsBG;

	public GUISkin customSkin;

	public GUISkin customSkin22;

	public GUISkin customSkin32;
}
