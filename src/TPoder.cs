using UnityEngine;

public class TPoder {

	public string nome, icone, descricao, iconeUso, iconeSel; // os 3 nomes de 3 estados
	public int id; // id
	public int projetil = 1; // 1 - fireball | 2 - gelo | 3 - general energia
	public float projetilSpeed = 1f;
	public bool disponivel; // ja foi aprendido ?
	public bool selecionado;
	public bool range; // a distancia ou não
	public float distancia, intervalo; // em metros
	public float dano, defesa, duracao; // em segundos
	public int preco = 100, levelRequired = 1;
	public string animacao;
	public float lastTime; // para controlar o uso do poder
	public float animSpeedBase; // speed animação do poder
	public float animSpeedCalc; // speed animação do poder
	public float intervaloCalc;
	public bool isGhost, isShiled; // qual tipo de poder
	public Texture2D iconeUsoTexture, iconeTexture, iconeTextureSel;
	public Rect rect, rectLoja;
	public GameObject gameObject;
	
	public bool playerVisivel = true;
	public bool dispara;
	public string danoEfeito = string.Empty;
	public float coolDownPercent = 100f;
	public GameObject goTexture;

	public TPoder(int aId) {
		this.id = aId;
	}
	
	/// <summary>
	/// Stored under poder plus id, e.g. poder3, as 1 or 0.
	/// </summary>
	public void Save() {
		
		if(this.disponivel) {
			PlayerPrefs.SetInt("poder"+this.id, 1);
		} else {
			PlayerPrefs.SetInt("poder"+this.id, 0);
		}
	}
	
	/// <summary>
	/// Powers 1 and 2 always come out available. A stored value can only grant a power, never take
	/// one away, since only a 1 sets it true.
	/// </summary>
	public void Load() {
		this.disponivel = false;
		
		if(id == 1) {
			this.disponivel = true;
		}
		
		// Power 2 never reads its stored key.
		if(id == 2) {
			this.disponivel = true;
			return;
		}
		
		
		if(PlayerPrefs.HasKey("poder"+this.id)) {
			int ret = PlayerPrefs.GetInt("poder"+this.id);
			
			if(ret == 1) {
				this.disponivel = true;
			}
		}
	}
}
