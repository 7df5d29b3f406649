/*
 * Drives the on-screen power buttons while TGameManager.instance.guiStatus is 1. Each frame it
 * turns clicks or new touches into power activations, loads missing icons, and finds each power's
 * scene GUI object by name. On the first pass it also computes the button rects from screen
 * fractions and announces each with RegisterGUIRect. Every eleventh frame it refreshes each
 * power's cooldown percent from the TAtributos attack rates and hides a power's GUI texture until
 * it is ready.
 */
using UnityEngine;

public class TPoderGUI : MonoBehaviour {

	public Texture2D slotEmpty;
	private Texture2D slotCoolDown;
	
	private TAtributos atributosComp;
	
	private bool rectsRegistrados;
	
	private Rect rectWalk;
	
	private Color colPreviousGUIColor;
	
	/// <summary>
	/// Frame countdown between cooldown refreshes. Starting at 2, the first refresh runs on the
	/// third active frame, and after that every eleventh frame (10 down to 0).
	/// </summary>
	private int tickCalculeCoolDown = 2;
	
	private Texture2D texturePWNull;

	// Use this for initialization
	void Start () {
		this.rectsRegistrados = false;
		this.texturePWNull = (Texture2D)Resources.Load("Textures/pw_null", typeof(Texture2D));
		
		// Clears cached scene objects so updateGUI looks each one up by name.
		foreach( TPoder p in TGameManager.instance.poderes ) {
			p.goTexture = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(TGameManager.instance.guiStatus != 1) {
			return;
		}
		
		if(tickCalculeCoolDown-- <= 0) {
			CacluleCooldDown();
			tickCalculeCoolDown = 10;
		}
		
		ClickPoder();
		updateGUI();
	}
	
	private 
	void updateGUI() {
	
		
		
		if(TGameManager.instance.guiStatus != 1) {
			return;
		}
		
		// Power 0 gets the large slot anchored to the bottom-right corner. On a 1280x720 screen it
		// is about 242x184 pixels at (1038, 536).
		float wFireBall = Screen.width * 0.1890f;
		float hFireBall = Screen.height * 0.255f;
		
		float xFireBall = Screen.width - wFireBall;
		float yFireBall = Screen.height - hFireBall;
		
		
		TPoder p = null;
		
		p = TGameManager.instance.GetPoder(0);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		
		// Rects are computed and registered only on the first pass, so they keep the screen size
		// of that frame.
		if(!rectsRegistrados) {
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		
		
		p = TGameManager.instance.GetPoder(1);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		if(p.goTexture == null) {
			p.goTexture = GameObject.Find("poderbolt");
		}
		
		if(!rectsRegistrados) {
			// Powers 1 to 5 share a smaller slot, 11.52% by 15.36% of the screen, each at its own
			// fractional position.
			wFireBall = Screen.width * 0.1152f;
			hFireBall = Screen.height * 0.1536f;
		
			xFireBall = Screen.width * 0.72f;
			yFireBall = Screen.height * 0.62f;
			
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		
		p = TGameManager.instance.GetPoder(2);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		if(p.goTexture == null) {
			p.goTexture = GameObject.Find("podershield");
		}
		
		if(!rectsRegistrados) {
			wFireBall = Screen.width * 0.1152f;
			hFireBall = Screen.height * 0.1536f;
		
			xFireBall = Screen.width * 0.67f;
			yFireBall = Screen.height * 0.8281f;
			
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		
		p = TGameManager.instance.GetPoder(3);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		if(p.goTexture == null) {
			p.goTexture = GameObject.Find("poderpw_sword2");
		}
		
		if(!rectsRegistrados) {
			wFireBall = Screen.width * 0.1152f;
			hFireBall = Screen.height * 0.1536f;
		
			xFireBall = Screen.width * 0.87f;
			yFireBall = Screen.height * 0.57f;
			
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		p = TGameManager.instance.GetPoder(4);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		if(p.goTexture == null) {
			p.goTexture = GameObject.Find("podervenon");
		}
		
		if(!rectsRegistrados) {
			wFireBall = Screen.width * 0.1152f;
			hFireBall = Screen.height * 0.1536f;
		
			xFireBall = Screen.width * 0.54f;
			yFireBall = Screen.height * 0.8281f;
			
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		p = TGameManager.instance.GetPoder(5);
		if(p.iconeUsoTexture == null) {
			p.iconeUsoTexture = (Texture2D)Resources.Load("Textures/"+p.iconeUso, typeof(Texture2D));
		}
		if(p.goTexture == null) {
			p.goTexture = GameObject.Find("poderghost");
		}
		
		if(!rectsRegistrados) {
			wFireBall = Screen.width * 0.1152f;
			hFireBall = Screen.height * 0.1536f;
		
			xFireBall = Screen.width * 0.87f;
			yFireBall = Screen.height * 0.41f;
			
			p.rect = new Rect(xFireBall, yFireBall, wFireBall, hFireBall);
			SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
		}
		
		this.rectsRegistrados = true;
	}
	
	/// <summary>
	/// Lays out six slots in two centred rows of three, each a = 9% of the screen width wide; the
	/// row step also uses a. Only powers not yet available get their rect registered.
	/// </summary>
	void OnGUIOld() {
		
		if(TGameManager.instance.guiStatus != 1) {
			return;
		}
		
		float a = 0.09f * Screen.width;
		float s = 0.13f * Screen.height;
		
		float y = Screen.height - 2*a - 4;
		float x;
		
		float xx = (Screen.width - (3*a + 4));
		
		xx /= 2;
		
		int i = 0;
		
		TPoder p;

		if(this.slotCoolDown == null) {
			this.slotCoolDown = (Texture2D)Resources.Load("Textures/pwReuse", typeof(Texture2D));
		}

		for(int k = 0; k < 6; k++ ) {
			
			if(k == 3) {
				i = 0;
				y += (a + 2);
			}
			
			x = xx + (a * (i) );
			p = TGameManager.instance.GetPoder(k);
			p.rect = new Rect( x , y, a, s);
			
			if(p.disponivel) {
				
				if(p.iconeTexture == null) {
					p.iconeTexture = (Texture2D)Resources.Load("Textures/"+p.icone, typeof(Texture2D));
				}
				
				if(p.iconeTextureSel == null) {
					p.iconeTextureSel = (Texture2D)Resources.Load("Textures/"+p.iconeSel, typeof(Texture2D));
				}
			} else {
				
				if(!this.rectsRegistrados) {
					this.SendMessage("RegisterGUIRect", p.rect, SendMessageOptions.DontRequireReceiver);
				}
				
			}
			
			i++;
		}
		
		this.rectsRegistrados = true;
	}
	
	
	private void CacluleCooldDown() {
		if(atributosComp == null) {
			atributosComp = gameObject.GetComponent(typeof(TAtributos)) as TAtributos;
		}
		if(atributosComp == null) {
			return;
		}
		
		float intervalo;
		float coolDown = 0;
		
		foreach(TPoder p in TGameManager.instance.poderes) {
			
			// Unavailable powers and never-used ones (lastTime 0) read as fully charged;
			// unavailable ones also have their GUI texture hidden.
			if(!p.disponivel) {
				if(p.goTexture != null) {
					p.goTexture.guiTexture.enabled = false;
				}
				p.coolDownPercent = 100f;
				continue;
			}
			
			if(p.lastTime == 0) {
				p.coolDownPercent = 100f;
				continue;
			}
			
			// The base interval is scaled by a percentage attack rate: magic for ghost, shield and
			// ranged powers, physical for melee. Example: rate 80 with intervalo 2 gives 1.6 s.
			if(p.isGhost || p.isShiled) {
				intervalo = (atributosComp.ataqueRateMagico * p.intervalo) / 100f;
			} else {
				if(!p.range) {
					intervalo = (atributosComp.ataqueRateFisico * p.intervalo) / 100f;
				}
				else {
					intervalo = (atributosComp.ataqueRateMagico * p.intervalo) / 100f;
				}
			}
			
			
			// While charging, the percent comes from TUtil.GetPercent on elapsed time against the
			// interval, and the icon stays hidden until it reaches 100.
			if(Time.time >= (p.lastTime + intervalo) ) {
				p.coolDownPercent = 100f;
			} else {
				coolDown = Time.time - p.lastTime;
				p.coolDownPercent = TUtil.GetPercent( coolDown , intervalo );
			}
			
			if(p.goTexture != null) {
				if(p.coolDownPercent < 100f) {
					p.goTexture.guiTexture.enabled = false;
				} else {
					if(!p.goTexture.guiTexture.enabled) {
						p.goTexture.guiTexture.enabled = true;
					}
				}
			}
			
		}
		
		
	}
	
	/// <summary>
	/// movendo is cleared every frame, even when the GUI is inactive, so it is true only on frames
	/// where the pointer is over rectWalk without a fresh click.
	/// </summary>
	private void ClickPoder() {
		
		TGameManager.instance.movendo = false;
		
		if(TGameManager.instance.guiStatus != 1) {
			return;
		}
		
		if(Input.multiTouchEnabled == false) {
			
			if(Input.GetMouseButtonDown(0)) {
				// Input positions start at the bottom-left while GUI rects start at the top-left,
				// so y is flipped first: a click at y 100 on a 720-high screen tests 620.
				Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				CheckPoder(pos);
			}
			else {
				
				Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				
				if(this.rectWalk.Contains(pos)) {
					TGameManager.instance.movendo = true;
				}
				
			}
			
			
			
		} else {
			foreach(Touch toque in Input.touches) {
				// Only touches that began this frame fire, so holding a finger down does not
				// repeat the power.
				if(toque.phase != TouchPhase.Began ) {
					continue;
				}
				
				Vector2 pos = new Vector2(toque.position.x, Screen.height - toque.position.y);
				CheckPoder(pos);
				
			}
		}
	}
	
	/// <summary>
	/// Scans from index 5 down to 0 and stops at the first rect containing the point, even if that
	/// power is unavailable, so overlapping slots go to the higher index. Shield and ghost powers
	/// are started by messages to this GameObject; any other power sets dispara.
	/// </summary>
	private void CheckPoder(Vector2 aPos) {
		for(int i = 5; i >= 0 ; i--) {
			Rect r;
				
			r = new Rect( TGameManager.instance.GetPoder(i).rect );
			if(r.Contains(aPos)) {
				TPoder p;
					
				p = TGameManager.instance.GetPoder(i);
					
				if(p.disponivel) {
					TGameManager.instance.poderSelecionado = p;
					
					if(p.isShiled) {
						SendMessage("AtivarEscudo", p, SendMessageOptions.DontRequireReceiver);
					}
					else if(p.isGhost) {
						SendMessage("AtivarGhost", p, SendMessageOptions.DontRequireReceiver);
					}
					else {
						p.dispara = true;
					}
						
				}
				break;
			}
		}
	}
}
