/*
 * Runs the skill-learning screen that is shown while cam5 is enabled. Each OnGUI pass draws the
 * background, a two-column grid of every skill, the selected skill's details and a message line,
 * and then polls for taps. The grid pass stores each skill's rectangle in lista once. CheckItem
 * hit-tests those rectangles to set itemSelecionado, which ExibeIcones then draws with its
 * iconeSel texture. The OK button returns to cam1 and sets guiStatus to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC_Cam_Skills : MonoBehaviour
{
	public virtual void Start()
	{
		GameObject objCameraRelativa = GameObject.Find("CameraRelative");
		if (objCameraRelativa != null)
		{
			this.player = objCameraRelativa.transform.FindChild("Player");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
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
		if (this.cam5.enabled)
		{
			if (this.SkillsBG == null)
			{
				// The background is loaded only while it is null. The OK handler releases it so
				// that UnloadUnusedAssets can free it.
				this.SkillsBG = (Texture2D)Resources.Load("Textures/npc_skills", typeof(Texture2D));
			}
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.SkillsBG);
			if (GUI.Button(new Rect(Screen.width / 10 * 5.5f, Screen.height / 10 * 8.5f, Screen.width * 0.31f, Screen.height * 0.1f), "OK"))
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
			GUI.Label(new Rect(Screen.width / 10 * 5.1f, Screen.height / 10 * 7.2f, Screen.width * 0.49f, Screen.height * 0.14f), this.msg);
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
		int alt = 0;
		int larg = 0;
		Rect position = default(Rect);
		Texture2D texture2D = null;
		bool novos = false;
		for (int i = 0; i < podereslen; i++)
		{
			tpoder = TGameManager.instance.GetPoder(i);
			// Cells are 12.5% of the width apart, with two per row. For example, skill 3 lands at
			// larg 1, alt 1, which is x 0.235 and y 0.38 of the screen.
			position = new Rect(Screen.width * (0.11f + 0.125f * larg), Screen.height * (0.22f + 0.16f * alt), Screen.width * 0.097f, Screen.height * 0.13f);
			texture2D = (Texture2D)Resources.Load("Textures/" + tpoder.icone, typeof(Texture2D));
			// Selection is matched by reference, so the highlight follows the object that
			// CheckItem stored. ClickItem runs after this method, so a new selection shows on the
			// next pass.
			if (tpoder == this.itemSelecionado)
			{
				texture2D = (Texture2D)Resources.Load("Textures/" + tpoder.iconeSel, typeof(Texture2D));
			}
			GUI.DrawTexture(position, texture2D);
			larg++;
			if (larg > 1)
			{
				alt++;
				larg = 0;
			}
			// lista is filled only on the pass that creates it, and nothing in this class clears
			// it. The stored rectangles therefore keep the screen size of that first pass.
			if (this.lista == null)
			{
				this.lista = new UnityScript.Lang.Array();
				novos = true;
			}
			if (novos)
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
		GUI.Label(new Rect(Screen.width * 0.525f, Screen.height * 0.18f, Screen.width * 0.3f, Screen.height * 0.1f), this.itemSelecionado.nome);
		GUI.Label(new Rect(Screen.width * 0.525f, Screen.height * 0.25f, Screen.width * 0.45f, Screen.height * 0.2f), this.itemSelecionado.descricao);
		// A skill that is not yet disponivel shows its price, its level and a Learn button.
		// LearnPoder returns null on success, which clears the selection, or else a text that is
		// shown as the message.
		if (!this.itemSelecionado.disponivel)
		{
			GUI.Label(new Rect(Screen.width * 0.525f, Screen.height * 0.42f, Screen.width * 0.4f, Screen.height * 0.08f), "Price: $" + this.itemSelecionado.preco);
			if (this.itemSelecionado.levelRequired > 1)
			{
				GUI.Label(new Rect(Screen.width * 0.525f, Screen.height * 0.5f, Screen.width * 0.4f, Screen.height * 0.08f), "Required level: " + this.itemSelecionado.levelRequired);
			}
			if (GUI.Button(new Rect(Screen.width / 10 * 5.25f, Screen.height / 10 * 6f, Screen.width * 0.2f, Screen.height * 0.1f), "Learn"))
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
			// While an already available skill stays selected, this message is written again on
			// every pass.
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
				aPos = new Vector2(touch.position.x, touch.position.y);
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
		// Flips y from the bottom-left input origin to the top-left GUI origin used by the stored
		// rectangles.
		aPos.y = Screen.height - aPos.y;
		TPoder tpoder = null;
		for (int i = 0; i < this.lista.length; i++)
		{
			tpoder = this.lista[i] as TPoder;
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
