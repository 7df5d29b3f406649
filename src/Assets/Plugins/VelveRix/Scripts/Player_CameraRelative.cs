/*
 * Drives a rigidbody character from joystick or keyboard input relative to a pivot's facing, and
 * turns taps on bots into a smooth turn followed by an attack. Update reads input, runs the shield
 * and ghost timers and advances attacks, while FixedUpdate applies movement forces, the turn
 * toward targetRot and the knock-back started by TakeHit. Powers come from
 * TGameManager.instance.poderSelecionado, and shots go through a TShootManager found by name.
 * Flags such as isAtacking, isTurningToAtack, isShield and isTakingHit are shared by both loops
 * and decide which branch runs each frame.
 */
using UnityEngine;

[System.Serializable]
public class Player_CameraRelative : MonoBehaviour {

	// Change these multipliers to get the feel you like :)	
	public float groundSpeed;
	public float airSpeed;
	public float jumpSpeed;
	public float onGroundDrag;
	public float inAirDrag;
	/// <summary>
	/// Smoothing time for SmoothDampAngle; LookAtSmooth multiplies it by its factor, so attack
	/// turns at 0.6 settle sooner than movement turns.
	/// </summary>
	public float rotationDamping;
	
	// Cached components & transforms
	public Transform pivotTransform;
	
	// Values you may wish to change through script
	public bool keyboardEnabled = false;
	
	// Just for starting training scenario
	public Joystick  movementJoystick;
	public Joystick  camJoystick;
	
	// Internals
	private bool  onGround = false;
	private bool  jump = false;
	private Rigidbody  rb;
	private float  yVelocity;
	private Transform  t;
 	/// <summary>
 	/// Upper bound on rigidbody speed, enforced at the end of each FixedUpdate movement step.
 	/// </summary>
 	public float maxSpeed = 0.3f;
	private bool isAtacking=false;
	private bool isTurningToAtack=false;
	private bool startTurn=false;
	/// <summary>
	/// Score of the target queued by TargetBotWhenIdle; later candidates replace it only with a
	/// lower score.
	/// </summary>
	private float valorTarget=999999;
	private bool isShield=false;
	public float atackDistance = 0.2f;		// Distancia máxima para detectar o bot e atacar
	public float atackRate = 1.0f;			// Velocidade base com que as animacoes e disparos são exetutados
	public float atackDelay = 0.4f;
	float atackAnimStartTime;
	float atackStartTime;
	private bool isTakingHit=false;
	private TAtaqueStruct ataqueSofrido;
	private Transform tigerGo;
	private Transform shieldSart;
	private TShootManager shootManager;
	private Vector3 targetRot;
	private TAtributos atributosComp;
	public int level=0;
	public bool magico = false;
	private bool flagAtira = false;
	private string animAtack="atack1";
	/// <summary>
	/// Screen rectangles registered by on-screen controls; presses inside any of them are not
	/// treated as world taps.
	/// </summary>
	private UnityScript.Lang.Array arGUIRects;
	private Transform shieldGameObject;
	private Camera mainCamera;
	private float ghostStartTime;
	/// <summary>
	/// Seconds the ghost state lasts before CheckGhost ends it.
	/// </summary>
	private float ghostDuracao=6f;
	public bool ghostEnabled = false;
	private AudioClip audioPorrada1;
	private AudioClip audioBolt;
	private AudioClip audioPorrada2;
	private AudioClip audioShield;
	private AudioClip audioVeneno;
	private AudioClip audioGhost;
	private AudioClip audioHit;
	public Transform porrada1Fx;
	public Transform porrada2FX;
	private float timeIdle;
	
    // Use this for initialization
    public virtual void  Start ()
	{
		// Audio
		gameObject.AddComponent(typeof(AudioSource));
		// The single AudioSource added above plays every clip, so each Play replaces whatever
		// sound was playing.
		audio.playOnAwake = false;
		audioPorrada1 = Resources.Load("Sons/pw_sword", typeof(AudioClip)) as  AudioClip;
		audioBolt = Resources.Load("Sons/pw_bolt", typeof(AudioClip)) as AudioClip;
		audioPorrada2 = Resources.Load("Sons/pw_porrada2", typeof(AudioClip)) as AudioClip;
		audioShield = Resources.Load("Sons/pw_shield", typeof(AudioClip)) as AudioClip;
		audioVeneno = Resources.Load("Sons/pw_venon", typeof(AudioClip)) as AudioClip;
		audioGhost = Resources.Load("Sons/pw_invisible", typeof(AudioClip)) as AudioClip;
		audioHit = Resources.Load("Sons/Player_hit", typeof(AudioClip)) as AudioClip;
	}
	
