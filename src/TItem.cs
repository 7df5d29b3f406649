using UnityEngine;

public class TItem {

	public const int MAX_POCAO	= 10;

	public int preco = 100;
	public int precoBase = 10; // preço base para
	public int precoTipo = 1; 
	public int id, levelRequired = 1;
	public string nome, icone, descricao, textura;
	public int defesaFisicoPlus, defesaMagicoPlus, danoFisicoPlus, danoMagicoPlus, hpPlus, attackRatePlus, allAttrPlus;
	public int danoPlus; // dano adicionado ao treinar
	public int qtd; // qtd de itens de healer
	public int tipoIncrease = 1; // 1 - increase width | 2 - increase width
	public bool emUso;
	public bool padrao; // não pode ser negado
	public int tipo = 1; // 1 - traje | 2 - pocao
	public bool carregando; // pode ser selecionado pra uso
	public bool disponivel; // comprado
	public int vidaPorSegundoBase, vidaPorSegundoRnd; // itens para healer
	public float timeStart, duracao; // para itens de saude
	public bool ativo; // para itens de saude
	public int classe = 1;
	public Rect rect, rectLoja;
	public bool novo;

	public TItem(int aId, string aNome, string aIcone, int aClasse) {
		this.id = aId;
		this.nome = aNome;
		this.icone = aIcone;
		this.classe = aClasse;
		novo = false;
	}
	
	/// <summary>
	/// Saves bought, carried and quantity under keys built from id, e.g. id 12 writes it12dsp,
	/// it12crg and it12qtd, so every item needs its own id.
	/// </summary>
	public void Save() {
		
		if( this.disponivel ) {
			PlayerPrefs.SetInt("it" + this.id + "dsp", 1);
		} else {
			PlayerPrefs.SetInt("it" + this.id + "dsp", 0);
		}
		
		if(this.carregando ) {
			PlayerPrefs.SetInt("it" + this.id + "crg" , 1);
		} else {
			PlayerPrefs.SetInt("it" + this.id + "crg" , 0);
		}
		PlayerPrefs.SetInt("it" + this.id + "qtd" , this.qtd);
	}
	
	/// <summary>
	/// A missing key leaves disponivel and carregando false but keeps qtd as it was; only a stored
	/// 1 reads as true.
	/// </summary>
	public void Load() {
		this.disponivel = false;
		this.carregando = false;
		
		int ret;
		
		if(PlayerPrefs.HasKey("it" + this.id + "dsp")) {
			ret = PlayerPrefs.GetInt("it" + this.id + "dsp");
			if(ret == 1) {
				this.disponivel = true;
			}
		}
		
		if(PlayerPrefs.HasKey("it" + this.id + "crg")) {
			ret = PlayerPrefs.GetInt("it" + this.id + "crg");
			if(ret == 1) {
				this.carregando = true;
			}
		}
		
		if(PlayerPrefs.HasKey("it" + this.id + "qtd")) {
			this.qtd = PlayerPrefs.GetInt("it" + this.id + "qtd");
		}
	}
	
}
