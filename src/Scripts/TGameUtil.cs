using UnityEngine;
using System.Collections;

/// <summary>
/// Static factory for the power and item tables. Ids and list order matter: TGameManager selects
/// index 0 and looks up items 1 and 2 by id.
/// </summary>
public class TGameUtil : MonoBehaviour
{
 	public static ArrayList CreatePoderes()
 	{
		ArrayList poderesAux = new ArrayList();
		
		//Stroke--------------------		
		TPoder poder = new TPoder(1);					//id
		
		poder.nome = "Basic Stroke.";					//nome
		poder.descricao = "Basic sword attack";			//descricao
		poder.iconeUso = "pw_sword";					//iconeUso
		poder.icone = "pw01";							//icone
		poder.iconeSel = "pw01_AT";						//iconeSel
		poder.disponivel = true;						//disponivel
		// Starts selected. TGameManager.Initialize also selects index 0 through its setter.
		poder.selecionado = true;						//selecionado
		poder.animacao = "atack1";						//animacao
		poder.range = false;							//range
		poder.distancia = 0.2f;							//distancia		
		poder.intervalo = 80;							//intervalo
		poder.dano = 30;								//dano
		// Base damage is scaled by the manager's poder1DanoFator: 30 with a factor of 1.2 gives
		// 36. Reading instance here may create the manager, and a created one has factor 0, which
		// gives damage 0.
		poder.dano = poder.dano * TGameManager.instance.poder1DanoFator;
		poder.defesa = 0;								//defesa
		poder.duracao = 0;								//duracao
		poder.playerVisivel = true;						//playerVisivel
		poder.animSpeedBase = 1.5f;						//animSpeedBase
		poder.danoEfeito = "Dano01";					//fisicoEfeito
		poderesAux.Add(poder);

		//Bolt--------------------		
		poder = new TPoder(2);						//id
		
		poder.nome = "Blue Bolt";					//nome
		poder.descricao = "Range magic attack.";	//descricao
		poder.preco = 120;							//preco
		poder.levelRequired = 5;					//levelRequired
		poder.iconeUso = "pw_bolt";					//iconeUso
		poder.icone = "pw02";						//icone
		poder.iconeSel = "pw02_AT";					//iconeSel
		// Only Basic Stroke and Blue Bolt start with disponivel true. The other four start false.
		poder.disponivel = true;					//disponivel
		poder.selecionado = false;					//selecionado
		poder.animacao = "bolt";					//animacao
		poder.range = true;							//range
		poder.distancia = 3f;						//distancia		
		// intervalo across the list by id is 80, 120, 600, 200, 700, 1600.
		poder.intervalo = 120;						//intervalo
		poder.dano = 25;							//dano
		poder.defesa = 0;							//defesa
		poder.duracao = 0;							//duracao
		poder.playerVisivel = true;					//playerVisivel
		poder.animSpeedBase = 1.5f;					//animSpeedBase
		poder.projetil = 3;							//projetil
		poder.danoEfeito = "Dano01";				//fisicoEfeito
		poderesAux.Add(poder);

		//Shield--------------------		
		poder = new TPoder(3);									//id
		
		poder.nome = "Shield";									//nome
		poder.descricao = "Magic force field. Makes damage to enemies around you.";	//descricao
		poder.preco = 840;										//preco
		poder.levelRequired = 20;								//levelRequired
		poder.isShiled = true;									//isShiled
		poder.iconeUso = "pw_shield";							//iconeUso
		poder.icone = "pw03";									//icone
		poder.iconeSel = "pw03_AT";								//iconeSel
		poder.disponivel = false;								//disponivel
		poder.selecionado = false;								//selecionado
		poder.animacao = "shield";								//animacao
		poder.range = false;									//range
		poder.distancia = 0.2f;									//distancia		
		poder.intervalo = 600;									//intervalo
		poder.dano = 30;										//dano
		poder.defesa = 0;										//defesa
		// Shield is the only power with a non-zero duracao.
		poder.duracao = 10;										//duracao
		poder.playerVisivel = true;								//playerVisivel
		poder.animSpeedBase = 1.5f;								//animSpeedBase
		poder.danoEfeito = "Dano01";							//fisicoEfeito
		poderesAux.Add(poder);

		//Strong stroke--------------------		
		poder = new TPoder(4);						//id
		
		poder.nome = "Power Strike";				//nome
		poder.descricao = "Special sword attack.";	//descricao
		poder.preco = 360;							//preco
		poder.levelRequired = 10;					//levelRequired
		poder.iconeUso = "pw_sword2";				//iconeUso
		poder.icone = "pw04";						//icone
		poder.iconeSel = "pw04_AT";					//iconeSel
		poder.disponivel = false;					//disponivel
		poder.selecionado = false;					//selecionado
		poder.animacao = "atack2";					//animacao
		poder.range = false;						//range		
		poder.distancia = 0.2f;						//distancia
		poder.intervalo = 200;						//intervalo
		poder.dano = 30;							//dano
		poder.defesa = 0;							//defesa
		poder.duracao = 0;							//duracao
		poder.playerVisivel = true;					//playerVisivel
		poder.animSpeedBase = 1.5f;					//animSpeedBase
		poder.projetilSpeed = 1.5f;					//projetilSpeed
		poder.danoEfeito = "Dano02";				//fisicoEfeito
		poderesAux.Add(poder);

		//Venon--------------------		
		poder = new TPoder(5);						//id
		
		poder.nome = "Venon";						//nome
		poder.descricao = "Magic range attack. Poisons the target causing great damage.";	//descricao
		poder.preco = 420;								//preco
		poder.levelRequired = 15;								//levelRequired
		poder.iconeUso = "pw_venon";							//iconeUso
		poder.icone = "pw05";									//icone
		poder.iconeSel = "pw05_AT";								//iconeSel
		poder.disponivel = false;								//disponivel
		poder.selecionado = false;								//selecionado
		poder.animacao = "venon";								//animacao
		poder.range = true;										//range		
		poder.distancia = 3f;									//distancia
		poder.intervalo = 700;									//intervalo
		poder.dano = 35;										//dano
		poder.defesa = 0;										//defesa
		poder.duracao = 0;										//duracao
		poder.playerVisivel = true;								//playerVisivel
		poder.animSpeedBase = 1.5f;								//animSpeedBase
		poder.danoEfeito = "Dano04";							//fisicoEfeito
		poderesAux.Add(poder);

		//Invisible--------------------		
		poder = new TPoder(6);									//id
		
		poder.nome = "Ghost";									//nome
		poder.descricao = "Makes tiger invisible for a small time.";	//descricao
		poder.preco = 1400;										//preco
		poder.levelRequired = 25;								//levelRequired
		poder.isGhost = true;									//isGhost
		poder.iconeUso = "pw_invisible";						//iconeUso
		poder.icone = "pw06";									//icone
		poder.iconeSel = "pw06_AT";								//iconeSel
		poder.disponivel = false;								//disponivel
		poder.selecionado = false;								//selecionado
		// Ghost reuses the shield animation clip.
		poder.animacao = "shield";								//animacao
		poder.range = false;									//range		
		poder.distancia = 0.2f;									//distancia
		poder.intervalo = 1600;									//intervalo
		// Ghost deals no damage and sets no danoEfeito.
		poder.dano = 0;											//dano
		poder.defesa = 0;										//defesa
		poder.duracao = 0;										//duracao
		poder.playerVisivel = true;								//playerVisivel
		poder.animSpeedBase = 1.5f;								//animSpeedBase
		poderesAux.Add(poder);
		
		return poderesAux;
 	}
	
