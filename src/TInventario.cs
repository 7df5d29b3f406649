/*
 * Keeps the player's coins and two item lists, carried and reserve, and stores them in
 * PlayerPrefs. Buying items and learning powers first check coins, then the level from TAtributos,
 * and only then subtract the price and save. InverteItem moves items between the two lists, and
 * each move calls SetVestimenta, which redraws the equipped look on the character models and has
 * TAtributos recalculate. Load clears both lists and rebuilds them from the objects held by
 * TGameManager.instance, so the lists mean nothing until it has run.
 */
using UnityEngine;
using System.Collections;

public class TInventario : MonoBehaviour {

	public const int GRANA_INICIAL = 16;
	
	/*
	 * public members
	 */ 
	public TAtributos atributos;
	public ArrayList itensEmUso = new ArrayList();
	public ArrayList itensReserva = new ArrayList();
	/// <summary>
	/// Coin balance. Load replaces it from the "grana" key when that key exists, and every Save
	/// call writes it back.
	/// </summary>
	public int grana = GRANA_INICIAL;

	
	
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
	
	}
	
	/// <summary>
	/// Matches by id, not by reference, so a different TItem object with the same id counts as
	/// owned.
	/// </summary>
	public bool HasItem(TItem aItem) {
		foreach(TItem i in this.itensEmUso) {
			if(i.id == aItem.id) {
				return true;
			}
		}
		
		foreach(TItem i in this.itensReserva) {
			if(i.id == aItem.id) {
				return true;
			}
		}
		
		return false;
	}
	
	public int GetItensEmUsoLen() {
		return this.itensEmUso.Count;
	}
	
	public int GetItesReservaLen() {
		return this.itensReserva.Count;
	}
	
	public TItem GetItemEmUso(int aIdx) {
		return (TItem)this.itensEmUso[aIdx];
	}
	
	public TItem GetItemReserva(int aIdx) {
		return (TItem)this.itensReserva[aIdx];
	}
	
	/// <summary>
	/// Returns null on success or a message for the player. The coin check runs before the level
	/// check, so a player short on both only sees the coins message.
	/// </summary>
	public string BuyItem(TItem aItem) {
		if(this.grana < aItem.preco) {
			return "You need more coins.";
		}
		
		// TAtributos is looked up the first time it is needed; SetVestimenta, CalculaPreco and
		// LearnPoder do the same.
		if(this.atributos == null) {
			this.atributos = this.gameObject.GetComponent<TAtributos>();
		}
		
		if(this.atributos.nivel < aItem.levelRequired) {
			return "you don't have the required level.";
		}
		
		// Items of tipo 2 stack: buying one already owned raises qtd on the passed item instead of
		// adding a list entry, and stops at MAX_POCAO, so a purchase at qtd 10 fails and costs
		// nothing. Any other tipo is appended every time, even if its id is already owned.
		if(aItem.tipo == 2) {
			if(HasItem(aItem)) {
				if(aItem.qtd >= TItem.MAX_POCAO) {
					return "Max amount is " + TItem.MAX_POCAO;
				}
				aItem.qtd++;
			} else {
				aItem.qtd = 1;
				this.itensReserva.Add( aItem );	
			}
		} else {
			this.itensReserva.Add( aItem );
		}
		
		
		aItem.novo = true;
		
		this.grana -= aItem.preco;
		aItem.disponivel = true;
		Save(aItem, null);
		
		return null;
	}
	
	/// <summary>
	/// Moves aItem to the other list and returns whether it moved. With aSubs set, a carried item
	/// of the same classe is swapped out, which lets the move succeed even with four items carried.
	/// The recursive call passes false, and because that item is carried it takes the first branch,
	/// so the recursion goes only one level deep.
	/// </summary>
	public bool InverteItem(TItem aItem, bool aSubs) {
		bool troca = false;
		
		TItem itemInvertido = null;
		
		if(this.itensEmUso.Contains(aItem)) {
			this.itensEmUso.Remove(aItem);
			aItem.carregando = false;
			this.itensReserva.Add(aItem);
			aItem.Save();
			SetVestimenta();
			troca = true;
		}
		else if(this.itensReserva.Contains(aItem)) {
			if(aSubs) {
				foreach(TItem it in this.itensEmUso) {
					if(it == aItem) {
						continue;
					}
					
					if(it.classe == aItem.classe) {
						itemInvertido = it;
						break;
					}
				}
			}
		
			// Example: with four carried and no same-classe partner nothing moves and false is
			// returned. With a partner, the carried list briefly holds five items until the call
			// below returns the partner to reserve.
			if(itensEmUso.Count < 4 || itemInvertido != null ) {
				this.itensReserva.Remove(aItem);
				aItem.carregando = true;
				this.itensEmUso.Add(aItem);
				aItem.Save();
				SetVestimenta();
				
				if(itemInvertido != null) {
					InverteItem(itemInvertido, false);
				}
				
				troca = true;
			}
		}
		
		return troca;
	}
	
	/// <summary>
	/// Updates the inventory preview model, found by scene name, and this object's own "player3d"
	/// child, then recalculates attributes so bonuses follow the carried items.
	/// </summary>
	public void SetVestimenta() {
	
		if(this.itensEmUso == null) {
				return;
			}
	
		Transform player3d = null;
		
		GameObject goPlayerInvent = GameObject.Find("player3dInvent");
		if(goPlayerInvent != null ) {
			player3d = goPlayerInvent.transform;
			SetTrajeToModel(player3d);
		}
		
		player3d = this.gameObject.transform.FindChild("player3d");
		
		SetTrajeToModel(player3d);
		
		
		if(this.atributos == null) {
			this.atributos = this.gameObject.GetComponent<TAtributos>();
		}
		this.atributos.calculaAttributos(false);
		
	}
	
	/// <summary>
	/// Hides the five optional meshes first and re-enables only those matching carried ids, so
	/// removing an item hides its mesh. When several carried items have a textura, the last one in
	/// list order ends up on the head pieces. Cone is shown only while an item with id 13 is
	/// carried.
	/// </summary>
	private void SetTrajeToModel(Transform player3d) {
	
		if(player3d == null) {
				return;
			}
	
		Transform cabeca = player3d.FindChild("head_011");
		Transform cabeca2 = player3d.FindChild("head_000");
		Transform cabeca3 = player3d.FindChild("head_001");
		
		Texture2D tex = null;
		
		player3d.FindChild("Mesh_initialShadi_003").renderer.enabled = false;
		player3d.FindChild("Mesh_initialShadi_001").renderer.enabled = false;
		player3d.FindChild("Mesh_initialShadi_000").renderer.enabled = false;
		player3d.FindChild("Mesh_initialShadi_002").renderer.enabled = false;
		player3d.FindChild("Mesh_initialShadingGr").renderer.enabled = false;
		
		bool achouItemID13 = false;
		
		foreach(TItem iTraje in this.itensEmUso) {
			if(iTraje.id == 13) {
				achouItemID13 = true;
			} else if(iTraje.id == 8) {
				player3d.FindChild("Mesh_initialShadi_003").renderer.enabled = true;
			}
			
			if(iTraje.id == 9) {
				player3d.FindChild("Mesh_initialShadi_001").renderer.enabled = true;
			}
			
			if(iTraje.id == 10) {
				player3d.FindChild("Mesh_initialShadi_000").renderer.enabled = true;
			} else if(iTraje.id == 11) {
				player3d.FindChild("Mesh_initialShadi_002").renderer.enabled = true;
			}else if(iTraje.id == 12) {
				player3d.FindChild("Mesh_initialShadingGr").renderer.enabled = true;
			}
			
			if(iTraje.textura != null) {
				tex = (Texture2D)Resources.Load("Textures/" + iTraje.textura, typeof(Texture2D));
				if(tex != null) {
					
					if(cabeca != null) {
						cabeca.renderer.material.mainTexture = tex;
					}
					
					if(cabeca3 != null) {
						cabeca3.renderer.material.mainTexture = tex;
					}
					
					if(cabeca2 != null) {
						cabeca2.renderer.material.mainTexture = tex;
					}
				}
			}
		}
		
		player3d.FindChild("Cone").renderer.enabled = achouItemID13;
		
		
	}
	
	/// <summary>
	/// Counts list entries with the id, not the qtd field: a stacked tipo 2 item with qtd 5 counts
	/// as one.
	/// </summary>
	public int GetQtdItem(int aId) {
		int qtd = 0;
		
		foreach(TItem it in this.itensEmUso) {
			if(it.id == aId) {
				qtd++;
			}
		}
		
		foreach(TItem it in this.itensReserva) {
			if(it.id == aId) {
				qtd++;
			}
		}
		
		return qtd;
	}

	/// <summary>
	/// Scales precoBase by the level squared over eight, rounds down to a multiple of ten, and
	/// never lowers the current price. Example: precoBase 10 at level 12 gives 10 * (144 / 8) =
	/// 180. If preco was already 200, it stays 200.
	/// </summary>
	public void CalculaPreco(TItem aItem) {
		if(this.atributos == null) {
			this.atributos = this.gameObject.GetComponent<TAtributos>();
		}
		
		float preco  = aItem.precoBase * ((this.atributos.nivel * this.atributos.nivel) / 8);
		
		preco = Mathf.Floor( preco / 10)*10;
		
		if(preco < aItem.preco) {
			preco = aItem.preco;
		}
		
		aItem.preco = (int)preco;
	}
	
	public string LearnPoder(TPoder aPoder) {
		if(this.grana < aPoder.preco) {
			return "You need more coins.";
		}
		
		if(this.atributos == null) {
			this.atributos = this.gameObject.GetComponent<TAtributos>();
		}
		
		if(this.atributos.nivel < aPoder.levelRequired) {
			return "you don't have the required level.";
		}
		
		aPoder.disponivel = true;
		// A nonzero lastTime makes the cooldown pass in TPoderGUI compute this power's interval
		// instead of taking its lastTime == 0 shortcut.
		aPoder.coolDownPercent = 100f;
		aPoder.lastTime = 1f;
		this.grana -= aPoder.preco;
		Save(null, aPoder);
		
		return null;
	}
	
	public void Save(TItem aItem, TPoder aPoder) {
		
		PlayerPrefs.SetInt("grana", this.grana);
		
		if(aItem != null) {
			aItem.Save();
		}
		
		if(aPoder != null) {
			aPoder.Save();
		}
	}
	
	/// <summary>
	/// Only disponivel items are listed: carried ones go in use and the rest go to reserve. If
	/// nothing ends up carried, every padrao item is made available, carried and saved, so the
	/// player still starts with those items equipped.
	/// </summary>
	public void Load() {
		if(PlayerPrefs.HasKey("grana")) {
			this.grana = PlayerPrefs.GetInt("grana");
		}
		
		this.itensEmUso.Clear();
		this.itensReserva.Clear();
		
		foreach(TPoder p in TGameManager.instance.poderes) {
			p.Load();
		}
		
		foreach(TItem it in TGameManager.instance.itens) {
			it.Load();
			if(it.disponivel) {
				if(it.carregando) {
					this.itensEmUso.Add( it );
				} else {
					this.itensReserva.Add( it );
				}
			}
		}
		
		if(this.itensEmUso.Count < 1) {
			foreach(TItem it in TGameManager.instance.itens) {
				if(it.padrao) {
					it.disponivel = true;
					it.carregando = true;
					this.itensEmUso.Add( it );
					it.Save();
				}
			}
		}
	}
}