	public virtual void  Awake ()
	{
		// Awake runs before Start, so attributes, animation speeds and inventory are ready before
		// the first Update, while the audio clips load later in Start.
		rb = rigidbody;
		t = transform;
		// Layer de colisões
		gameObject.layer = 8;
		
		// The child named player3d holds the Animation component that every animation call in this
		// class uses.
		tigerGo = transform.FindChild("player3d");
		// Configuracao das animacoes
		tigerGo.animation["atack1"].wrapMode = WrapMode.Once;
		tigerGo.animation["atack1"].speed = 1.5f;
		tigerGo.animation["atack2"].wrapMode = WrapMode.Once;
		tigerGo.animation["atack2"].speed = 1.5f;
		tigerGo.animation["bolt"].wrapMode = WrapMode.Once;
		tigerGo.animation["bolt"].speed = 1.5f;
		tigerGo.animation["hit"].wrapMode = WrapMode.Once;
		tigerGo.animation["dead"].wrapMode = WrapMode.Once;
		tigerGo.animation["shield"].wrapMode = WrapMode.Once;
		tigerGo.animation["venon"].wrapMode = WrapMode.Once;
		
		// Carrega os attributos da personagem
		atributosComp = GetComponent(typeof(TAtributos)) as TAtributos;
		// When Load returns false, attributes are built from level and !magico and saved at once;
		// otherwise they are recalculated from the loaded data.
		if( !atributosComp.Load() )
		{
			atributosComp.SetLevel(level, !magico);
			atributosComp.Save();
		}
		else
			atributosComp.calculaAttributos(true);
			
		groundSpeed = atributosComp.velocidade + 0.1f;
		
		// Attack clip speed follows the physical attack rate, overriding the 1.5 set above, and
		// the clip length is written back to the attributes.
		atackRate = atributosComp.ataqueRateFisico;
		tigerGo.animation["atack1"].speed = atackRate *1.0f;
		tigerGo.animation["atack2"].speed = atackRate;
		atributosComp.ataqueRateFisicoLen = tigerGo.animation["atack1"].length;

		shieldSart = transform.FindChild("ShieldSart");

		// Ativa o Hud
		TGameManager.instance.guiStatus = 1;
		
		// Recupera dados do inventario
		TInventario inventario = transform.GetComponent(typeof(TInventario)) as TInventario;
		inventario.Load();
		inventario.SetVestimenta();
		
		// Cached for the camera test in Update; Portal.Aciona disables a camera fetched by this
		// same call, which stops tap handling.
		mainCamera = CamerasUtil.GetMainCamera();
	}
	
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		// Input and attacks run only while the HUD state is 1, the value Awake sets.
		if(TGameManager.instance.guiStatus != 1 )
			return;

		// Forca o coletor de lixo ser chamado mais vezes, isso evita travadez do jogo
		if(Time.frameCount % 30 == 0)
			System.GC.Collect();
		
		// Read every frame so the attack clip always matches the currently selected power.
		animAtack = TGameManager.instance.poderSelecionado.animacao;
		
		// While shielded, only the shield timeout runs; movement, attacks and ghost timing wait
		// until the shield clip ends.
		if(isShield)
		{
			CheckShield();
			return;
		}
		
		if(ghostEnabled)
			CheckGhost();
		
		if(atributosComp.isDead)
			return;
	
		// An attack in progress is advanced each frame by Atack until its clip finishes, and no
		// new input is read meanwhile.
		if(isAtacking)
        {
            Atack();
            return;
        }
		
