using UnityScript.Lang;
using UnityEngine;


/// <summary>
/// Inventory screen shown while cam3 is enabled. It has view tabs, a help page, grids of reserve
/// and equipped items, and an item popup with Equip/Unequip.
/// </summary>
[System.Serializable]
public class NPC_Cam_Invent : MonoBehaviour
{
	private int currentView = 1;       // the current view
    public Transform player;
    public Camera cam1;
    public Camera cam2;
    public Camera cam3;
    public Camera cam4;
    public Camera cam5;
    public Camera camMapa;
    
    private TInventario playerInventario = null;
    private TAtributos playerAtributos = null;
    private TItem itemSelecionado = null; // Item atual da seleção.
    /// <summary>
    /// A null list means it is rebuilt, with fresh rects, on the next draw; InverteItem resets both
    /// after a swap.
    /// </summary>
    private Array listaReserva = null; // Lista com os itens de reserva.
    private Array listaUsado = null; // Lista com os itens em uso.

    // Texturas usadas no Menu do Inventario.
    private Texture2D textEsquerda = null;
    private Texture2D textDireita = null;
    private Texture2D textSup = null;
    private Texture2D textInf = null;
    
    private Texture2D iventTexture = null;  // textura de fundo do Inventario.

    private Texture2D tabView = null;       // abas para indicar onde se clica para ativar a view.
    private Texture2D tabSatus = null;      
    private Texture2D tabAttributes = null;

    private Rect rectView = new Rect();        // area a ser clicada que indentifica a view ativa.

    private Texture2D popUpTexture = null;  // textura do popup.

    private Texture2D helpTexture = null;   // textura de ajuda.
    private Rect rectHelp = new Rect();        // rect do clique em ajuda.
    private bool exibeHelp = false;         // indica se estah mostrando o Help.
    private Color colPreviousGUIColor;      // Cor anterior da GUI

    public GUISkin customSkin = null;			// Normal Dispositive
	public GUISkin customSkin22 = null;			// Retina Display (iPad 2 or iPhone 4)
	public GUISkin customSkin32 = null;			// Retina HD Display (iPad 3)

	
	public virtual void Start()
	{
		// This is looked up by name at Start and overrides any camera set in the Inspector. The
		// scene needs an object named "CameraGate".
		camMapa = GameObject.Find("CameraGate").camera;
		
		// The view and help rects are fixed from the screen size at Start. CheckViewClick splits
		// the view rect into three equal bands.
		float recViewX = (Screen.width * 0.412f);
		float recViewY = (Screen.height * 0.08f);
		float recViewW = (Screen.width * 0.1016f);
		float recViewH = (Screen.height * 0.4271f);
		rectView = new Rect(recViewX, recViewY, recViewW, recViewH);

		rectHelp = new Rect(Screen.width * 0.412f, Screen.height * 0.52f, Screen.width * 0.1016f, Screen.height * 0.14f);
	}

    // ================================================================================================
    // Carrega as texturas para o Renderizador que ela permanece na memoria enquanto estahver carregada.
    // Sendo descarregada apenas quando sai por completo do Inventario.
    private void LoadTextures() 
	{
		// Imagens de Fundo.
		if (textEsquerda==null) textEsquerda = (Texture2D)Resources.Load("Textures/npc_invent01", typeof(Texture2D));
		if (textDireita==null) textDireita = (Texture2D)Resources.Load("Textures/npc_invent04", typeof(Texture2D));
		if (textSup==null) textSup = (Texture2D)Resources.Load("Textures/npc_invent02", typeof(Texture2D));
		if (textInf==null) textInf = (Texture2D)Resources.Load("Textures/npc_invent03", typeof(Texture2D));
		
		// Imagem do invetario faixa superior vertical que contem os Itens.
		if (iventTexture==null) iventTexture = (Texture2D)Resources.Load("Textures/Invent", typeof(Texture2D));
		
		// Indicadores de tipo de view.
		if (tabView==null) tabView = (Texture2D)Resources.Load("Textures/tab1", typeof(Texture2D));
		if (tabSatus==null) tabSatus = (Texture2D)Resources.Load("Textures/tab2", typeof(Texture2D));
		if (tabAttributes==null) tabAttributes = (Texture2D)Resources.Load("Textures/tab3", typeof(Texture2D));
		
		// Carrega imagem do popup exibido ao clicar num item.
		if (popUpTexture==null) popUpTexture = (Texture2D)Resources.Load("Textures/Invent2", typeof(Texture2D));
		
		// Carregando imagem para Ajuda.
		if (helpTexture==null) helpTexture = (Texture2D)Resources.Load("Textures/help", typeof(Texture2D));
	}

