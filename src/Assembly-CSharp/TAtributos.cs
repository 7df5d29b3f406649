/*
 * Keeps a character's level, six primary attributes and derived combat stats, and regenerates
 * health each frame. For the player (isBot false) it also draws the HUD, reacts to taps or clicks
 * on HUD rectangles and runs the two timed potions. SetLevel and LevelUp change the primary
 * attributes and then call calculaAttributos to rebuild the derived stats. ApplayXP can trigger
 * LevelUp, and ApplayDano lowers vida and, on a kill, takes back some experience and coins. HUD
 * rectangles are computed in OnGUI and read by the click checks in later Update calls, so a hit
 * only lands after the HUD has been drawn once. Progress goes to PlayerPrefs through Save and
 * Load, and guiStatus, the potion items and the damage messages live on TGameManager.instance.
 */
using UnityEngine;

public class  TAtributos : MonoBehaviour{
	/// <summary>
	/// Caps LevelUp, and ApplayXP stops adding experience once nivel reaches it.
	/// </summary>
	public const int  NIVEL_MAX = 50;
	/// <summary>
	/// GetFatorXp treats any level above this as this level.
	/// </summary>
	public const int  NIVEL_MAX_FATOR_XP = 26;
	public int  nivel;
	public bool  isBot = true;
	public bool  isBoss = false;
	/// <summary>
	/// Maximum health, and vida below is current health. Update and UpdatePocoes clamp vida to this
	/// value.
	/// </summary>
	public float  vidaPontos;
	public float  vida;
	/// <summary>
	/// Health per second before Update scales it by 0.8; for example, 0.4 regenerates 0.32 per
	/// second.
	/// </summary>
	public float  vidaRecuperacao;
	public float  danoFisico;
	public float  ataqueRateFisico;
	/// <summary>
	/// Length of the "atack1" clip, read after LevelUp sets the attack animation speed.
	/// </summary>
	public float  ataqueRateFisicoLen;
	public float  defesaFisico;
	public float  velocidade;
	public float  danoMagico;
	public float  ataqueRateMagico;
	public float  defesaMagico;
	public int  forca;
	public int  constituicao;
	public int  dextreza;
	public int  agilidade;
	public int  inteligencia;
	public int  mentalidade;
	/// <summary>
	/// Item bonuses that calculaAttributos zeroes and rebuilds on every call; Save never stores
	/// them.
	/// </summary>
	public int  forcaPlus;
	public int  constituicaoPlus;
	public int  dextrezaPlus;
	public int  agilidadePlus;
	public int  inteligenciaPlus;
	public int  mentalidadePlus;
	/// <summary>
	/// Cumulative experience that LevelUp never resets, so the HUD bar shows progress as
	/// xpCorrente-xpBase out of xpToNext-xpBase.
	/// </summary>
	public float  xpCorrente = 0f;
	/// <summary>
	/// Grows by 3 on each LevelUp; the distribute button and screen appear only while it is above
	/// zero.
	/// </summary>
	public int  ptsDestribuir;
	public float  xp;
	public int  granaDistribuida;
	/// <summary>
	/// Cumulative experience at which ApplayXP calls LevelUp, equal to GetXPBase(nivel).
	/// </summary>
	public float  xpToNext = 0f;
	public float  xpBase = 0f; //xp necessária para alcançar o nivel corrente
	public bool  isDead = false;
	public float  deadTime;
	public bool  isGhost = false;
	public TInventario  inventario;
	
	Texture2D  textureStatus;
	Texture2D  textureHP;
	Texture2D  textureXP;
	Texture2D  texturePocaoHP;
	Texture2D  texturePocaoDmg;
	/// <summary>
	/// RegisterGUIRect messages are sent only during the first complete HUD pass; OnGUI sets this
	/// true at its end.
	/// </summary>
	bool  rectsRegistrados = false;
	ParticleEmitter  particleHp;
	ParticleEmitter  particleDmg;
	ParticleEmitter  particleLevelUp;
	float  timeLevelUpFxStart = 0f;
	Transform  tigerGo;
	
	Texture2D  textureLvlup;
	Texture2D  texturelvlUpBG;
	/// <summary>
	/// Kept apart from rectsRegistrados because the distribute button comes and goes:
	/// CheckDistribuir unregisters it and clears this flag.
	/// </summary>
	bool  rectDistribuirRegistrado = false;
	Rect  rectdistribuir;
	TDistribuiPts  distribuiObj;
	int  tipCorrente = 1;
	
	Texture2D  textureMiniMapBtn;
	Texture2D  textureMiniMap;
	Texture2D  textureMiniPlayer;
	Vector2  miniMapSize;
	bool  showMiniMap = false;
	Rect  recMiniMapBtn;
	float  pixelPerUnit;
	Vector3  npcPos;
	Vector2  npcMiniPos;
	
	Texture2D 	textureCoins;
	AudioClip  audioElixirHP;
	AudioClip  audioElixirShot;
	AudioClip  audioMorte;
	AudioClip  audioLevelUp;
	
	Texture2D 	textPnlBG;
	bool  showConfirmaMenu = false;
	/// <summary>
	/// Time.time when the confirmation box opened; OnGUI closes it 10 seconds later.
	/// </summary>
	float  showConfirmaTime;
	Rect  rectMenu;
	