		if(CamerasUtil.IsCameraEnabled(mainCamera) )
		{
			// A power flagged to fire starts one attack; clearing the flag keeps it from repeating
			// next frame.
			if( TGameManager.instance.poderSelecionado != null && TGameManager.instance.poderSelecionado.dispara )
			{
				Atack();
				TGameManager.instance.poderSelecionado.dispara = false;
			}
			
			if(isAtacking)
				return;
			
			// Each press is kept in two forms: posScreen with y flipped for top-left GUI
			// rectangles, and posScreenInv in raw bottom-left screen coordinates for raycasts.
			Vector2 posScreenInv = new Vector2();
			Vector2 posScreen = new Vector2();
			
			if (!Input.multiTouchEnabled)
			{
				// A click counts only when the mouse did not move that frame, so drags do not
				// start attacks.
				if (Input.GetMouseButtonDown(0) && Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
				{
					posScreen = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					posScreenInv = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
					
					// Order matters: GUI areas are excluded first, then a hit on an NPC or Portal
					// activates it and consumes the tap, and only then is a bot hit tested; the
					// turn target is the world point under the tap.
					if( !IsOnGUIFunction(posScreen) &&
						!CheckHitPortalOrNPC(posScreenInv) &&
						!isTurningToAtack &&
						CheckHitBot(posScreenInv)				)
					{
						isTurningToAtack = true;
						targetRot = GetPointFromCam(posScreenInv);
					}
				}
	        }
			else
			{
				// Percorre cada toque e verifica se atingiu o BOT
				//
				foreach (Touch touch in Input.touches)
				{
					posScreen = new Vector2(touch.position.x, Screen.height - touch.position.y);
					posScreenInv = new Vector2(touch.position.x, touch.position.y);
					
					if(IsOnGUIFunction(posScreen) )
                    	continue;
					
					// Every touch is checked, but once one hits a bot, isTurningToAtack keeps
					// later touches from changing the target.
					if(	!CheckHitPortalOrNPC(posScreenInv) &&
						!isTurningToAtack &&
						CheckHitBot(posScreenInv) )
					{
						isTurningToAtack = true;
						targetRot = GetPointFromCam(posScreenInv);
					}	
				}
			}
        }
	}
	
	/// <summary>
	/// True when the point lies in any registered rectangle or the movement joystick's background;
	/// while shielded every point counts as GUI, so no tap reaches the world.
	/// </summary>
	bool IsOnGUIFunction(Vector2 aPos)
	{
		bool isOnGUI = false;
		
		if(isShield)
			return true;
		
		
		if(arGUIRects == null)
			return isOnGUI;
			
		Rect joysticRect = new Rect();
		
		foreach(Rect rect in arGUIRects)
		{
			joysticRect = new Rect(rect);
					
			if(joysticRect.Contains(aPos))
			{
				isOnGUI = true;
				break;	
			}
		}

		joysticRect = movementJoystick.GetGuiBgTextureRect();
		if(joysticRect.Contains(aPos))
			isOnGUI = true;
		
		return isOnGUI;
	}

