/*
 * Keeps one scene-surviving component holding the power and item lists, the selected power, the
 * open window code in guiStatus, tuning values, a timed message queue and minimap math. Initialize
 * must run before the power and item accessors, since it fills both lists from TGameUtil and
 * selects the first power. The minimap helpers combine hard-coded per-scene marker pixels for an
 * NPC and a portal with those objects' world positions to get a pixels-per-unit scale, which
 * GetPosInMiniMap applies to any world point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TGameManager : MonoBehaviour
{
	/// <summary>
	/// Lists of TPoder and TItem, null until Initialize; the length getters return 0 while null.
	/// </summary>
	public ArrayList 	poderes;
	public ArrayList 	itens;
	
	TItem _itemPocaoHp;
	
	TItem _itemPocaoDmg;
	
	/// <summary>
	/// The setter clears the old power's selecionado flag before flagging the new one, so through
	/// this property one power is flagged at a time; value must be non-null.
	/// </summary>
	public TPoder		poderSelecionado 
	{
		get
		{
			return _poderSelecionado;
		}
		set
		{
			if (_poderSelecionado != null)
				_poderSelecionado.selecionado = false;
			_poderSelecionado = value;
			_poderSelecionado.selecionado = true;
		}
	}
	TPoder				_poderSelecionado;

	// 0:null  1:janela principal  2:janela abilidades  3:janela atributos  
	//4:janela items  5:janela distribuir pontos  6:janela craft
	public int			guiStatus;
	public bool movendo;
	public Rect rectPanel;
	public float xpBotFator;
	public float xpBotFatorMax;
	public float coinsBotFator;
	public float poder1DanoFator;
	public float granaBauLevel1;
	public float granaBauLevel2;
	public float granaBauLevel3;
	public float granaBauLevel4;
	public bool matouBoss;
	public float matouBossTime;
	public bool isRetina;
	public bool isIpad3;
	public bool showTip;
	
	//Dialog
	public bool npcAcionadoIsAncient;
	
	
	//=====================================================================
	static TGameManager s_instance = null;
	ArrayList msgs;
	
	void Awake()
	{
		// Surviving scene loads lets instance keep returning this same object instead of a new one
		// per scene.
		DontDestroyOnLoad(transform.gameObject);
		
	}
	
    /// <summary>
    /// Returns the cached object, else the first one found in the scene, else a new GameObject
    /// named TGameManager with this component added; in that last case the lists stay null until
    /// Initialize.
    /// </summary>
    public static TGameManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(TGameManager)) as TGameManager;
            }
            if (s_instance == null)
            {
                GameObject go = new GameObject("TGameManager");
                s_instance = go.AddComponent(typeof(TGameManager)) as TGameManager;
            }

            return s_instance;
        }
    }

    public void Initialize()
    {
	 	poderes = TGameUtil.CreatePoderes();
	 	itens = TGameUtil.CreateItens();
		poderSelecionado = poderes[0] as TPoder;
    }
	
	public TItem itemPocaoHp
	{
		get
		{
			// The first call scans itens for id 1 and caches the match; if there is none it
			// returns null and scans again next time.
			if (_itemPocaoHp != null)
			{
				return _itemPocaoHp;
			}

			foreach (TItem item in itens)
			{
				if (item.id == 1)
				{
					_itemPocaoHp = item;
					break;
				}
			}
			return _itemPocaoHp;
		}
		set
		{	
			_itemPocaoHp = value;
		}
	}
	
	public TItem itemPocaoDmg
	{
		get
		{
			if (_itemPocaoDmg != null)
			{
				return _itemPocaoDmg;
			}

			foreach (TItem item in itens)
			{
				if (item.id == 2)
				{
					_itemPocaoDmg = item;
					break;
				}
			}
			return _itemPocaoDmg;
		}
		set
		{	
			_itemPocaoDmg = value;
		}
	}
	
	
	/// <summary>
	/// poderes
	/// </summary>
	/// <returns>
	/// The poderes.
	/// </returns>
    public object[] GetPoderes()
    {
        return poderes.ToArray();
    }
	
	public int GetPodereslen()
	{
		if (poderes == null)
			return 0;
		return poderes.Count;
	}
	
	public TPoder GetPoder(int aIdx)
	{
		TPoder poderTmp = (TPoder)poderes[aIdx];
		return poderTmp;
	}
	
	public void SelecionaPrimeiroPoder()
	{
		poderSelecionado = (TPoder)poderes[0];
	}
	
	/// <summary>
	/// itens
	/// </summary>
	/// <returns>
	/// The itens.
	/// </returns>
    public int GetItenslen()
    {
		if (itens == null)
			return 0;
		return itens.Count;
    }
	
	public TItem GetItem(int aIdx)
	{
		TItem item = (TItem)itens[aIdx];
		return item;
	}
	
	public TItem GetItemById(int aId)
	{
		foreach (TItem item in itens)
		{
			if (item.id == aId) return item;
		}
		return null;
	}
	
	//retorna o Tex de mundo que aparece no miniMap
	public Texture2D GetMiniMapTexture()
	{
		Texture2D tx = null;
		string fileName = null;
		// Each known scene name maps to Resources/Textures/mini1 to mini4; any other scene yields
		// null.
		switch (Application.loadedLevelName)
		{
		case "Scena01":
			fileName = "mini1";
			break;
		case "Scena02":
			fileName = "mini2";
			break;
		case "Scena03":
			fileName = "mini3";
			break;
		case "Scena04":
			fileName = "mini4";
			break;
		}
		
		if (fileName != null)
			tx = Resources.Load("Textures/" + fileName, typeof(Texture2D)) as Texture2D;
		
		return tx;
	}
	
	public Vector2 GetMiniMapSize()
	{
		// The 390x289 minimap is laid out for a 1024x768 screen and scaled per axis, e.g. on
		// 2048x1536 it becomes about 780x578.
		Vector2 tam = new Vector2(390, 289);
		float w = (tam.x * 100) / 1024f;
		float h = (tam.y * 100) / 768f;
		tam.x = (w * Screen.width)/100;
		tam.y = (h * Screen.height)/100;
		return tam;
	}
	
	public Vector2 GetNPCMiniMapPos()
	{
		float npcX = 0;
		float npcY = 0;
		// Marker positions are pixels in the 390x289 reference map, turned into percentages and
		// rescaled to the current minimap size; on a 1024x768 screen Scena01 stays (112, 110).
		Vector2 size = new Vector2(390, 289);
		Vector2 mapMiniSize = GetMiniMapSize();
				
		Vector2 resp = new Vector2(0, 0);
		
		switch (Application.loadedLevelName)
		{
		case "Scena01":
			npcX = 112;
			npcY = 110;		
			break;
		case "Scena02":
			npcX = 69;
			npcY = 196;		
			break;
		case "Scena03":
			npcX = 206;
			npcY = 119;		
			break;
		case "Scena04":
			npcX = 195;
			npcY = 110;		
			break;
		}
		
		// An npcX of 0 marks an unmatched scene and gives (0, 0).
		if (npcX == 0) return resp;

		npcX = (npcX * 100) / size.x;
		npcY = (npcY * 100) / size.y;
		
		npcX = (npcX * mapMiniSize.x) / 100;
		npcY = (npcY * mapMiniSize.y) / 100;
		
		resp = new Vector2(npcX, npcY);
		return resp;
	}
	
	public Vector2 GetPortalMiniMapPos()
	{
		float npcX = 0;
		float npcY = 0;
		Vector2 size = new Vector2(390, 289);
		Vector2 mapMiniSize = GetMiniMapSize();
		
		Vector2 resp = new Vector2(0, 0);
		
		switch (Application.loadedLevelName)
		{
		case "Scena01":
			npcX = 340;
			npcY = 101;		
			break;
		case "Scena02":
			npcX = 326;
			npcY = 65;		
			break;
		case "Scena03":
			npcX = 204;
			npcY = 37;		
			break;
		case "Scena04":
			npcX = 102;
			npcY = 208;		
			break;
		}
		
		if (npcX == 0) return resp;
		
		npcX = (npcX * 100) / size.x;
		npcY = (npcY * 100) / size.y;
		
		npcX = (npcX * mapMiniSize.x) / 100;
		npcY = (npcY * mapMiniSize.y) / 100;
		
		resp = new Vector2(npcX, npcY);
		return resp;
	}
	
	/// <summary>
	/// Retorna a posicao do NPC no mundo
	/// </summary>
	/// <returns>
	/// The NPCP os.
	/// </returns>
	public Vector3 GetNPCPos()
	{
		Vector3 pos = Vector3.zero;
		
		GameObject go = GameObject.Find("Basenpc01");
		if (go == null)
			return pos;
		
		return go.transform.position;
	}
	
	public Vector3 GetPortalPos()
	{
		Vector3 pos = Vector3.zero;
		
		GameObject go = GameObject.Find("portal");
		if (go == null)
			return pos;
		
		return go.transform.position;
	}
	
	/// <summary>
	/// Per-axis scale: minimap x gap over world x gap, and minimap y gap over world z gap, treating
	/// x and z as the ground plane.
	/// </summary>
	public Vector2 GetPixelsPerUnitPerAxe()
	{
		Vector3 npcPos = GetNPCPos();
		Vector3 portPos = GetPortalPos();
		Vector2 npcMiniMapPos = GetNPCMiniMapPos();
		Vector2 portalMiniMapPos = GetPortalMiniMapPos();
		
		//obtenhto a distancia entre os pontos no eixo x na miniImagem
		Vector2 v1_ = new Vector2(npcMiniMapPos.x, 0);
		Vector2 v2_ = new Vector2(portalMiniMapPos.x, 0);
		float distX = Vector2.Distance(v2_, v1_);
		//obtenhto a distancia entre os pontos no eixo y na miniImagem
		v1_ = new Vector2(0, npcMiniMapPos.y);
		v2_ = new Vector2(0, portalMiniMapPos.y);
		float distY = Vector2.Distance(v2_, v1_);

		//obtenhto a distancia entre os pontos no eixo x no mundo
		Vector3 a1_ = new Vector3(npcPos.x, 0, 0);
		Vector3 a2_ = new Vector3(portPos.x, 0, 0);
		float wdistX = Vector3.Distance(a2_, a1_);
		//obtenhto a distancia entre os pontos no eixo y no mundo
		a1_ = new Vector3(0, npcPos.z, 0);
		a2_ = new Vector3(0, portPos.z, 0);
		float wdistY = Vector3.Distance(a2_, a1_);
		
		Vector2 resp = new Vector2(distX/wdistX, distY/wdistY);
		return resp;
	}
	
	public float GetPixelsPerUnit()
	{
		Vector3 npcPos = GetNPCPos();
		Vector3 portPos = GetPortalPos();
		Vector2 npcMiniMapPos = GetNPCMiniMapPos();
		Vector2 portalMiniMapPos = GetPortalMiniMapPos();
		
		float dist = Vector2.Distance(portalMiniMapPos, npcMiniMapPos);
		
		// Unlike the per-axis version, this uses straight-line distances, so a height difference
		// between NPC and portal also enters the world distance.
		float wdist = Vector3.Distance(portPos, npcPos);
		
		float resp = dist/wdist;
		
		return resp;
	}

	/// <summary>
	/// Places a world point relative to the NPC marker: world +x moves left and world +z moves down
	/// in GUI pixels, e.g. a point 2 units +x of the NPC with a scale of 10 lands 20 pixels left of
	/// the marker.
	/// </summary>
	public Vector2 GetPosInMiniMap(Vector3 aPos, Vector3 aNPCPos, Vector2 aNPCMiniMapPos, float aPixelsPerUnit)
	{
		//distancia entre o ponto e o NPC
		float distX = aPos.x - aNPCPos.x;
		float distY = aPos.z - aNPCPos.z;
		
		//calculando em pixels
		float pixelsX = distX * aPixelsPerUnit;
		float pixelsY = distY * aPixelsPerUnit;
				
		Vector2 resp = new Vector2(aNPCMiniMapPos.x - pixelsX, aNPCMiniMapPos.y + pixelsY);
		return resp;
	}
	
	public void AddMsg(int aTipo, int aParam)
	{
		TMessage msg = new TMessage(aTipo, aParam);
		if (msgs == null) msgs = new ArrayList();
		msgs.Add (msg);
	}
	
	/// <summary>
	/// Draws at most the six oldest messages, from index min(Count-1, 5) down to 0, each 7% of
	/// screen height above the last, so index 0 is highest; with eight queued, indices 6 and 7 wait
	/// until older ones expire. Expired messages are removed only after the loop, so the list does
	/// not change while indexed.
	/// </summary>
	public void ProcessMsgs()
	{
		if (msgs == null) return;
		ArrayList excluir = new ArrayList();
		float yAux = Screen.height - Screen.height * 0.25f;
		int conta = msgs.Count-1;
		if (conta > 5) conta = 5;
		for (int i = conta; i >= 0; i--)
		{
			TMessage msgAux = msgs[i] as TMessage;
			msgAux.Render(yAux);
			if (msgAux.GetTime() > TMessage.MAX_TIME)
			{
				excluir.Add(msgAux);
			}
			yAux -= Screen.height * 0.07f;
		}
		
		//Destruindo os que já se passaram o timeOut
		foreach (TMessage msg in excluir)
		{
			msgs.Remove(msg);
		}
		excluir.Clear();
		excluir = null;
	}
	
}