	/// <summary>
	/// Ids must stay unique, because GetItemById returns the first match.
	/// </summary>
	public static ArrayList CreateItens()
	{
		ArrayList itensAux = new ArrayList();
		
		TItem item = null;
		
		//pocao de hp
		item = new TItem(1, "Life Elixir", "suco02", 5);
		item.descricao = "Recover 25-50 percent of life";
		item.tipo = 2;				//tipo
		item.duracao = 1; 			//duracao
		item.vidaPorSegundoBase = 25;					//vidaPorSegundoBase
		item.precoTipo = 2;			//precoTipo
		item.preco = 80;			//preco
		item.precoBase = 5;			//precoBase
		itensAux.Add(item);

		//pocao de aumento de dano
		item = new TItem(2, "Super shoot", "suco01", 5);
		item.descricao = "increases damage by 20% for 30 seconds";
		item.tipo = 2;				//tipo
		item.danoPlus = 20;			//danoPlus
		item.duracao = 30; 			//duracao
		item.vidaPorSegundoBase = 0;					//vidaPorSegundoBase
		item.precoTipo = 2;			//precoTipo
		item.precoBase = 5;			//precoBase
		item.preco = 80;			//preco
		itensAux.Add(item);

		//Armors
		item = new TItem(3, "Village Tunic", "armor01", 1);
		item.textura = "tiger00";	//textura
		item.descricao = "Increases physical armor by 2.";
		item.defesaFisicoPlus = 2;	//defesaFisicoPlus
		item.preco = 50;			//preco
		// Only this armor and the Boken set padrao, carregando and disponivel to true.
		item.padrao = true;			//padrao
		item.carregando = true;		//carregando
		item.disponivel = true;		//disponivel
		itensAux.Add(item);

		item = new TItem(4, "Heishi Armor", "armor02", 1);
		item.descricao = "Increases physical and magical armor by 6.";
		item.textura = "tiger01";	//textura
		item.defesaFisicoPlus = 6;	//defesaFisicoPlus
		item.defesaMagicoPlus = 6;	//defesaMagicoPlus
		item.levelRequired = 10;	//levelRequired
		item.preco = 300;			//preco
		itensAux.Add(item);

		item = new TItem(5, "Akuma", "armor03", 1);
		item.descricao = "Increases physical and magical armor by 16.";
		item.textura = "tiger02";	//textura
		item.defesaFisicoPlus = 16;	//defesaFisicoPlus
		item.defesaMagicoPlus = 16;	//defesaMagicoPlus
		item.levelRequired = 18;	//levelRequired
		item.preco = 1200;			//preco
		itensAux.Add(item);

		item = new TItem(6, "Shogun Armor", "armor04", 1);
		item.descricao = "Increases physical and magical armor by 35.";
		item.textura = "tiger03";	//textura
		item.defesaFisicoPlus = 35;	//defesaFisicoPlus
		item.defesaMagicoPlus = 35;	//defesaMagicoPlus
		item.levelRequired = 25;	//levelRequired
		item.preco = 3400;			//preco
		itensAux.Add(item);

		item = new TItem(7, "Tora Master Armor", "armor05", 1);
		item.descricao = "Increases physical and magical armor by 50.";
		item.textura = "tiger04";	//textura
		item.defesaFisicoPlus = 50;	//defesaFisicoPlus
		item.defesaMagicoPlus = 50;	//defesaMagicoPlus
		item.levelRequired = 30;	//levelRequired
		item.preco = 5620;			//preco
		itensAux.Add(item);

		//Swords
		item = new TItem(8, "Boken", "swd01", 2);					//id, nome, icone, tipo
		item.descricao = "Increases physical damage by 6";
		item.danoFisicoPlus = 6;		//danoFisicoPlus
		item.preco = 50;				//preco
		item.padrao = true;				//padrao
		item.carregando = true;			//carregando
		item.disponivel = true;			//disponivel
		itensAux.Add(item);

		item = new TItem(9, "Tsuguri", "swd02", 2);					//id, nome, icone, tipo
		item.descricao = "Increases physical damage by 20";
		item.danoFisicoPlus = 20;		//danoFisicoPlus
		item.levelRequired = 10;		//levelRequired
		item.preco = 270;				//preco
		itensAux.Add(item);

		item = new TItem(10, "Shogun Sword", "swd03", 2);			//id, nome, icone, tipo
		item.descricao = "Increases physical damage by 45";
		item.danoFisicoPlus = 45;		//danoFisicoPlus
		item.levelRequired = 18;		//levelRequired
		item.preco = 1220;				//preco
		itensAux.Add(item);

		// Icon names are out of id order here: Katana uses swd05 and Zambatou uses swd04.
		item = new TItem(11, "Katana", "swd05", 2);					//id, nome, icone, tipo
		item.descricao = "Increases physical damage by 65";
		item.danoFisicoPlus = 65;		//danoFisicoPlus
		item.levelRequired = 25;		//levelRequired
		item.preco = 2090;				//preco
		itensAux.Add(item);

		item = new TItem(12, "Zambatou", "swd04", 2);				//id, nome, icone, tipo
		item.descricao = "Increases physical damage by 100";
		item.danoFisicoPlus = 100;		//danoFisicoPlus
		item.levelRequired = 30;		//levelRequired
		item.preco = 3600;				//preco
		itensAux.Add(item);

		
		//Hats
		item = new TItem(13, "Hat", "hat", 3);						//id, nome, icone, tipo
		item.descricao = "Increases  damage by 10% and armor by 20%";
		// tipoIncrease 2 is set on the hat and on rings 14, 16 and 17.
		item.tipoIncrease = 2;			//tipoIncrease
		item.danoFisicoPlus = 10;		//danoFisicoPlus
		item.defesaFisicoPlus = 20;		//defesaFisicoPlus
		item.danoMagicoPlus = 10;		//danoMagicoPlus
		item.defesaMagicoPlus = 20;		//defesaMagicoPlus
		item.preco = 500;				//preco
		itensAux.Add(item);

		//Rings
		item = new TItem(14, "Ring Heishi", "ring01", 4);			//id, nome, icone, tipo
		item.descricao = "Increases magical damage by 15%";
		item.tipoIncrease = 2;			//tipoIncrease
		item.danoMagicoPlus = 15;		//danoMagicoPlus
		item.preco = 1600;				//preco
		itensAux.Add(item);

		item = new TItem(15, "Ring of Dragon", "ring02", 4);		//id, nome, icone, tipo
		item.descricao = "Increases HP by 30%";
		item.hpPlus = 30;				//hpPlus
		item.preco = 2000;				//preco
		itensAux.Add(item);

		item = new TItem(16, "Shogun Ring", "ring03", 4);		//id, nome, icone, tipo
		item.descricao = "Increases damage by 10% and attack rate by 20%";
		item.tipoIncrease = 2;			//tipoIncrease
		item.danoFisicoPlus = 10;		//danoFisicoPlus
		item.danoMagicoPlus = 10;		//danoMagicoPlus
		item.attackRatePlus = 20;		//attackRatePlus
		item.preco = 1200;				//preco
		itensAux.Add(item);

		item = new TItem(17, "Tora Amulet", "ring04", 4);		//id, nome, icone, tipo
		item.descricao = "Increases all attributes by 25%";
		item.tipoIncrease = 2;			//tipoIncrease
		item.allAttrPlus = 25;			//allAttrPlus
		item.preco = 8000;				//preco
		itensAux.Add(item);

		
		return itensAux;
	}
 	
	/// <summary>
	/// True for widths 960 or 640, or when either side exceeds 1024. 2048x1536 gives true and
	/// 1024x768 gives false.
	/// </summary>
	public static bool GetIsRetina()
	{
		if (Screen.width == 960 || Screen.width == 640)
		{
			return true;
		}
		if (Screen.width > 1024 || Screen.height > 1024)
		{
			//ipad 3
			return true;
		}
		return false;
		
	}
 	
	/// <summary>
	/// Needs both sides over 1024, so 2048x1536 gives true but 1280x720 gives false. Every screen
	/// that passes this also passes GetIsRetina.
	/// </summary>
	public static bool GetIsPad3()
	{
		if (Screen.width > 1024 && Screen.height > 1024)
		{
			//ipad 3
			return true;
		}
		return false;
	}

}