	/// <summary>
	/// Casts from the main camera up to 5000 units along the tap ray and activates an NPC or Portal
	/// on the hit object, NPC first if both exist; true tells Update the tap was used. A miss
	/// leaves hit at its default, so a null collider marks it.
	/// </summary>
	bool CheckHitPortalOrNPC(Vector2 aPos)
	{
		RaycastHit hit=new RaycastHit();
		
		Ray ray = Camera.main.ScreenPointToRay(aPos);
		
		Physics.Raycast(Camera.main.transform.position, ray.direction, out hit, 5000);
		
		if(hit.collider == null)
			return false;
		
		NPC npc = (hit.collider.transform.gameObject.GetComponent(typeof(NPC)) as NPC);
		if(npc != null)
		{
			npc.Aciona();
			return true;
		}
			
		Portal portal = (hit.collider.transform.gameObject.GetComponent(typeof(Portal)) as Portal);
		if(portal != null)
		{
			portal.Aciona();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Same raycast as CheckHitPortalOrNPC, true only when the hit object carries a BotAI, and with
	/// no side effects.
	/// </summary>
	bool CheckHitBot(Vector2 aPos)
	{
		RaycastHit hit=new RaycastHit();
		
		Ray ray = Camera.main.ScreenPointToRay(aPos);
		
		Physics.Raycast(Camera.main.transform.position, ray.direction, out hit, 5000);
		
		if(hit.collider == null)
			return false;
			
		BotAI bot = (hit.collider.transform.gameObject.GetComponent(typeof(BotAI)) as BotAI);
		if(bot == null)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Returns the world point under the tap raised by 0.1; with no main camera the result is the
	/// zero vector, and on a miss hit.point stays zero, giving (0, 0.1, 0).
	/// </summary>
	Vector3 GetPointFromCam(Vector2 aPos)
	{
		if( Camera.main == null)
			return new Vector3();
		
		RaycastHit hit=new RaycastHit();
		
		Ray ray = Camera.main.ScreenPointToRay(aPos);
		
		Physics.Raycast(Camera.main.transform.position, ray.direction, out hit, 5000);
		
		Vector3 point = hit.point;
		point.y = point.y + 0.1f;
		
		return point;
	}
	
	/// <summary>
	/// LookAt is used only to read the target yaw; the old pitch and roll are restored and yaw
	/// moves one SmoothDampAngle step. Returns true once the integer parts match, e.g. 179.6 and
	/// 179.2 both give 179.
	/// </summary>
	bool LookAtSmooth(Vector3 aTarget, float aFator)
	{
		Vector3 angulos = transform.rotation.eulerAngles;
		transform.LookAt(aTarget);
		float angY = transform.rotation.eulerAngles.y;
		// yVelocity is shared with the movement rotation, so angular speed left from one smoothing
		// carries into the other.
		float y = Mathf.SmoothDampAngle (angulos.y, angY, ref yVelocity, rotationDamping * aFator);
		angulos.y = y;
		transform.rotation = Quaternion.Euler (angulos);
		bool ret = false;
		if((int)angulos.y == (int)angY)
			ret = true;
		
		return ret;
	}
	
	
	// Update is called once per frame
	public virtual void  FixedUpdate ()
	{
		// Branch order sets priority: shield and death stop everything, knock-back outranks
		// turning, and turning outranks movement.
		if(isShield)
			return;

		if(atributosComp.isDead)
			return;

		// Foi atingido por um poder inimigo
		//
		if(isTakingHit)
		{
			// The hit clip and sound start only before the impact force is applied, so they play
			// once per received attack.
			if(ataqueSofrido != null)
			{
				// Se a animacao de hit ainda nao ocorreu, ativa
				if(tigerGo.animation["hit"] != null &&
					!ataqueSofrido.impactForceAplayed &&
					!tigerGo.animation.IsPlaying("hit") )
				{
					if(audioHit && audio)
					{
						audio.clip = audioHit;
						audio.Play();
					}
					tigerGo.animation.CrossFade("hit");
				}
				
				// Knock-back is applied once per attack, flagged on the attack itself; integer
				// Random.Range(0, 3) yields 0, 1 or 2, so the push can be zero.
				if(!ataqueSofrido.impactForceAplayed)
				{
					// Aplica a forca
					rb.AddForce(ataqueSofrido.direction * Random.Range(0, 3));
					ataqueSofrido.impactForceAplayed = true;
				}
			}
			
			// Mantem o personagem recebendo o impacto por alguns segundos
			//
			if(Time.time > ataqueSofrido.impactTime + 1.0f)
			{
				// The stagger ends one second after the attack's impactTime, dropping the stored
				// attack and returning to idle.
				isTakingHit = false;
				ataqueSofrido = null;
				tigerGo.animation.CrossFade("idle2");
			}
				
			return;
		}

        // Movement is suspended while turning; startTurn marks the turn as under way so
        // TargetBotWhenIdle stops swapping targets until LookAtSmooth reports the facing reached.
        if(isTurningToAtack)
        {
        	startTurn = true;
			if( LookAtSmooth(targetRot, 0.6f) )
        	{
	        	isTurningToAtack=false;
				startTurn = false;
			}
        }
		else
		{
			// Cache the very annoying multiplication
			Vector3  forward = new Vector3 (pivotTransform.forward.x, 0, pivotTransform.forward.z).normalized;
			// Pivot axes are flattened onto the ground plane and renormalized, so stick input
			// pushes along the ground whatever the pivot's pitch.
			Vector3  right = new Vector3 (pivotTransform.right.x, 0, pivotTransform.right.z).normalized;
		
			Vector3  relativeDirection=new Vector3();
		
			if (movementJoystick)
				relativeDirection = movementJoystick.GetAxis ();
						
			if (keyboardEnabled)
				relativeDirection += new Vector3 (Input.GetAxisRaw ("Horizontal"), Input.GetAxisRaw ("Vertical"), 0);
		
			// Joystick and keyboard are summed, so length is clamped to 1; e.g. (1, 1) becomes
			// about (0.71, 0.71), matching the force of a straight push.
			if (relativeDirection.sqrMagnitude > 1)
				relativeDirection.Normalize ();
			
			// Jump
			if (!isAtacking && !isTurningToAtack)
			{
				// Force is applied every physics step along the flattened axes, using airSpeed
				// whenever the player is not grounded.
				rb.AddForce (relativeDirection.y * forward * ((!onGround) ? airSpeed : groundSpeed));
				rb.AddForce (relativeDirection.x * right * ((!onGround) ? airSpeed : groundSpeed));
			
				// A point one unit ahead in the input direction, used only to get the yaw for the
				// smoothed facing turn.
				Vector3 targetDir = t.position + relativeDirection.y * forward + relativeDirection.x * right;
			
				if (!Mathf.Approximately (relativeDirection.y, 0) || !Mathf.Approximately (relativeDirection.x, 0))
				{
					Vector3 angulos = transform.rotation.eulerAngles;
					t.LookAt (targetDir);
					float angY = transform.rotation.eulerAngles.y;
					float y = Mathf.SmoothDampAngle (angulos.y, angY, ref yVelocity, rotationDamping);
					angulos.y = y;
					transform.rotation = Quaternion.Euler (angulos);
				}
			
				// The jump request is consumed here; the next upward-facing contact in
				// OnCollisionEnter or OnCollisionStay sets onGround again and restores ground
				// drag.
				if (jump)
				{
					rb.AddForce (t.up * jumpSpeed);
					onGround = false;
					jump = false;
					rb.drag = inAirDrag;
				}
				
				// timeIdle is recorded only when idle2 starts, so TargetBotWhenIdle can require
				// 0.1 s of continuous idle.
				if(relativeDirection.x == 0 && relativeDirection.y == 0)
				{
					if(!tigerGo.animation.IsPlaying("idle2") )
					{
						timeIdle = Time.time;
						tigerGo.animation.CrossFade("idle2");
					}
				}
				else
				{
					tigerGo.animation.CrossFade("walk");
				}
			}
			
			// We limit the velocity artificially to a max to keep the physics from breaking down
			float curMag = rigidbody.velocity.magnitude;
			// Rescales velocity to at most maxSpeed keeping its direction, e.g. speed 0.5 with
			// maxSpeed 0.3 becomes 0.3 on the same heading; the vertical part counts toward the
			// limit too.
			if(curMag > 0)
				rigidbody.velocity = rigidbody.velocity / curMag * Mathf.Min(curMag, maxSpeed);
		}
	}
	
	/// <summary>
	/// Queues an automatic turn toward a bot while the player idles: the first call sets the
	/// target, and later calls replace it only with a smaller aVal and only before FixedUpdate has
	/// started the turn.
	/// </summary>
	public virtual void TargetBotWhenIdle(Vector3 aPos, float aVal)
	{
		if(!tigerGo.animation.IsPlaying("idle2") )
			return;
			
		if(Time.time < timeIdle + 0.1f)
			return;
        
		if(!isTurningToAtack)
		{
			isTurningToAtack = true;
			targetRot = aPos;
			valorTarget = aVal;
		}
		else if(!startTurn)
		{
			if(aVal < valorTarget)
			{
				targetRot = aPos;
				valorTarget = aVal;
			}
		}
	}
	
	
	/// <summary>
	/// Only requests a jump; FixedUpdate applies the upward force on its next step.
	/// </summary>
	public virtual void  Jump ()
	{
		if (onGround)
        	jump = true;
	}
	
	/// <summary>
	/// Only the first contact is tested: a normal within 40 degrees of up counts as ground, so a
	/// 30-degree slope grounds the player and a 50-degree wall does not.
	/// </summary>
	public virtual void  OnCollisionEnter (Collision collision)
	{
		if (collision.contacts.Length < 1)
        	return;
		
		if (Vector3.Angle(collision.contacts[0].normal, Vector3.up) < 40f)
		{
			onGround = true;
			rb.drag = onGroundDrag;
		}
	}
	
	public virtual void  OnCollisionStay (Collision collision)
	{
		if (collision.contacts.Length < 1)
        	return;
		
		if (Vector3.Angle(collision.contacts[0].normal, Vector3.up) < 40f)
        {
			onGround = true;
			rb.drag = onGroundDrag;
		}
	}
	
	/// <summary>
	/// Leaving any collider clears the grounded state even if other ground is still touched; the
	/// next OnCollisionStay restores it.
	/// </summary>
	public virtual void  OnCollisionExit (Collision collision)
	{
		onGround = false;
		rb.drag = inAirDrag;
	}
	
	/// <summary>
	/// State machine called each Update while attacking: the first call starts the clip when the
	/// power's cooldown is 0 or at least 100 and returns true, later calls fire once past
	/// atackDelay, and once the clip stops the player goes idle and isAtacking clears.
	/// </summary>
	public virtual bool Atack()
	{
		// Recupera o poder selecionado pelo jogador
		TPoder poderSelecinado = TGameManager.instance.poderSelecionado;
		
		// Sempre reinicia o poder selecionado, se era ghost ou Shiled volta para Porrada1
		if(poderSelecinado.isShiled || poderSelecinado.isGhost)
			TGameManager.instance.SelecionaPrimeiroPoder();

		// poderSelecinado still holds the power read before any reset above, so its cooldown and
		// id drive this call.
		if(!isAtacking)
		{
			if(poderSelecinado.coolDownPercent == 0 ||
				poderSelecinado.coolDownPercent >= 100)
			{
				isAtacking = true;
				tigerGo.animation.CrossFade(animAtack, 0.1f);
				flagAtira = false;

				// Ativa o efeito visual da porrada
				if(poderSelecinado.id == 1)
					AtivaPorrada1Fx(true);
				else if(poderSelecinado.id == 4)
					AtivaPorrada2Fx(true);
				
				return true;
			}
		}
		else if( tigerGo.animation.IsPlaying(animAtack) )
		{
			// normalizedTime runs from 0 to 1 over one play, so atackDelay 0.4 fires 40% into the
			// swing; flagAtira limits it to one shot.
			if(tigerGo.animation[animAtack].normalizedTime >= atackDelay)
			{
				if(!flagAtira)
					Atira1();
			}
		}
		else
		{
			// Se acabou de atacar
			if(!tigerGo.animation.IsPlaying("idle2") )
                tigerGo.animation.CrossFade("idle2", 0.1f);
			
			AtivaPorrada1Fx(false);
			AtivaPorrada2Fx(false);
			
			isAtacking = false;
		}
		
		return false;
	}

	/// <summary>
	/// Builds the attack from the selected power and the attributes and hands it to the shoot
	/// manager; flagAtira is set before the cooldown test, so a power not ready still counts as
	/// fired for this swing.
	/// </summary>
	void Atira1()
	{
		if(shootManager == null)
		{
			if( !GetShootManager() )
				return;
		}
		
		// Firing ends the ghost state even when the cooldown then blocks the shot.
		DesativaGhost();
		
		flagAtira = true;
		
		// Recupera o poder selecionado pelo jogador
		TPoder poderSelecinado = TGameManager.instance.poderSelecionado;

				// Verifica se o poder esta pronto para disparar
		if(		poderSelecinado.coolDownPercent <= 0 ||
				poderSelecinado.coolDownPercent >= 100 )
		{
			TAtaqueStruct ataque = new TAtaqueStruct();
			ataque.transfOrigem = transform;
			
			ataque.posStart = new Vector3(transform.position.x, transform.position.y, transform.position.z);		
			ataque.distancia = poderSelecinado.distancia + 0.1f;
			
			// Calcula o dano do poder
			if(!poderSelecinado.range)
				ataque.dano = atributosComp.danoFisico;
			else
			{
				// Ranged powers use magic damage and the magic attack type; others use physical
				// damage.
				ataque.dano = atributosComp.danoMagico;
				ataque.tipo = TYPE_ATAQUE.MAGICO;
			}
			
			// Aplica o power up caso esteja ativo
			if(TGameManager.instance.itemPocaoDmg.ativo)
			{
				// The potion adds a percentage, e.g. danoPlus 20 on dano 50 gives 50 + 20*50/100 =
				// 60.
				ataque.dano = ataque.dano + TGameManager.instance.itemPocaoDmg.danoPlus * ataque.dano / 100;
			}
			
			ataque.projetil 		= poderSelecinado.projetil;
			ataque.speed 			= poderSelecinado.projetilSpeed;
			ataque.danoEfeito   	= poderSelecinado.danoEfeito;
			
			if(TGameManager.instance.poderSelecionado.range)
				ataque.tipo = TYPE_ATAQUE.MAGICO;
			
			// Guarda a ultima vez que o poder foi utilizado
			poderSelecinado.lastTime = Time.time;
			
			shootManager.Atira(ataque);
			
			AudioClip audioClip = null;
			
			// Porrada 1
			if(poderSelecinado.id == 1)
				audioClip = audioPorrada1;
			// Bolt
			else if(poderSelecinado.id == 2)
				audioClip = audioBolt;
			// porrada 2
			else if(poderSelecinado.id == 4)
				audioClip = audioPorrada2;
			// Veneno
			else if(poderSelecinado.id == 5)
				audioClip = audioVeneno;
			
			if(audioClip && audio)
			{
				audio.clip = audioClip;
				audio.Play();
			}
		}
	}

	/// <summary>
	/// Starts the shield only when the shoot manager exists and the power is ready; the shield
	/// object is attached at the ShieldSart child and lives until CheckShield sees the shield clip
	/// end.
	/// </summary>
	public virtual void AtivarEscudo(TPoder aPoder)
	{
		if(shootManager == null)
		{
			if( !GetShootManager() )
				return;
		}
		
		if(		aPoder.coolDownPercent > 0 &&
				aPoder.coolDownPercent < 100  )
			return;
		
		
		DesativaGhost();
		
		if(isShield)
			return;
			
		TAtaqueStruct ataque = new TAtaqueStruct();
		ataque.transfOrigem = transform;
			
		ataque.posStart = new Vector3(transform.position.x, transform.position.y, transform.position.z);		
			
		// Shield strength is the power's own damage plus the magic damage attribute.
		ataque.dano = aPoder.dano + atributosComp.danoMagico;
			
		ataque.tipo = TYPE_ATAQUE.ESCUDO;
			
		shieldGameObject = shootManager.AtivaShield(shieldSart, ataque);
		
		tigerGo.animation.CrossFade(aPoder.animacao, 0.1f);
		isShield = true;
		
		// Guarda a ultima vez que o poder foi utilizado
		aPoder.lastTime = Time.time;					
		
		// Audio
		if(audioShield && audio)
		{
			audio.clip = audioShield;
			audio.Play();
		}
	}

	/// <summary>
	/// Swaps the head's shader to Particles/Additive for ghostDuracao seconds and mirrors the flag
	/// to the attributes; if head_011 is missing, nothing changes and lastTime is not updated.
	/// </summary>
	public virtual void AtivarGhost(TPoder aPoder)
	{
		if(ghostEnabled)
			return;
		
		if(		aPoder.coolDownPercent > 0 &&
				aPoder.coolDownPercent < 100  )
			return;
			
		// Modificado solo para desactivar la cabeza, amerita otra forma de hacerlo
		Transform head_011 = tigerGo.FindChild("head_011");
		if(head_011 == null)
			return;
			
		head_011.renderer.material.shader = Shader.Find("Particles/Additive");
		
		ghostStartTime = Time.time;
		ghostEnabled = true;

		atributosComp.isGhost = ghostEnabled;
		
		// Guarda a ultima vez que o poder foi utilizado
		aPoder.lastTime = Time.time;
		
		// Audio
		if(audioGhost && audio)
		{
			audio.clip = audioGhost;
			audio.Play();
		}
	}
	
	/// <summary>
	/// The flag is cleared before the head lookup, so the state ends even when the head is missing;
	/// the head gets the Self-Illumin/Diffuse shader back.
	/// </summary>
	void DesativaGhost()
	{
		if(!ghostEnabled)
			return;
		
		ghostEnabled = false;
		atributosComp.isGhost = ghostEnabled;
					
		Transform head_011 = tigerGo.FindChild("head_011");
		if(head_011 == null)
			return;
			
		head_011.renderer.material.shader = Shader.Find("Self-Illumin/Diffuse");
		
		ghostEnabled = false;
	}
	
	void CheckGhost()
	{
		// Caso o ghost esqueca ativado por mais de thime segundos, desativa
		//
		if( ghostEnabled && Time.time > ghostStartTime + ghostDuracao)
			DesativaGhost();
	}

	/// <summary>
	/// The shield lasts as long as the shield clip; when it stops, idle resumes and the spawned
	/// shield object is destroyed.
	/// </summary>
	void CheckShield()
	{
		if( !tigerGo.animation.IsPlaying("shield") )
		{
			isShield = false;
		
			tigerGo.animation.CrossFade("idle2", 0.1f);
			
			if(shieldGameObject != null)
			{
				Destroy(shieldGameObject.gameObject);
				shieldGameObject = null;
			}
		}
	}

	/// <summary>
	/// Looks up a scene object named ShootManager and caches its TShootManager; callers retry on
	/// each use until this succeeds.
	/// </summary>
	bool GetShootManager()
	{
		GameObject shootManagerPref = GameObject.Find("ShootManager");
		if(shootManagerPref != null)
			shootManager = shootManagerPref.GetComponent(typeof(TShootManager)) as TShootManager;

		if(shootManager == null)
			return false;
		
		return true;
	}

	// Ativa atributos visuais para ataque
	public virtual void TakeHit(TAtaqueStruct aAtaque)
	{
		// Applies each attack's damage once, guarded by danoAplicado: physical and poison go in
		// the first argument, everything else in the second. It may then start the knock-back that
		// FixedUpdate plays.
		if(atributosComp.isDead)
			return;
		
		if(aAtaque.danoAplicado)
			return;
		
		this.ataqueSofrido = aAtaque;
		
		if(atributosComp != null)
		{
			// Aplica o damage na personagem
			if(aAtaque.tipo == TYPE_ATAQUE.FISICO || aAtaque.tipo == TYPE_ATAQUE.VENENO)
				atributosComp.ApplayDano((int)aAtaque.dano, 0);
			else
				atributosComp.ApplayDano(0, (int)aAtaque.dano);
			
			aAtaque.danoAplicado = true;
			
			if(atributosComp.isDead)
				tigerGo.animation.CrossFade("dead");
			
			// Define a percentagem de chances de ser atingido no corpo e em umaregiao exposta
			//
			float porcentHit = TUtil.GetPercent(aAtaque.dano, atributosComp.vida);
			// Stagger chance: the GetPercent value, clamped to 5..90, is compared with a roll in
			// 0..30, so 10 staggers about a third of the time and anything over 30 always does.
			if(porcentHit > 90)
				porcentHit = 90;
			if(porcentHit < 5)
				porcentHit = 5;
				
			if( porcentHit > Random.Range(0f, 30f) )
				isTakingHit = true;
		}
	}
	
	public virtual void TakeXP(TAtributos aAttr)
	{
		if(atributosComp != null)
		{
			atributosComp.ApplayXP((int)aAttr.xp, aAttr.granaDistribuida);
		}
	}

	/// <summary>
	/// Rectangles are in top-left GUI coordinates, matching the flipped posScreen that
	/// IsOnGUIFunction tests.
	/// </summary>
	public virtual void RegisterGUIRect(Rect aRect)
	{
		if(arGUIRects == null)
			arGUIRects = new UnityScript.Lang.Array();
		
		arGUIRects.Push(aRect);
	}

	/// <summary>
	/// Matches by top-left corner only; when several share it, just the last match is removed.
	/// </summary>
	public virtual void UnRegisterGUIRect(Rect aRect)
	{
		if(arGUIRects == null)
			return;
		
		Rect rectRem = new Rect();
		bool remover = false;
		foreach(Rect rect in arGUIRects)
		{
			if(rect.yMin == aRect.yMin && rect.xMin == aRect.xMin)
			{
				rectRem = rect;
				remover = true;
			}
		}
		
		if(remover)
			arGUIRects.Remove(rectRem);
	}

	void AtivaPorrada1Fx(bool aAtiva)
	{
	}

	/// <summary>
	/// Atack turns this trail on when a power with id 4 starts a swing and off when any attack clip
	/// ends.
	/// </summary>
	void AtivaPorrada2Fx(bool aAtiva)
	{
		if(porrada2FX == null)
			return;
		
		TrailRenderer trailR = porrada2FX.gameObject.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
		if(trailR)
			trailR.enabled = aAtiva;
	}
}