	public GUISkin customSkin;	
	public GUISkin customSkin22;	
	public GUISkin customSkin32;	
	Texture2D  tip01;
	Texture2D  tip02;
	Texture2D  tip03;
	Texture2D  seta;
	Rect  rectTip;	
	public GUISkin skinVazio;
	
	/// <summary>
	/// Bots skip all of this, so they get no particles, sounds, minimap data or TDistribuiPts.
	/// Particle emitters start switched off, and the potion and level-up code turns them on.
	/// </summary>
	void  Start (){
		rectsRegistrados=false;
		if(!isBot){
			Transform gfxGO = transform.FindChild("Graphics");
			if(gfxGO!=null){
				Transform partGO = gfxGO.FindChild("Particle healing");
				if(partGO!=null){
					particleHp = partGO.particleEmitter;
				}
				partGO = gfxGO.FindChild("Particle power");
				if(partGO!=null){
					particleDmg = partGO.particleEmitter;
				}
				partGO = gfxGO.FindChild("Particle Lvlup");
				if(partGO!=null){
					particleLevelUp = partGO.particleEmitter;
				}
			}
			if(particleHp!=null)
				particleHp.emit = false;
			if(particleDmg!=null)
				particleDmg.emit = false;
			if(particleLevelUp!=null)
				particleLevelUp.emit = false;
			
			distribuiObj = new TDistribuiPts(this);
			miniMapSize = TGameManager.instance.GetMiniMapSize();
			textureMiniMap = TGameManager.instance.GetMiniMapTexture();
			pixelPerUnit = TGameManager.instance.GetPixelsPerUnit();
			npcPos = TGameManager.instance.GetNPCPos();
			npcMiniPos = TGameManager.instance.GetNPCMiniMapPos();
			textureMiniPlayer = Resources.Load("Textures/player_sign",typeof(Texture2D)) as Texture2D;
			textureCoins = Resources.Load("Textures/coins",typeof(Texture2D)) as Texture2D;
			textPnlBG = Resources.Load("Textures/Invent3",typeof(Texture2D)) as Texture2D;
			audioElixirHP = Resources.Load("Sons/healing",typeof(AudioClip)) as AudioClip;
			audioElixirShot = audioElixirHP;
			audioMorte = Resources.Load("Sons/morte_player",typeof(AudioClip)) as AudioClip;
			audioLevelUp = Resources.Load("Sons/lvlup",typeof(AudioClip)) as AudioClip;
			
			// The "tipshow" key shows tips only on the first run; its value is never read, only
			// its presence.
			if(!PlayerPrefs.HasKey("tipshow")){
				TGameManager.instance.showTip = true;
				PlayerPrefs.SetInt("tipshow",1);
			}else{
				TGameManager.instance.showTip = false;;
			}			
			seta = Resources.Load("Textures/Seta",typeof(Texture2D)) as Texture2D;
		}
	}
	
	
	/// <summary>
	/// Regeneration, input and potion updates all stop once isDead is set. The level-up particles
	/// are turned off 1.5 seconds after LevelUp started them.
	/// </summary>
	void  Update (){
		if(!isDead){
			vida += vidaRecuperacao * Time.deltaTime * 0.8f;
			if(vida > vidaPontos){
				vida = vidaPontos;
			}
			
			//inputs
			if(!isBot){
				// Taps are only handled while the HUD state (1) is active; guiStatus 7 is the
				// point distribution screen.
				if(TGameManager.instance.guiStatus==1){
					ClickOuToch();	
                }
				UpdatePocoes();	
			}
			
			if(particleLevelUp!=null && particleLevelUp.emit){
				if(Time.time>timeLevelUpFxStart+1.5f){
					particleLevelUp.emit = false;
				}
			}
		}
	}
	
	
	/// <summary>
	/// The skin is picked before the bot check so every instance sets GUI.skin. State 7 draws only
	/// the distribution screen, and anything other than 1 draws nothing else.
	/// </summary>
	void  OnGUI (){
		if(TGameManager.instance.isIpad3){
			GUI.skin = customSkin32;
		}else if(TGameManager.instance.isRetina){
			GUI.skin = customSkin22;		
		}else{
			GUI.skin = customSkin;
		}
		
		if(isBot){
			return;
		}
		
		if(TGameManager.instance.guiStatus==7){
			DistruibuirPtsGUI();
			return;
		}
		// Dropping the background whenever the distribution screen is not showing makes
		// DistruibuirPtsGUI load it again the next time it opens.
		texturelvlUpBG = null;
		
		if(TGameManager.instance.guiStatus!=1){
			return;
		}
		
		float x = 0f;
		float y = 0f;
		// Bar geometry is a fraction of the status panel area. On a 1024x768 screen wi is about
		// 378 and he about 128, so both bars start near x 203, and a full bar is about 170 wide at
		// y 15 (HP) and y 37 (XP).
		float wi = Screen.width*0.3691f;
		float he = Screen.height*0.1667f;
		float ibx = x + 0.537f * wi;
		float iby = y + 0.1172f * he;
		float iwx = 0.4497f * wi;
		float ihx = 0.1094f * he;
		float iby2 = y + 0.2891f * he;

		// Progress within the current level. At nivel 2, xpBase is 150 and xpToNext is 308, so
		// xpCorrente 200 fills 50/158, about 32% of the bar.
		float xpBas = xpCorrente-xpBase;
		float xpTot = xpToNext-xpBase;
		
		//se morreu
		if(isDead){
			wi = Screen.width*0.3f;
			he = Screen.height*0.1f;
			if(GUI.Button(new Rect((Screen.width-wi)/2,((Screen.height-he)/2)-Screen.height*0.2f,wi,he),"Continue Playing")){
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("Scena_load");
			}
			return;
		}
				
		//se matou o boss vai para cena final
		if(TGameManager.instance.matouBoss && Time.time>TGameManager.instance.matouBossTime+6f){
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("Scena_final");
		}
		
		
		//load texture
		if(textureStatus==null){
			textureStatus = Resources.Load("Textures/statusBG",typeof(Texture2D)) as Texture2D;
		}
		if(textureHP==null){
			textureHP = Resources.Load("Textures/bar1",typeof(Texture2D)) as Texture2D;
		}
		if(textureXP==null){
			textureXP = Resources.Load("Textures/bar2",typeof(Texture2D)) as Texture2D;
		}
		
		//status
		Rect rectDest;
		if(!showMiniMap){
			if(textureStatus != null){
				rectDest = new Rect(x,y,wi,he);
				TGameManager.instance.rectPanel = rectDest;
			}		
			
			//HP
			if(textureHP){
				// Width is proportional to vida/vidaPontos, from 0 up to the full iwx.
				GUI.DrawTexture(new Rect(ibx,iby,(vida/vidaPontos)*iwx,ihx),textureHP);
			}
			if(textureXP && xpBas>0){
				GUI.DrawTexture(new Rect(ibx,iby2,(xpBas/xpTot)*iwx,ihx),textureXP);
			}
			
			rectDest = new Rect(Screen.width*0.12f,Screen.height*0.078f,Screen.width*0.2f,32f);
			GUI.Label(rectDest,"Lvl: "+nivel.ToString());
		}
		
		//pocoes
		if(texturePocaoHP==null){
			texturePocaoHP = Resources.Load("Textures/elixir01",typeof(Texture2D)) as Texture2D;
		}
		if(texturePocaoDmg==null){
			texturePocaoDmg = Resources.Load("Textures/elixir02",typeof(Texture2D)) as Texture2D;
		}
		
		wi = Screen.width * 0.123f;
		he = Screen.height * 0.125f;
		x = Screen.width - wi + Screen.width *0.01f;
		y = 0f;
		
		// Potion slots stack down the right edge below one empty slot height: the damage potion
		// first, then health. Each rect is stored on its item so CheckPocao can hit-test it.
		y += he + 4f;
		rectDest = new Rect(x,y,wi,he);
		TGameManager.instance.itemPocaoDmg.rect = rectDest;
		if(!rectsRegistrados){
			SendMessage("RegisterGUIRect",rectDest,SendMessageOptions.DontRequireReceiver);
		}
		
		if(texturePocaoDmg!=null){
			GUI.Label(new Rect(x+wi*0.05f,y+he*0.20f,wi,he),TGameManager.instance.itemPocaoDmg.qtd.ToString());
		}
		
		y += he + 4f;
		rectDest = new Rect(x,y,wi,he);
		TGameManager.instance.itemPocaoHp.rect = rectDest;
		if(!rectsRegistrados){
			SendMessage("RegisterGUIRect",rectDest,SendMessageOptions.DontRequireReceiver);
		}
		
		GUI.Label(new Rect(x+wi*0.05f,y+he*0.25f,wi,he),TGameManager.instance.itemPocaoHp.qtd.ToString());
		
		//distribuir
		if(ptsDestribuir>0){
			if(textureLvlup==null){
				textureLvlup = Resources.Load("Textures/lvlup",typeof(Texture2D)) as Texture2D;
			}
			
			if(textureLvlup!=null){
				y = miniMapSize.y + 8f;
				x = 6f;
				wi = Screen.width*0.0742f;
				he = Screen.height*0.09f;
				rectdistribuir = new Rect(x,y,wi,he);
				GUI.DrawTexture(rectdistribuir,textureLvlup);
				
				if(!rectDistribuirRegistrado){
					rectDistribuirRegistrado = true;
					SendMessage("RegisterGUIRect",rectdistribuir,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
	//minimap
		if(textureMiniMapBtn==null){
			textureMiniMapBtn = Resources.Load("Textures/map_bt",typeof(Texture2D)) as Texture2D;
		}
		
		if(textureMiniMapBtn!=null){
			// The minimap button rect is only registered and hit-tested; CheckMiniMapBtn toggles
			// showMiniMap from it.
			y = 2;
			x = miniMapSize.x + Screen.width*0.16f;
			wi = Screen.width*0.13f;
			he = Screen.height*0.09f;
			recMiniMapBtn = new Rect(x,y,wi,he);
			if(!rectsRegistrados){
				SendMessage("RegisterGUIRect",recMiniMapBtn,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The player marker is centred on the position GetPosInMiniMap returns, and rectPanel is
		// overwritten with the marker rect.
		if(showMiniMap){
			x = 0f;
			y = 0f;
			wi = miniMapSize.x;
			he = miniMapSize.y;
			rectDest = new Rect(x,y,wi,he);
			
			if(textureMiniMap){
				GUI.DrawTexture(rectDest,textureMiniMap);
			}
			
			if(textureMiniPlayer){
				Vector2 miniPos = TGameManager.instance.GetPosInMiniMap(transform.position,npcPos,npcMiniPos,pixelPerUnit);
				x = miniPos.x;
				y = miniPos.y;
				wi = Screen.width * 0.0313f;
				he = Screen.height * 0.0404f;
				x -= (wi/2f);
				y -= (he/2f);
				rectDest = new Rect(x,y,wi,he);
				GUI.DrawTexture(rectDest,textureMiniPlayer);
				TGameManager.instance.rectPanel = rectDest;
			}
		}
		
		//coins
		if(textureCoins!=null){
			y = 2;
			x = miniMapSize.x + 12 + Screen.width*0.0742f;
			wi = Screen.width*0.1699f;
			he = Screen.height * 0.0729f;
			rectDest = new Rect(x,y,wi,he);
			
			GUI.Label(new Rect(x-Screen.width*0.04f,y+Screen.height*0.01f,wi-(wi*0.34f),he),inventario.grana.ToString());
			
			if(!rectsRegistrados){
				SendMessage("RegisterGUIRect",rectDest,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		//menu
		if(!showConfirmaMenu){
			y = 2f;
			x = miniMapSize.x + 12 + Screen.width*0.0742f + .37f*Screen.width;
			wi = Screen.width*0.14f;
			he = Screen.height*0.07f;
			rectMenu = new Rect(x,y,wi,he);
			
			y+=(he + 4);
			rectTip = new Rect(x,y,wi,he);
			if(!rectsRegistrados){
				SendMessage("RegisterGUIRect",rectMenu,SendMessageOptions.DontRequireReceiver);
				SendMessage("RegisterGUIRect",rectTip,SendMessageOptions.DontRequireReceiver);
			}
		}else if(Time.time>showConfirmaTime+10f){
			showConfirmaMenu = false;
		}else{
			wi = Screen.width*0.5f;
			he = Screen.height*0.25f;
			x = (Screen.width-wi)/2;
			y = (Screen.height-he)/2;
			
			rectDest = new Rect(x,y,wi,he+(8f));
			if(textPnlBG){
				GUI.DrawTexture(rectDest,textPnlBG);
			}
			GUI.Label(new Rect(Screen.width*0.42f,Screen.height*0.4f,Screen.width*0.2f,Screen.height* 0.1f),"Confirm ?");
			
			rectDest = new Rect(Screen.width*0.3f,Screen.height*0.5f,Screen.width*0.15f,Screen.height*0.08f);
			if(GUI.Button(rectDest,"No")){
				showConfirmaMenu = false;;
			}
			
			rectDest = new Rect(Screen.width*0.54f,Screen.height*0.5f,Screen.width*0.15f,Screen.height*0.08f);
			if(GUI.Button(rectDest,"Yes")){
				Application.LoadLevel("Scena_menu");
			}
		}
		
		// Damage messages queued by ApplayDano through AddMsg are processed here, once per HUD
		// pass.
		TGameManager.instance.ProcessMsgs();
		
		rectsRegistrados=true;
	}

	
	/////////private////
	void DistruibuirPtsGUI(){
		if(ptsDestribuir>0){
			if(texturelvlUpBG==null){
				texturelvlUpBG = Resources.Load("Textures/lvlupBG",typeof(Texture2D)) as Texture2D;
			}
			if(texturelvlUpBG!=null){
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),texturelvlUpBG);
			}
			
			distribuiObj.DoGUI();
		}
	}
		
	/// <summary>
	/// Unity reports mouse and touch positions with y up from the bottom, while GUI rects use y
	/// down from the top, so y is flipped before any hit test. Every new touch runs all four
	/// checks.
	/// </summary>
	void ClickOuToch(){
		Vector2 mPos;
		if(!Input.multiTouchEnabled){
			if(Input.GetMouseButtonDown(0)){
				mPos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
				CheckPocao(mPos);
				CheckDistribuir(mPos);
				CheckMiniMapBtn(mPos);
				CheckMenu(mPos);
			}
		}else{
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began){
					mPos = new Vector2(touch.position.x,Screen.height-touch.position.y);
					CheckPocao(mPos);
					CheckDistribuir(mPos);
					CheckMiniMapBtn(mPos);
					CheckMenu(mPos);
				}//if began
			}//foreach
		}
	}
	
	
	void CheckMenu(Vector2 aPos){
		if(new Rect(rectMenu).Contains(aPos)){
			showConfirmaMenu = true;
			showConfirmaTime = Time.time;
		}
	}
	
	/// <summary>
	/// Switching guiStatus to 7 stops HUD drawing and tap handling, and ResetValues prepares the
	/// distribution screen before it is drawn.
	/// </summary>
	void CheckDistribuir(Vector2 aPos){
		if(ptsDestribuir>0 && new Rect(rectdistribuir).Contains(aPos)){
			TGameManager.instance.guiStatus = 7;
			distribuiObj.ResetValues();
			SendMessage("UnRegisterGUIRect",rectdistribuir,SendMessageOptions.DontRequireReceiver);
			rectDistribuirRegistrado = false;
		}				
	}
	
	/// <summary>
	/// While the minimap is shown, the status bars and level label are hidden.
	/// </summary>
	void CheckMiniMapBtn(Vector2 aPos){
		if(new Rect(recMiniMapBtn).Contains(aPos)){
			showMiniMap = !showMiniMap;
		}
	}
	
	/// <summary>
	/// Health is tested first and returns, so a tap can use at most one potion. Slots with zero
	/// potions are ignored.
	/// </summary>
	void CheckPocao(Vector2 aPos){
		if(TGameManager.instance.itemPocaoHp.qtd>0){
			if(new Rect(TGameManager.instance.itemPocaoHp.rect).Contains(aPos)){
				AtivarPocaoHp();
				return;
			}
		}
		
		if(TGameManager.instance.itemPocaoDmg.qtd>0){
			if(new Rect(TGameManager.instance.itemPocaoDmg.rect).Contains(aPos)){
				AtivarPocaoDmg();
				return;
			}
		}
	}
	
	/// <summary>
	/// Does nothing while a health potion is already active, so a second tap does not use another
	/// one. The lowered count and the start time are saved through the item.
	/// </summary>
	void AtivarPocaoHp(){
		if(!TGameManager.instance.itemPocaoHp.ativo){
			TGameManager.instance.itemPocaoHp.qtd--;
			TGameManager.instance.itemPocaoHp.timeStart = Time.time;
			TGameManager.instance.itemPocaoHp.ativo = true;
			TGameManager.instance.itemPocaoHp.Save();
			if(particleHp!=null)
				particleHp.emit = true;
			PlaySound(audioElixirHP);
		}
	}
	
	void AtivarPocaoDmg(){
		if(!TGameManager.instance.itemPocaoDmg.ativo){
			TGameManager.instance.itemPocaoDmg.qtd--;
			TGameManager.instance.itemPocaoDmg.timeStart = Time.time;
			TGameManager.instance.itemPocaoDmg.ativo = true;
			TGameManager.instance.itemPocaoDmg.Save();
			if(particleDmg!=null)
				particleDmg.emit = true;
			PlaySound(audioElixirShot);
		}
	}
	
	/// <summary>
	/// Healing runs every frame while the potion is active. A random 0..24 (the upper bound is
	/// exclusive) is added to vidaPorSegundoBase and scaled by deltaTime, then converted against
	/// vidaPontos, floored to whole points and kept at no less than 1.
	/// </summary>
	void UpdatePocoes(){
		float val;
		if(TGameManager.instance.itemPocaoHp.ativo){
			TGameManager.instance.itemPocaoHp.vidaPorSegundoRnd = Random.Range(0,25);
			val = TGameManager.instance.itemPocaoHp.vidaPorSegundoRnd;
			val += TGameManager.instance.itemPocaoHp.vidaPorSegundoBase;
			val *= Time.deltaTime;
			val = TUtil.GetValorFromPercent(vidaPontos,val);
			val = GetValueRound(val,1f);
			// Because of this floor of 1 point per frame, the smallest heal per second grows with
			// the frame rate.
			if(val<1) val = 1;
			vida += val;
			if(vida>vidaPontos){
				vida = vidaPontos;
			}
			if(Time.time>TGameManager.instance.itemPocaoHp.timeStart+TGameManager.instance.itemPocaoHp.duracao){
				TGameManager.instance.itemPocaoHp.ativo = false;
				if(particleHp!=null)
					particleHp.emit = false;
			}
		}
		
		// Only the expiry of the damage potion is handled here.
		if(TGameManager.instance.itemPocaoDmg.ativo){
			if(Time.time>TGameManager.instance.itemPocaoDmg.timeStart+TGameManager.instance.itemPocaoDmg.duracao){
				TGameManager.instance.itemPocaoDmg.ativo = false;
				if(particleDmg!=null)
					particleDmg.emit = false;
			}
		}
	}
	
	//calcula todos atributos do personagem a partir dos atributos primários: força, constituição, destreza, agilidade, inteligencia e mentalidade.
	//aSetVida se deve desfazer as alterações de vida na ultima chamada de calculaAttributos
	public void   calculaAttributos(bool aSetVida){
		// Item bonuses are rebuilt from itensEmUso. For tipoIncrease 1 they are added flat;
		// otherwise they are a percentage of the base attribute (not the already-boosted one),
		// truncated to int.
		if(inventario==null){
			inventario = GetComponent(typeof(TInventario)) as TInventario;
		}
		
		//attr from itens
		forcaPlus = constituicaoPlus = agilidadePlus = dextrezaPlus = inteligenciaPlus = mentalidadePlus = 0;
		if(inventario!=null){
			foreach(TItem it in inventario.itensEmUso){
				if(it.allAttrPlus>0){
					if(it.tipoIncrease==1){
						forcaPlus += it.allAttrPlus;
						constituicaoPlus += it.allAttrPlus;
						agilidadePlus += it.allAttrPlus;
						dextrezaPlus += it.allAttrPlus;
						inteligenciaPlus += it.allAttrPlus;
						mentalidadePlus += it.allAttrPlus;
					}else{
						forcaPlus += (int)TUtil.GetValorFromPercent(forca,it.allAttrPlus);
						constituicaoPlus += (int)TUtil.GetValorFromPercent(constituicao,it.allAttrPlus);
						agilidadePlus += (int)TUtil.GetValorFromPercent(agilidade,it.allAttrPlus);
						dextrezaPlus += (int)TUtil.GetValorFromPercent(dextreza,it.allAttrPlus);
						inteligenciaPlus += (int)TUtil.GetValorFromPercent(inteligencia,it.allAttrPlus);
						mentalidadePlus += (int)TUtil.GetValorFromPercent(mentalidade,it.allAttrPlus);
					}
				}
			}
		}
		
		//calc
		var f = forca+forcaPlus;
		var c = constituicao+constituicaoPlus;
		var a = agilidade+agilidadePlus;
		var d = dextreza+dextrezaPlus;
		var i = inteligencia+inteligenciaPlus;
		var m = mentalidade+mentalidadePlus;
		float val;		
		// Worked example with all six totals at 10 for the player: 7+3=10, then 20+10+(10/3)^2 is
		// about 41.1, which floors to 40 and becomes 140 with the player bonus.
		val = f * 0.7f + c * 0.3f;
		val = 20 + val + (val/3)*(val/3);
		vidaPontos = GetValueRound(val,5);
		if(!isBot)
			vidaPontos += 100;
		
		// With c 10 this gives (20+10+4)*0.01=0.34, which floors to a multiple of 0.2, so 0.2.
		val = (20 + c + (c/5f)*(c/5f))*0.01f;
		vidaRecuperacao = GetValueRound(val,0.2f);
		
		val = f*0.5f +a*0.1f + d*0.4f;
		// With the example totals, val is 10, so 5+10+0.51 floors to 14.
		val = 5 + val + (val/14)*(val/14);
		danoFisico = GetValueRound(val,2);
		
		val = a*0.8f + d*0.2f;
		// This value is not rounded. With the example totals, 270/300=0.9, which becomes 1.025 at
		// nivel 1.
		val = (val + 260)/300;
		var lvlFactor = nivel;
		val = val + lvlFactor*0.025f + 0.1f;
		ataqueRateFisico = val;
		
		val =f*0.6f + d*0.4f;
		val = (20+val+(val/5)*(val/5))*0.1f;
		defesaFisico = GetValueRound(val,2);
		
		val = a;
		val = (a+250f)/250f;
		val *= 0.4f;
		val = val + lvlFactor*0.005f + 0.1f;
		// With a 10 at nivel 1, 1.04*0.4+0.005+0.1=0.521 floors to 0.5 and doubles to 1.0.
		velocidade = GetValueRound(val,0.1f) * 2;
		
		val = i*0.7f + m*0.3f;
		val = 5 + val + (val/12)*(val/12);
		danoMagico = GetValueRound(val,2);
		
		val = i*0.3f + m*0.7f;
		// This falls as intelligence and mentality rise. With both at 10, 0.6+250/100=3.1 floors
		// to a multiple of 0.2, so 3.0.
		val = 0.6f + (260-val)/100;
		ataqueRateMagico = GetValueRound(val,0.2f);
		
		val = i*0.4f + m*0.6f;
		val = (20+val+(val/5)*(val/5))*0.1f;
		defesaMagico = GetValueRound(val,2);
		
		// The experience this character is worth is derived from maximum health: 140 gives 196.
		// Flooring to 2 and then 1 leaves an even whole number.
		val = vidaPontos * 1.4f;
		val = GetValueRound(val,2);
		xp = GetValueRound(val,1);
		
		xpToNext = GetXPBase(nivel);
		xpBase = GetXPInicial(nivel);
		
		//attr itens
		if(inventario!=null){
			foreach(TItem it in inventario.itensEmUso){
				if(it.tipoIncrease==1){
					defesaFisico += it.defesaFisicoPlus;
					defesaMagico += it.defesaMagicoPlus;
					danoFisico += it.danoFisicoPlus;
					danoMagico += it.danoMagicoPlus;
					ataqueRateFisico += it.attackRatePlus;
				}else{
					defesaFisico += TUtil.GetValorFromPercent(defesaFisico,it.defesaFisicoPlus);
					defesaMagico += TUtil.GetValorFromPercent(defesaMagico,it.defesaMagicoPlus);
					danoFisico += TUtil.GetValorFromPercent(danoFisico,it.danoFisicoPlus);
					danoMagico += TUtil.GetValorFromPercent(danoMagico,it.danoMagicoPlus);
					ataqueRateFisico += TUtil.GetValorFromPercent(ataqueRateFisico,it.attackRatePlus);
				}
			}
		}
		
		// With false, current vida is kept, and Update trims it if it is above the new maximum.
		if(aSetVida){
			vida = vidaPontos;
		}
	}//method
	
	/// <summary>
	/// Floors to a multiple of aBase: (15.51, 2) gives 14 and (0.521, 0.1) gives 0.5. Negative
	/// values move away from zero, so (-1.5, 1) gives -2.
	/// </summary>
	float GetValueRound(float aValor,float aBase){
		float d = Mathf.Floor(aValor / aBase);
		d *= aBase;
		return d;
	}
	
	//xp necessária para chegar no prox nivel
	int GetXPBase(int aNivel){
		int retVal = 0;
		// 100+50n^2+n^3 in int arithmetic, then floored to even: level 1 gives 151, which becomes
		// 150; level 2 gives 308; level 3 gives 577, which becomes 576; level 10 gives 6100.
		float fl = 100 + (aNivel*aNivel) *50 + (aNivel*aNivel*aNivel);
		fl = GetValueRound(fl,2);
		retVal = (int)GetValueRound(fl,1);
		return retVal;
	}
	
	int GetXPInicial(int aNivel){
		// Level 1 and below start from 0 experience; higher levels start at the threshold of the
		// level before.
		if(aNivel<=1){
			return 0;
		}
	
		int retVal = 0;
		float fl = GetXPBase(aNivel-1);
		retVal = (int)GetValueRound(fl,1);
		return retVal;
	}
	
	//levels
	//-------------------------------------
	public void SetLevel(int aLevel,bool aFisico){
		nivel = aLevel;
		forca = aLevel*4 + Random.Range(0, aLevel);
		constituicao = aLevel*4 + Random.Range(0, aLevel);
		dextreza = aLevel*4 + Random.Range(0, aLevel);
		agilidade = aLevel*4 + Random.Range(0, aLevel);
		inteligencia = aLevel*4 + Random.Range(0, aLevel);
		mentalidade = aLevel*4 + Random.Range(0, aLevel);
		int rnd;
		int i = 0;
		for(i=0; i<aLevel * 2;i++){
			if(aFisico){
				rnd = Random.Range(0,4);
				if(rnd==0){
					forca ++;
				}else if(rnd==1){
					constituicao ++;
				}else if(rnd==2){
					dextreza ++;
				}else if(rnd==3){
					agilidade ++;
				}
			}else{
				rnd = Random.Range(0,2);
				if(rnd==0){
					inteligencia ++;
				}else if(rnd==1){
					mentalidade ++;
				}
			}
		}
		
		calculaAttributos(true);
		xpCorrente = GetXPInicial(nivel);
	}
	
	public void LevelUp(){
		// At NIVEL_MAX nothing changes, so points and attributes stop growing.
		if(nivel>=NIVEL_MAX) return;
		
		nivel ++;
		ptsDestribuir += 3;
		
		//auto distribui
		forca += (4+Random.Range(0,2));
		constituicao += (4+Random.Range(0,2));
		dextreza += (4+Random.Range(0,2));
		agilidade += (4+Random.Range(0,2));
		inteligencia += (4+Random.Range(0,2));
		mentalidade += (4+Random.Range(0,2));
		
		// Save runs before the rebuild; it stores only primary values, so the order does not
		// change what is written.
		Save();
		// False keeps current health instead of refilling it.
		calculaAttributos(false);
		
		if(tigerGo==null){
			tigerGo = transform.FindChild("player3d");
		}
		// Attack animations play at ataqueRateFisico speed, so a faster rate shortens the clip
		// length stored in ataqueRateFisicoLen.
		if(tigerGo!=null){
			tigerGo.animation["atack1"].speed = ataqueRateFisico;
			tigerGo.animation["atack2"].speed = ataqueRateFisico;
			ataqueRateFisicoLen = tigerGo.animation["atack1"].length;
		}
		
		if(particleLevelUp!=null){
			particleLevelUp.emit = true;
			timeLevelUpFxStart = Time.time;
		}
		
		PlaySound(audioLevelUp);
	}
	
	public void ApplayItem (){
	
	}	
	
	/// <summary>
	/// Returns true only when "nivel" exists; each other key is read on its own and missing ones
	/// leave their field unchanged. Derived stats are not rebuilt here.
	/// </summary>
	public bool Load(){
		bool retVal = false;
		if(PlayerPrefs.HasKey("nivel")){
			retVal = true;
			nivel = PlayerPrefs.GetInt("nivel");
		}	
		if(PlayerPrefs.HasKey("xpCorrente")){
			xpCorrente = PlayerPrefs.GetFloat("xpCorrente");
		}			
		if(PlayerPrefs.HasKey("ptsDestribuir")){
			ptsDestribuir = PlayerPrefs.GetInt("ptsDestribuir");
		}	
		if(PlayerPrefs.HasKey("forca")){
			forca = PlayerPrefs.GetInt("forca");
		}
		if(PlayerPrefs.HasKey("constituicao")){
			constituicao = PlayerPrefs.GetInt("constituicao");
		}
		if(PlayerPrefs.HasKey("dextreza")){
			dextreza = PlayerPrefs.GetInt("dextreza");
		}
		if(PlayerPrefs.HasKey("agilidade")){
			agilidade = PlayerPrefs.GetInt("agilidade");
		}
		if(PlayerPrefs.HasKey("inteligencia")){
			inteligencia = PlayerPrefs.GetInt("inteligencia");
		}
		if(PlayerPrefs.HasKey("mentalidade")){
			mentalidade = PlayerPrefs.GetInt("mentalidade");
		}
		
		return retVal;
	}	
	
	/// <summary>
	/// Only level, experience, points and the six primaries are stored; bonuses and derived stats
	/// come back through calculaAttributos.
	/// </summary>
	public void Save(){
		PlayerPrefs.SetInt("nivel",nivel);
		PlayerPrefs.SetFloat("xpCorrente",xpCorrente);
		PlayerPrefs.SetInt("ptsDestribuir",ptsDestribuir);
		PlayerPrefs.SetInt("forca",forca);
		PlayerPrefs.SetInt("constituicao",constituicao);
		PlayerPrefs.SetInt("dextreza",dextreza);
		PlayerPrefs.SetInt("agilidade",agilidade);
		PlayerPrefs.SetInt("inteligencia",inteligencia);
		PlayerPrefs.SetInt("mentalidade",mentalidade);
	}
	
	/// <summary>
	/// Physical damage is applied first, then magical. Each hit adds a random 0..19 (physical) or
	/// 0..29 (magical) through GetValorFromPercent, subtracts the matching defence and never goes
	/// below 1. The hit that brings vida to 0 returns true at once, so a physical kill skips the
	/// magical part.
	/// </summary>
	public bool ApplayDano(int aDanoFisico,int aDanoMagico){
		float rnd, dano, defesa, danoTot, grana;
		// Progress into the current level, measured before any damage; the death penalty is taken
		// from this.
		float xpNivel = xpCorrente - GetXPInicial(nivel);
		if(inventario==null){
			inventario = GetComponent(typeof(TInventario)) as TInventario;
		}
		// The message type passed to AddMsg tells bot damage (1) apart from player damage (2).
		int tipoMsg = isBot ? 1 : 2;
		
		//calc dano fisico
		if(aDanoFisico>0){
			//aplica dano
			rnd = Random.Range(0,20);  
			dano = aDanoFisico + TUtil.GetValorFromPercent(aDanoFisico,rnd);
			defesa = defesaFisico;
			danoTot = dano - defesa;
			if(danoTot<1) danoTot = 1;
			TGameManager.instance.AddMsg(tipoMsg,(int)danoTot);
			vida -= danoTot;
			
			if(vida<=0){
				vida=0;
				isDead = true;
				if(isBoss){
					TGameManager.instance.matouBoss = true;
					TGameManager.instance.matouBossTime = Time.time;
				}
				deadTime = Time.time;
				
				if(inventario!=null){
					// The penalty applies only above level 2 with some progress into the level.
					// Experience loses the 25 share of that progress, clamped at 0, and coins lose
					// a random 5..14 share.
					if(xpNivel>0 && nivel>2){
						xpNivel = TUtil.GetValorFromPercent(xpNivel,25f);
						xpCorrente -= xpNivel;
						if(xpCorrente<0) xpCorrente = 0;
						grana = inventario.grana;
						grana -= TUtil.GetValorFromPercent(grana,Random.Range(5,15));
						inventario.grana = (int)grana;
					}
					inventario.Save(null,null);
					Save();
				}
				
				PlaySound(audioMorte);
				return true;
			}
		}
		
		//calc dano magico
		if(aDanoMagico>0){
			//aplica dano
			rnd = Random.Range(0,30);  
			dano = aDanoMagico + TUtil.GetValorFromPercent(aDanoMagico,rnd);
			defesa = defesaMagico;
			danoTot = dano - defesa;
			if(danoTot<1) danoTot = 1;
			TGameManager.instance.AddMsg(tipoMsg,(int)danoTot);
			vida -= danoTot;
			if(vida<=0){
				vida=0;
				isDead = true;
				if(isBoss){
					TGameManager.instance.matouBoss = true;
					TGameManager.instance.matouBossTime = Time.time;
				}				
				deadTime = Time.time;
				if(inventario!=null){
					if(xpNivel>0 && nivel>2){
						xpNivel = TUtil.GetValorFromPercent(xpNivel,25f);
						xpCorrente -= xpNivel;
						if(xpCorrente<0) xpCorrente = 0;
						grana = inventario.grana;
						grana -= TUtil.GetValorFromPercent(grana,Random.Range(5,15));
						inventario.grana = (int)grana;
					}
					inventario.Save(null,null);
					Save();
				}
				
				PlaySound(audioMorte);
				return true;
			}
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Experience is scaled by GetFatorXp and coins by coinsBotFator, both truncated to int. One
	/// call raises at most one level, even when the gain passes several thresholds.
	/// </summary>
	public void ApplayXP(int aXP,int aGranaDistribuida){
		//applay fator xp
		float val = aXP;
		val *= GetFatorXp();
		aXP = (int)val;
		
		val = aGranaDistribuida;
		val *= TGameManager.instance.coinsBotFator;
		aGranaDistribuida = (int)val;
	
		if(nivel<NIVEL_MAX){
			xpCorrente += aXP;
			if(xpCorrente>=xpToNext){
				LevelUp();
			}else{
				// Without a level-up, only xpCorrente is written; LevelUp saves everything itself.
				PlayerPrefs.SetFloat("xpCorrente",xpCorrente);
			}
		}
		
		if(inventario==null){
			inventario = GetComponent<TInventario>();
		}
		// Coins are added even at NIVEL_MAX, where experience no longer counts.
		inventario.grana += aGranaDistribuida;
		inventario.Save(null,null);
	}
		
	////private
	float GetFatorXp(){
		
		var qualNivelAplicar = nivel;
		if(qualNivelAplicar > NIVEL_MAX_FATOR_XP){
			qualNivelAplicar = NIVEL_MAX_FATOR_XP;
		}
			
		var nivelPlayer = 27-qualNivelAplicar;
		float fatorMax = TGameManager.instance.xpBotFatorMax - TGameManager.instance.xpBotFator;
		var tot = fatorMax/50;
		var fator = TGameManager.instance.xpBotFator + (tot*nivelPlayer);
		
		return fator;
	}
	
	/// <summary>
	/// Returns quietly when the clip or the AudioSource is missing; otherwise it replaces whatever
	/// clip was playing.
	/// </summary>
	void PlaySound (AudioClip aClip){
		if(aClip==null) return;
	
		if(audio==null) return;
	
		audio.clip = aClip;
		audio.Play();
	}
	
}//class