    // Descarrega as texturas da memoria.
    private void UnloadTextures()
    {
        // Descarrega os imagens de fundo.
        if (textEsquerda != null) textEsquerda = null;
        if (textDireita != null) textDireita = null;
        if (textSup != null) textSup = null;
        if (textInf != null) textInf = null;

        // Descarrega a imagem de faixa dos itens.
        if (iventTexture != null) iventTexture = null;

        // Descarrega indicadores de tipo de view.
        if (tabView != null) tabView = null;
        if (tabSatus != null) tabSatus = null;
        if (tabAttributes != null) tabAttributes = null;

        // Descarrega a imagem do popup exibido ao clicar num item.
        if (popUpTexture != null) popUpTexture = null;

        // Descarrega imagem de Ajuda.
        if (helpTexture != null) helpTexture = null;

        // Libera memoria para Texturas que nao estah mais em uso.
        Resources.UnloadUnusedAssets();
    }

    // Verifica o clique para mudar de View ou abrir a ajuda
	public virtual void Update()
	{
		Vector2 touchPos = new Vector2(0, 0);

		if (Input.multiTouchEnabled==false) {
			// A click counts only if the mouse did not move this frame, so drags never switch
			// views.
			if (Input.GetMouseButtonDown(0) && Input.GetAxis("Mouse X")==0 && Input.GetAxis("Mouse Y")==0) {
				// y is flipped to GUI coordinates, whose origin is at the top-left.
				touchPos = new Vector2(Input.mousePosition.x, (Screen.height - Input.mousePosition.y));
                CheckViewClick(touchPos);
			}
		} else {
            foreach (Touch touch in Input.touches)
            {
                // Only touches that began this frame count, so a held finger does not repeat.
                if (touch.phase != TouchPhase.Began) {
                    continue;
                }
                touchPos = new Vector2(touch.position.x, (Screen.height - touch.position.y));
				CheckViewClick(touchPos);
            }
       }
	}

    // Áreas da interface que podem ser clicadas.
	public virtual void OnGUI()
	{
		// Define skin a ser usada de acordo com o dispositivo.
		if(TGameManager.instance.isIpad3) GUI.skin = customSkin32;
		else if(TGameManager.instance.isRetina) GUI.skin = customSkin22;
		else GUI.skin = customSkin;


		// Nothing is drawn or clickable unless cam3 is on.
		if (cam3.enabled) {
			
			// This is called on every GUI pass but loads only missing textures. After
			// UnloadTextures it loads them again.
			this.LoadTextures();

			// Faixa da esquerda. Do tamanho da abertura (Razão 1) e ao longo de toda
			// tela na Vertical (altura).
			if (textEsquerda!=null) GUI.DrawTexture(new Rect(0, 0, Screen.width*0.05f, Screen.height), textEsquerda);

			// Faixa da direita, do tamanho completo da tela (largura, que setada com razão
			// 2 preenche apenas a metade da largura).
			if (textDireita!=null) GUI.DrawTexture(new Rect(Screen.width*0.5f, 0, Screen.width*0.5f, Screen.height), textDireita);

			// Faixas de cima e de baixo (esconde aberturas externas).
			if (textSup!=null) GUI.DrawTexture(new Rect((Screen.width*0.05f), 0, (Screen.width*0.45f), (Screen.height*0.1f)), textSup);
			if (textInf!=null) GUI.DrawTexture(new Rect((Screen.width*0.05f), (Screen.height*0.7f), (Screen.width*0.45f), (Screen.height*0.3f)), textInf);
			
			// View 1 shows only the tab strip; the item background appears for views 2 and 3.
			if (currentView!= 1)
			{
				if (iventTexture!=null) GUI.DrawTexture(new Rect((Screen.width*0.05f), (Screen.height*0.1f), (Screen.width*0.4434f), (Screen.height*0.6016f)), iventTexture);
			}

			// While open, help replaces the views, the grids and the item popup.
			if (exibeHelp==false)
			{
				this.ExibeButtonsView();
				
				if (currentView==2)
				{	
					this.ExibeAtributos();
				} else if (currentView==3)
				{ 
					this.ExibeStatus();
				}
				
				this.ExibeIconesReservas();
				this.ExibeIconesUsados();

				this.ShowItemSelecionado(); // Verifica se deve exibir popup do item.
				// Within one frame OnGUI runs once per GUI event, so a click can be detected more
				// than once. Selecting the same item again changes nothing.
				this.ClickItem();
				// Width/10*6.1 places the button at 61% of the screen width.
				if (GUI.Button(new Rect(Screen.width/10*6.1f, Screen.height/10*8.5f, Screen.width*0.3f, Screen.height*0.1f), "OK")) {
					// References are dropped before UnloadUnusedAssets so the textures can be
					// freed. Control then returns to guiStatus 2 with only cam2 enabled.
					this.UnloadTextures();
					TGameManager.instance.guiStatus = 2;
					cam1.enabled = false;
					cam2.enabled = true;
					cam3.enabled = false;
		            cam4.enabled = false;
		            cam5.enabled = false;
					camMapa.enabled = false;
				}
			} 
			else 
			{
				this.ExibeHelp();
			}
		}
	}

