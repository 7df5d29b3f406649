/*
 * Runs the item shop screen that is shown while cam4 is enabled. Each OnGUI pass draws the
 * background, a grid of buyable items, the selected item's details and a message line, and then
 * polls for taps. The grid pass stores each drawn item's rectangle in lista. CheckItem hit-tests
 * those rectangles to set itemSelecionado, and ExibeItemSelecionado then offers the Buy button. A
 * successful purchase clears lista, and the OK button returns control by enabling only cam2.
 */
using System;
using UnityEngine;

[Serializable]
public class NPC_Cam_Itens : MonoBehaviour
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
		if (this.cam4.enabled)
		{
			if (this.ItensBG == null)
			{
				// The background is loaded only while it is null. The OK handler nulls it so that
				// UnloadUnusedAssets can free it while the shop is closed.
				this.ItensBG = (Texture2D)Resources.Load("Textures/npc_itens", typeof(Texture2D));
			}
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.ItensBG);
			// Screen.width / 10 is integer division, so on a 1024-wide screen it gives 102 and the
			// button starts at x 581.4.
			if (GUI.Button(new Rect(Screen.width / 10 * 5.7f, Screen.height / 10 * 8.8f, Screen.width * 0.31f, Screen.height * 0.1f), "OK"))
			{
				this.ItensBG = null;
				Resources.UnloadUnusedAssets();
				TGameManager.instance.guiStatus = 2;
				this.cam1.enabled = false;
				this.cam2.enabled = true;
				this.cam3.enabled = false;
				this.cam4.enabled = false;
				this.cam5.enabled = false;
			}
			this.ExibeIcones();
			this.ExibeItemSelecionado();
			this.ClickItem();
			Color color = GUI.color;
			GUI.color = new Color(1f, 0.6f, 0f, 1f);
			GUI.Label(new Rect(Screen.width / 10 * 0.4f, Screen.height / 10 * 6.9f, Screen.width * 0.4f, Screen.height * 0.2f), this.msg);
			GUI.color = color;
		}
	}

	/// <summary>
	/// Draws a grid of four columns and twenty cells. An item qualifies when its tipo is 2 or when
	/// the player does not yet own it. Cells left over after the qualifying items are filled with
	/// the pw00 texture.
	/// </summary>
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
		TItem titem = null;
		int itenslen = TGameManager.instance.GetItenslen();
		int alt = 0;
		int larg = 0;
		Rect position = default(Rect);
		Texture2D texture2D = null;
		int auxI = 0;
		bool novos = false;
		for (int i = 0; i < itenslen; i++)
		{
			titem = TGameManager.instance.GetItem(i);
			if (titem.tipo == 2 || !this.playerInventario.HasItem(titem))
			{
				auxI++;
				// For example, the cell at larg 3, alt 1 spans 0.811 to 0.908 of the width and
				// 0.23 to 0.36 of the height.
				position = new Rect(Screen.width * (0.52f + 0.097f * larg), Screen.height * (0.1f + 0.13f * alt), Screen.width * 0.097f, Screen.height * 0.13f);
				texture2D = (Texture2D)Resources.Load("Textures/" + titem.icone, typeof(Texture2D));
				GUI.DrawTexture(position, texture2D);
				larg++;
				if (larg > 3)
				{
					alt++;
					larg = 0;
				}
				// lista is created at the first qualifying item of a pass in which it was null,
				// and novos then adds every later item of that same pass. On later passes nothing
				// is added, so the stored rectangles come from that first pass. If no item
				// qualifies, lista stays null and taps are ignored.
				if (this.lista == null)
				{
					this.lista = new UnityScript.Lang.Array();
					novos = true;
				}
				if (novos)
				{
					titem.rectLoja = new Rect(position);
					this.lista.Push(titem);
				}
			}
		}
		int dif = 20 - auxI;
		for (int j = 0; j < dif; j++)
		{
			position = new Rect(Screen.width * (0.52f + 0.097f * larg), Screen.height * (0.1f + 0.13f * alt), Screen.width * 0.097f, Screen.height * 0.13f);
			texture2D = (Texture2D)Resources.Load("Textures/pw00", typeof(Texture2D));
			GUI.DrawTexture(position, texture2D);
			larg++;
			if (larg > 3)
			{
				alt++;
				larg = 0;
			}
		}
	}

	private void ExibeItemSelecionado()
	{
		if (this.itemSelecionado == null)
		{
			return;
		}
		GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.28f, Screen.width * 0.3f, Screen.height * 0.09f), this.itemSelecionado.nome);
		GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.4f, Screen.width * 0.4f, Screen.height * 0.12f), this.itemSelecionado.descricao);
		GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.55f, Screen.width * 0.4f, Screen.height * 0.12f), "Price: $" + this.itemSelecionado.preco);
		if (this.itemSelecionado.levelRequired > 1)
		{
			GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.6f, Screen.width * 0.4f, Screen.height * 0.12f), "Required level: " + this.itemSelecionado.levelRequired);
		}
		if (GUI.Button(new Rect(Screen.width / 10 * 0.5f, Screen.height / 10 * 8.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Buy"))
		{
			// Items with tipo 2 are limited by quantity rather than by ownership. Once qtd reaches
			// TItem.MAX_POCAO, the purchase is refused with a message.
			if (this.itemSelecionado.tipo == 2 && this.itemSelecionado.qtd >= TItem.MAX_POCAO)
			{
				this.msg = "Max amount is " + TItem.MAX_POCAO;
				return;
			}
			// BuyItem returns null on success, or else a text to show. On success lista is
			// cleared, so the grid and its hit rectangles are rebuilt from the updated inventory.
			string text = this.playerInventario.BuyItem(this.itemSelecionado);
			if (text != null)
			{
				this.msg = text;
				return;
			}
			this.lista = null;
			this.itemSelecionado = null;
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
		// Input positions have a bottom-left origin while GUI rectangles use top-left, so y is
		// flipped. On a 768-high screen, a tap at y 700 is tested at y 68.
		aPos.y = Screen.height - aPos.y;
		TItem titem = null;
		for (int i = 0; i < this.lista.length; i++)
		{
			titem = this.lista[i] as TItem;
			if (new Rect(titem.rectLoja).Contains(aPos))
			{
				this.itemSelecionado = titem;
				// When an item with precoTipo 2 is selected, the inventory recalculates its price
				// before ExibeItemSelecionado displays it.
				if (titem.precoTipo == 2)
				{
					this.playerInventario.CalculaPreco(titem);
				}
				this.msg = string.Empty;
				return;
			}
		}
	}

	public NPC_Cam_Itens()
	{
		this.msg = string.Empty;
	}

	public virtual void Main()
	{
	}

	private Transform player;

	public Camera cam1;

	public Camera cam2;

	public Camera cam3;

	public Camera cam4;

	public Camera cam5;

	[NonSerialized]
	private TInventario playerInventario;

	[NonSerialized]
	private TItem itemSelecionado;

	[NonSerialized]
	private UnityScript.Lang.Array lista;

	[NonSerialized]
	private string msg;

	[NonSerialized]
	private Texture2D ItensBG;

	public GUISkin customSkin;

	public GUISkin customSkin22;

	public GUISkin customSkin32;
}