    // Exibe os ajudantes do inventário.
    void ExibeHelp()
    {
        // Cor anterior da GUI
        colPreviousGUIColor = GUI.color;
        // Titles are tinted yellow, and the saved color is restored right after each one, so
        // descriptions keep the normal color.
        Color colTitulo = new Color(1, 0.9f, 0, 1);
        // Calcula posição x e y, onde eh desenhado popup
        float popW = Screen.width * 0.96f;
        float popH = Screen.height * 0.96f;
        float popX = (Screen.width - popW) / 2;
        float popY = (Screen.height - popH) / 2;

        Rect rectPopup = new Rect(popX, popY, popW, popH);
        // Each row sits 8% of the screen height below the previous one.
        int ordLabel = 0; // Ordem de cada Label criado na tela.
        
		float colWeith = Screen.width*0.25f;
		
		
        // Primeiro desenha a moldura na qual o popup irah sustentado.
        if (popUpTexture) GUI.DrawTexture(rectPopup, popUpTexture);

        // Ajudantes.
		GUI.Label(new Rect(popX+8, popY+8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Compositions");	
        ordLabel++;
        GUI.color = colTitulo;
        // The weights in these texts mirror calculaAttributos in TAtributos, so change both
        // together.
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "HP:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width*0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.8f),
            "Strength (70%) and vitality (30%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "HP Recovery:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Vitality.");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Damage:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Strength(50%),dexterity(40%) and agility(10%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Atk speed:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "agility(80%) and dexterity(20%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Armor:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Strength(60%) and dexterity(40%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Speed:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Agility.");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Magic Attack:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Intelligence(70%) and mentality(30%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Magic delay:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Mentality(70%) and intelligence(30%).");
        ordLabel++;
        GUI.color = colTitulo;
        GUI.Label(new Rect(popX + 8, popY + 8 + (ordLabel * Screen.height) * 0.08f, (colWeith), (Screen.height) * 0.07f), "Magic armor:");
        GUI.color = colPreviousGUIColor;
        GUI.Label(new Rect(popX + 8 + Screen.width * 0.25f, popY + 8 + (ordLabel * Screen.height) * 0.08f, (Screen.width * 0.7f), (Screen.height) * 0.7f),
            "Mentality(60%) and intelligence(40%).");
        ordLabel++;

        // This button, or another tap on the help area, closes the page.
        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.89f, Screen.width * 0.2f, Screen.height * 0.08f), "Ok")) exibeHelp = false;
    }

    // Verifica se houve clique em alguma das views.
    void CheckViewClick(Vector2 aPos)
    {
        // The help toggle is tested before the view rect, so tapping the help area while help is
        // open closes it.
        if (!cam3.enabled) return;
        if (rectHelp.Contains(aPos))
        {
            exibeHelp = !exibeHelp;
            return;
        }
        if (rectView.Contains(aPos) == false) return;

        // The top third selects view 1, the middle view 2 and the bottom view 3. For a 328 px tall
        // rect, the bands change about 109 and 219 px below its top.
        float pontoAbsoluto = (aPos.y - rectView.y);
        float terco = rectView.height / 3;
        if (pontoAbsoluto <= terco) { currentView = 1; }
        else if (pontoAbsoluto <= terco * 2) { currentView = 2; }
        else currentView = 3;
    }

    // Exibe uma hint para cada das views possiveis.
    void ExibeButtonsView()
    {
        // The tab texture follows currentView, and the help button is always drawn alongside it.
        if (currentView == 1)
        {
            if (tabView) GUI.DrawTexture(rectView, tabView);
        }
        else if (currentView == 2)
        {
            if (tabSatus) GUI.DrawTexture(rectView, tabSatus);
        }
        else
        {
            if (tabAttributes) GUI.DrawTexture(rectView, tabAttributes);
        }

        // Exibe o Help
        if (helpTexture) GUI.DrawTexture(rectHelp, helpTexture);
    }

    // Exibe atributos do player.
    void ExibeAtributos()
    {
        // Fetched once from player, so player must carry TAtributos.
        if (playerAtributos == null) playerAtributos = (TAtributos)player.GetComponent(typeof(TAtributos));

        Rect auxRect = new Rect();
        // Forca
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.12f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Strength :" + playerAtributos.forca);
        // Constituicao
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.2f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Vitality :" + playerAtributos.constituicao);
        // Dextreza
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.28f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Dexterity  :" + playerAtributos.dextreza);
        // Agilidade
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.36f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Agility  :" + playerAtributos.agilidade);
        // Inteligencia
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.44f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Intelligence  :" + playerAtributos.inteligencia);
        // Mentalidade
        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.52f), (Screen.width * 0.25f), (Screen.height * 0.08f));
        GUI.Label(auxRect, "Mentality  :" + playerAtributos.mentalidade);
    }

    // Exibe status do player.
    void ExibeStatus()
    {
        if (playerAtributos == null) playerAtributos = (TAtributos)player.GetComponent(typeof(TAtributos));

        Rect auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.11f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "HP :" + playerAtributos.vidaPontos);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.17f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "HP recovery:" + playerAtributos.vidaRecuperacao);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.23f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Damage:" + playerAtributos.danoFisico);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.29f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Attack speed:" + playerAtributos.ataqueRateFisico.ToString("0.00"));

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.35f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Armor:" + playerAtributos.defesaFisico);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.41f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Speed:" + playerAtributos.velocidade);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.47f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Magic Damage:" + playerAtributos.danoMagico);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.53f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Magic Delay:" + playerAtributos.ataqueRateMagico);

        auxRect = new Rect((Screen.width * 0.06f), (Screen.height * 0.59f), (Screen.width * 0.3f), (Screen.height * 0.07f));
        GUI.Label(auxRect, "Magic Armor:" + playerAtributos.defesaMagico);

    }

    // Exibe os icones de Reservas do Inventario.
    void ExibeIconesReservas()
    {
        // Looked up once. Without a TInventario on player, both grids are skipped.
        if (playerInventario == null) playerInventario = (TInventario)player.GetComponent(typeof(TInventario));
        if (playerInventario == null) return;

        TItem auxItem = null;
        // The grid has four columns (larg 0..3), each cell 9.7% of the width by 13% of the height,
        // starting at 55% x and 10% y. Item 5 lands at column 1, row 1, that is 64.7% x and 23% y.
        int totalItens = playerInventario.GetItesReservaLen();
        int alt = 0; // Altura da row atual.
        int larg = 0; // Largura do item atual.

        Rect auxRect = new Rect();
        int auxI = 0;
        Texture2D auxTex = null; // Imagem auxiliar usada como icone.
        int novos = 0;

        for (int k = 0; k < totalItens; k++)
        {
            auxItem = playerInventario.GetItemReserva(k);
            auxI++;
            // Posiciona icone na tela.
            auxRect = new Rect((Screen.width * (0.550f + (0.097f * larg))), (Screen.height * (0.1f + (0.13f * alt))), (Screen.width * 0.097f), (Screen.height * 0.13f));

            auxTex = (Texture2D)Resources.Load("Textures/" + auxItem.icone, typeof(Texture2D));
            GUI.DrawTexture(auxRect, auxTex);

            larg++;
            if (larg > 3)
            {
                alt++;
                larg = 0;
            }
            // Pega os itens de reserva para verificar cliques sobre o item.
            // Isso soh eh preciso enquanto a lista ainda estah vazia.
            if (listaReserva == null)
            {
                // The first pass with a null list stores every drawn item with its rect. Later
                // passes append only items flagged novo and clear the flag.
                listaReserva = new Array();
                novos = 1;
            }
            if (novos == 1)
            {
                auxItem.rectLoja = new Rect(auxRect);
                listaReserva.Push(auxItem);
            }
            else if (auxItem.novo)
            {
                auxItem.rectLoja = new Rect(auxRect);
                auxItem.novo = false;
                listaReserva.Push(auxItem);
            }
        }

        // Verifica se alguma posicao em branco deve ser preenchida
        int dif = 20 - auxI;
        for (int i = 0; i < dif; i++)
        {
            auxRect = new Rect((Screen.width * (0.550f + (0.097f * larg))), (Screen.height * (0.1f + (0.13f * alt))), (Screen.width * 0.097f), (Screen.height * 0.13f));
            auxTex = (Texture2D)Resources.Load("Textures/pw00", typeof(Texture2D));
            GUI.DrawTexture(auxRect, auxTex);
            larg++;
            if (larg > 3)
            {
                alt++;
                larg = 0;
            }
        }
    }

    // Exibe os icones de Itens Usados do Inventario.
    void ExibeIconesUsados()
    {
        if (playerInventario == null) playerInventario = (TInventario)player.GetComponent(typeof(TInventario));
        if (playerInventario == null) return;

        TItem auxItem = null;       // Item que estah sendo desenhado.
        // Same four-column grid, at 8% x and 75% y, padded to 4 slots (one row).
        int totalItens = playerInventario.GetItensEmUsoLen();
        int alt = 0; // Altura da row atual.
        int larg = 0; // Largura do item atual.

        Rect auxRect = new Rect();
        int auxI = 0;
        Texture2D auxTex = null; // Imagem auxiliar usada como icone.
        int novos = 0;

        for (int k = 0; k < totalItens; k++)
        {
            auxItem = playerInventario.GetItemEmUso(k);
            auxI++;
            // Posiciona icone na tela.
            auxRect = new Rect((Screen.width * (0.08f + (0.097f * larg))), (Screen.height * (0.75f + (0.13f * alt))), (Screen.width * 0.097f), (Screen.height * 0.13f));

            auxTex = (Texture2D)Resources.Load("Textures/" + auxItem.icone, typeof(Texture2D));
            GUI.DrawTexture(auxRect, auxTex);

            larg++;
            if (larg > 3)
            {
                alt++;
                larg = 0;
            }
            // Pega os itens em uso para verificar cliques sobre o item.
            // Isso soh eh preciso enquanto a lista ainda estah vazia.
            if (listaUsado == null)
            {
                listaUsado = new Array();
                novos = 1;
            }
            // There is no novo handling here; this list is rebuilt only after InverteItem sets it
            // to null.
            if (novos == 1)
            {
                auxItem.rectLoja = new Rect(auxRect);
                listaUsado.Push(auxItem);
            }
        }

        // Verifica se alguma posicao em branco deve ser preenchida
        int dif = 4 - auxI;
        for (int i = 0; i < dif; i++)
        {
            auxRect = new Rect((Screen.width * (0.08f + (0.097f * larg))), (Screen.height * (0.75f + (0.13f * alt))), (Screen.width * 0.097f), (Screen.height * 0.13f));
            auxTex = (Texture2D)Resources.Load("Textures/pw00", typeof(Texture2D));
            GUI.DrawTexture(auxRect, auxTex);
            larg++;
            if (larg > 3)
            {
                alt++;
                larg = 0;
            }
        }
    }

    // Verifica se houve um clique em algum dos itens.
    void ClickItem()
    {
        // Verifica se houve um clique em algum item de troca
        Vector2 touchPos;

        if (Input.multiTouchEnabled == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchPos = new Vector2(Input.mousePosition.x, (Screen.height - Input.mousePosition.y));
                // verifica itens de reserva.
                CheckItemReserva(touchPos);
                CheckItemUsado(touchPos);
            }
        }
        else
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Began) continue;
                touchPos = new Vector2(touch.position.x, (Screen.height - touch.position.y));

                CheckItemReserva(touchPos);
                CheckItemUsado(touchPos);
            }
        }
    }

    // Verifica se houve clique em algum icone de reserva.
    void CheckItemReserva(Vector2 aPos)
    {
        if (listaReserva == null) return;

        TItem auxItem = null;
        for (int i = 0; i < listaReserva.length; i++)
        {
            auxItem = (TItem)listaReserva[i];
            // The first item whose stored rect contains the point is selected, and the rest are
            // not checked.
            if (new Rect(auxItem.rectLoja).Contains(aPos))
            {
                this.SetItemSelecionado(auxItem);
                break;
            }
        }
    }

    // Verifica se houve clique em algum icone de Usados.
    void CheckItemUsado(Vector2 aPos)
    {
        if (listaUsado == null) return;

        TItem auxItem = null;
        for (int i = 0; i < listaUsado.length; i++)
        {
            auxItem = (TItem)listaUsado[i];
            if (new Rect(auxItem.rectLoja).Contains(aPos))
            {
                this.SetItemSelecionado(auxItem);
                break;
            }
        }
    }

    // EXIBIÇÃO DOS ITENS DO INVENTÁRIO ================================

    // Seta o Item que serah exibido, caso seja null nao exibe nada.
    void SetItemSelecionado(TItem aItem)
    {
        itemSelecionado = aItem;
    }

    // Exibe uma imagem maior do item selecionado, caso naum haja item nao exibe nada.
    void ShowItemSelecionado()
    {
        // Nothing is drawn while no item is selected; Close sets it back to null.
        if (itemSelecionado == null) return;

        // Calcula posição x e y, onde eh desenhado popup
        float popW = Screen.width * 0.55f;
        float popH = Screen.height * 0.55f;
        float popX = (Screen.width - popW) / 2;
        float popY = (Screen.height - popH) / 2;
        Texture2D texItem = null;

        Rect rectPopup = new Rect(popX, popY, popW, popH);
        // Primeiro desenha a moldura na qual o popup irah sustentado.
        if (popUpTexture) GUI.DrawTexture(rectPopup, popUpTexture);
        else GUI.Box(rectPopup, string.Empty);
        // Exibe a imagem do item selecionado
        rectPopup = new Rect(popX+4, popY+4, Screen.width * 0.097f, Screen.height * 0.13f);
        texItem = (Texture2D)Resources.Load("Textures/" + itemSelecionado.icone, typeof(Texture2D));
        // A missing icon texture leaves the icon area empty while the name and description still
        // show.
        if (texItem!=null) GUI.DrawTexture(rectPopup, texItem);
        // Exibe o nome do item
        rectPopup = new Rect(popX + 8 + (Screen.width * 0.097f), popY+4, Screen.width * 0.25f, Screen.height * 0.08f);
        GUI.Label(rectPopup, itemSelecionado.nome);
        // Exibe a descrição do item.
        rectPopup = new Rect(popX + 8 + (Screen.width * 0.097f), popY+4+(Screen.height*0.08f), Screen.width * 0.26f, Screen.height * 0.2f);
        GUI.Label(rectPopup, itemSelecionado.descricao);
		// Exibe um botao Close para que se o popup nao for fechado o item deixa de ser exibido.
	    rectPopup = new Rect(popX+8, popY+popH-(Screen.height*0.09f)-4, Screen.width*0.16f, Screen.height*0.09f);
	    // Equip/Unequip sits in the else branch, so it is not drawn on the pass where Close is
	    // pressed.
	    if (GUI.Button(rectPopup, "Close")) itemSelecionado = null;
		else {
			// Se o item for uma arma, ao exibir deve registrar o botao para inverte-la, caso nao estah equipada passa para equipada
			// ou caso jaah tenha algo equipado inverte as armas.
			rectPopup = new Rect(popX+popW-8-(Screen.width*0.16f), popY+popH-(Screen.height*0.09f)-4, Screen.width*0.16f, Screen.height*0.09f);
			// Only tipo 1 items get a swap button, and carried items of classe 1 or 2 get no
			// Unequip.
			if (itemSelecionado.tipo == 1) {
				if (itemSelecionado.carregando) {
					if (itemSelecionado.classe!=1 && itemSelecionado.classe!=2) {
						if (GUI.Button(rectPopup, "Unequip")) InverteItem(itemSelecionado, false);
					}
				} else {
					if (GUI.Button(rectPopup, "Equip")) InverteItem(itemSelecionado, true);
				}
			}
		}
    }

	// Inverte o item especificado com o mais proximo do mesmo tipo em uso.
	void InverteItem(TItem aItem, bool aSubstitui) {
		if (playerAtributos == null) playerAtributos = (TAtributos)player.GetComponent(typeof(TAtributos));
		
		// Se conseguir inverter os itens, avisa os atributos.
		if (playerInventario.InverteItem(aItem, aSubstitui))
		{ 
	        // After a successful swap the click lists are cleared so the next draw rebuilds them
	        // with the new positions. The popup also closes, and stats are recomputed keeping the
	        // current vida. A failed swap changes nothing.
	        listaReserva = null;
	        listaUsado = null;
	        itemSelecionado = null;
			playerAtributos.calculaAttributos(false);
		}
	}

	public virtual void Main()
	{
	}
}
