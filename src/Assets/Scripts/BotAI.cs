/*
 * Runs one enemy bot through Unity's Start, Update, FixedUpdate and a repeating coroutine. Update
 * measures the distance to the player, chooses between attacking, starting to follow or idling,
 * and shows or hides a screen-space life bar. FixedUpdate turns those choices into rigidbody
 * forces, knockback, and either path following or wandering around the spawn point. The loops
 * share direction, isFollowing, isAtacking, flagStop and distanceFromPlayer, and CheckWalk
 * refreshes flagStop every 0.2 seconds. TakeHit applies damage, handles death and sets the
 * knockback that FixedUpdate plays out; a dead bot is hidden and later respawned by Renasce.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BotAI : MonoBehaviour
{
	UnityScript.Lang.Array waypoints;
	/// <summary>
	/// Point the bot steers toward in Navigate2: the newest player breadcrumb while following, or a
	/// random spot near originalPos while wandering.
	/// </summary>
	Vector3 targetPoint = Vector3.zero;
	Vector3 lastTargetPoint = Vector3.zero;	
	int estado = 0;
	/// <summary>
	/// Normalized steering vector. FixedUpdate pushes the rigidbody along it scaled by groundSpeed,
	/// and Update treats zero x and z as standing still when picking the idle animation.
	/// </summary>
	Vector3 direction;
	public bool debugLogFlag = false;
	float groundSpeed = 0.0f;
	private Transform tigerGo;
	
	
	//Follow State
	public Transform player;
	public float playerFollowDistance= 0.9f;
	bool isFollowing = false;
	/// <summary>
	/// Starts at 4 because CheckWalk's first pass runs inside Start, before any Update, and 4 is
	/// outside its 3-unit targeting range.
	/// </summary>
	float distanceFromPlayer = 4;
	/// <summary>
	/// Breadcrumbs of player positions, stored as boxed Vector3, built by StartFollow and FeedPath;
	/// currentIdxPath indexes the entry being walked to.
	/// </summary>
	UnityScript.Lang.Array playerPath;
	int currentIdxPath = 0;
	
	//ATACK STATE
	bool isAtacking = false;
	public float atackDistance = 0.2f;
	public float atackRate = 3;
	/// <summary>
	/// Fraction of the attack clip's normalizedTime after which the shot is fired; 0.4 fires 40% of
	/// the way through.
	/// </summary>
	public float atackDelay = 0.4f;
	public float atackIntervalMin = 3;
	public float atackIntervalMax = 6;
	
	/// <summary>
	/// Picked between atackIntervalMin and atackIntervalMax at each attack start; the next attack
	/// waits until atackStartTime plus this value.
	/// </summary>
	float atackInterval;
	float atackAnimStartTime;
	float atackStartTime;
	float atackEnd;
	
	public float maxSpeed = 0.3f;
	
	TShootManager shootManager;
	bool atirou;
	float yVelocity;
	
	bool isTakingHit;
	
	/// <summary>
	/// Last hit stored by TakeHit; FixedUpdate reads it for knockback and clears it one second
	/// after its impactTime.
	/// </summary>
	TAtaqueStruct ataqueSofrido;
	TAtributos atributosComp;
	TAtributos atributosPlayer;
	public int level;
	public bool magico;
	
	public Rigidbody projectile;
	bool flagAtira;
	/// <summary>
	/// Limits the arrowShield push to once per hit; TakeHit sets it back to false for every
	/// arrowShield hit.
	/// </summary>
	private bool impactForceShieldAplayed;
	
	/// <summary>
	/// -1 means never hit; while the last hit is under 3 seconds old, Update makes the bot chase
	/// the player.
	/// </summary>
	private float lastHit = -1;
	
	
	/// <summary>
	/// Seconds after death before respawn, which also needs the player farther than
	/// renascerDistFromPlayer from the spawn point.
	/// </summary>
	public float renascerDelay = 20;
	public float renascerDistFromPlayer = 2.5f;
	float nextTimeToGetTarget;
	Vector3 originalPos;
	/// <summary>
	/// Set by Atack or StartFollow; once true the bot stops wandering until Renasce clears it.
	/// </summary>
	bool jaSeguiuOuAtacou;
	bool isMovingAround;
	
	Vector3 lastPosition;
	/// <summary>
	/// Set by CheckWalk when the walk clip plays but the bot barely moved or is almost on the
	/// player; FixedUpdate then halts all movement.
	/// </summary>
	bool flagStop;
	
	//LifeBar
	Vector3 offset = Vector3.up;
	private bool clampToScreen = true;
	private float clampBorderSize = 0.5f;
	private bool useMainCamera = true;
	private Texture2D textLifeBar;
	Rect fullRect ;
	private Camera cam;
	private Transform camTransform;
	Vector3 thisVector;
	private BoxCollider boxCollider;
	private bool audioMortePlayed;
	public AudioClip audioAttack;
	public AudioClip audioMorte;
	private AudioClip audioImpact;
	private GameObject goTexture;
	private Player_CameraRelative playerScript;
	private string nomeOriginal;
	
	// Use this for initialization
	public virtual void Start () {
		// The legacy audio shortcut used here and in PlaySound needs this AudioSource to exist.
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
		if (tigerGo == null)
			tigerGo = transform.FindChild("bot3d");
		
		// Attack, hit and dead clips play once, so IsPlaying turns false when they finish; Atack
		// relies on this to detect the end of an attack. The model must have an "atack" clip, as
		// it is not null-checked.
		tigerGo.animation["atack"].wrapMode = WrapMode.Once;
		if (tigerGo.animation["hit"] != null)
			tigerGo.animation["hit"].wrapMode = WrapMode.Once;
		
		if (tigerGo.animation["dead"] != null)
			tigerGo.animation["dead"].wrapMode = WrapMode.Once;
		
		atributosComp = (TAtributos)GetComponent(typeof(TAtributos));
		atributosComp.SetLevel(level, !magico);
		atackRate = atributosComp.ataqueRateFisico ;
		// Speed grows with the velocidade attribute, e.g. velocidade 1 gives 1 * 0.8 + 0.1 = 0.9.
		groundSpeed = (atributosComp.velocidade * 0.8f) + 0.1f;
		// The clip speed follows the attack rate, so faster attackers reach atackDelay and fire
		// sooner.
		tigerGo.animation["atack"].speed = atackRate;
		atributosPlayer = (TAtributos)player.GetComponent(typeof(TAtributos));
		playerScript = (Player_CameraRelative)player.GetComponent(typeof(Player_CameraRelative));
		
		
		// Physics may not rotate the bot; its facing is set only by code.
		rigidbody.freezeRotation = true;
		
		// Spawn point: centre for wandering, respawn position and height reference while dead.
		originalPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// The integer Random.Range excludes its maximum, so the first wander starts 2 to 8 seconds
		// after Start.
		nextTimeToGetTarget = Time.time + Random.Range(2,9);
		SetLatPosition();
		StartCoroutine(CheckWalk());
		
		//LifeBar
		thisVector = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		cam = Camera.main;
		
		textLifeBar = Resources.Load("Textures/bar1", typeof(Texture2D)) as Texture2D;
		// The full-health bar is 7% of the screen width and 4 pixels tall, e.g. 89.6 pixels on a
		// 1280-pixel screen.
		fullRect = new Rect(0,0,Screen.width * 0.07f,4);
		
		boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		
		audioImpact = (AudioClip)Resources.Load("Sons/impact", typeof(AudioClip));
		
		// With zero scale, only pixelInset sizes the GUITexture. The negative x offset of half the
		// width centres the bar on its viewport position, e.g. -44.8 at 1280 pixels.
		goTexture = new GameObject("goTexture");
		goTexture.AddComponent(typeof(GUITexture));
		goTexture.transform.localScale = Vector3.zero;
		goTexture.guiTexture.texture = textLifeBar;
		Rect inset = goTexture.guiTexture.pixelInset;
		inset.width = Screen.width * 0.07f;
		inset.height = 4;
		inset.x = Screen.width * 0.07f / 2 * -1;
		goTexture.guiTexture.pixelInset = inset;
		// Kept because death renames the object to "Ground" and Renasce restores this name.
		nomeOriginal = gameObject.name;
	}
	
	void SetIsFollowing(bool aIs)
	{
		isFollowing = aIs;
	}
	
	void SetLatPosition()
	{
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// Resets the bot as if newly spawned: revives the attributes at the same level, shows the
	/// model, moves it back to originalPos, clears the follow, attack and wander flags, and
	/// schedules the next wander in 2 to 8 seconds.
	/// </summary>
	void Renasce()
	{
		gameObject.name = nomeOriginal;
		atributosComp.isDead = false;
		atributosComp.SetLevel(level, !magico);
		if (tigerGo.renderer != null)			
			tigerGo.renderer.enabled = true;
		
		jaSeguiuOuAtacou = false;
		transform.position = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		isMovingAround= false;
		SetIsFollowing(false);
		isAtacking=false;
		nextTimeToGetTarget = Time.time + Random.Range(2,9);
		tigerGo.animation.CrossFade("idle1");
		rigidbody.velocity = Vector3.zero;
		audioMortePlayed = false;
	}
	
	
	/// <summary>
	/// Stuck detection compares the position with the one stored on the previous pass: under 0.01
	/// units of movement in 0.2 seconds while walking counts as blocked. A living bot is also
	/// reported to the player script, in mode 0 within 0.5 units, or in mode 1 within 3 units when
	/// inside 30 degrees either side of the player's forward.
	/// </summary>
	public virtual IEnumerator CheckWalk()
	{
		while(true)
		{
			if(tigerGo.animation.IsPlaying("walk") == true)
			{
				if (Vector3.Distance(transform.position, lastPosition) < 0.01f)
					flagStop = true;
				
				if (distanceFromPlayer <= 0.12f)
					flagStop = true;
			}
			else
			{
				flagStop = false;
			}
			
			// Stored after the check so the next pass measures movement over this interval.
			SetLatPosition();
			
			if(!atributosComp.isDead)
			{
				//Bot esta muito perto do player
				if( distanceFromPlayer < 0.5f )
				{
					playerScript.TargetBotWhenIdle(transform.position, 0);
				}
				else if( distanceFromPlayer < 3 ) //distancia do player a algum bot
				{
					if(playerScript != null)
					{
						// The target is flattened to the player's height so the angle is
						// horizontal. Atan2(x, z) in player space gives the angle from the
						// player's forward: local (1,0,1) gives 45 degrees and is skipped, while
						// (0.5,0,1) gives about 26.6 and is targeted.
						Vector3 targetTmp = new Vector3(transform.position.x, player.position.y, transform.position.z);
						Vector3 localTarget = player.InverseTransformPoint(targetTmp);
						float angleDiff = Mathf.Atan2 (localTarget.x, localTarget.z) * Mathf.Rad2Deg;

						if(angleDiff < 0)
							angleDiff = angleDiff * -1;
						
						if(angleDiff <= 30)
							playerScript.TargetBotWhenIdle(transform.position, 1);
					}
				}
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	// Update is called once per frame
	public virtual void Update()
	{
		// Update keeps its logic to living bots within 2.5 units of the player, and only while
		// guiStatus is 1.
		if(tigerGo == null)
			return;
		
		if(TGameManager.instance.guiStatus != 1)
			return;
		
		distanceFromPlayer = Vector3.Distance(transform.position, player.position);
		
		if(atributosComp.isDead)
		{
			goTexture.guiTexture.enabled = false;
			
			// More than 4 seconds after death the model is hidden and the body is dropped 20 units
			// below spawn height. Before that it is held at spawn height so the death clip plays
			// on the ground.
			if(atributosComp.deadTime < Time.time - 4)
			{
				if(tigerGo.renderer != null)			
					tigerGo.renderer.enabled = false;
				
				Vector3 tmpV;					
				tmpV = transform.position;
				tmpV.y = originalPos.y - 20;
				transform.position = tmpV;
			}
			else
			{
				Vector3 tmpV;				
				tmpV = transform.position;
				tmpV.y = originalPos.y;
				transform.position = tmpV;
			}
			

			if(!audioMortePlayed)
			{
				if(audioMorte && audio)
				{
					audio.clip = audioMorte;
					audio.Play();
					audioMortePlayed = true;
				}
			}
			
			//if time to renascer
			if(atributosComp.deadTime < Time.time - renascerDelay && Vector3.Distance(originalPos, player.position) > renascerDistFromPlayer)
			{
				// Respawn needs both conditions, 20 seconds and 2.5 units by default; either way
				// the return skips all living logic.
				Renasce();
				return;
			}
			return;
		}

		//hide the hp bar if the player is 1.5f units away
		if(TGameManager.instance.guiStatus != 1 || distanceFromPlayer > 1.5f)
		{
			if(goTexture != null)
				goTexture.guiTexture.enabled = false;
		}
		
		// FixedUpdate uses the same 2.5-unit cutoff, so a distant bot is neither steered nor
		// pushed.
		if(distanceFromPlayer > 2.5f)
			return;
		
		if(atributosComp.isDead)
		{
			goTexture.guiTexture.enabled = false;
		}
		else if(distanceFromPlayer <= 1.5f)
		{
			goTexture.guiTexture.enabled = true;
		}
			
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if(boxCollider != null)
			pos.y += boxCollider.size.y / 1.8f;
		
		if(cam != null)
		{
			//translate the world point into a screen point
			thisVector = cam.WorldToScreenPoint(pos);
			thisVector.x -= fullRect.width / 2;
			thisVector.y = Screen.height - thisVector.y;
		}
		
		if(atributosPlayer.isGhost)
			SetIsFollowing(false);
		
		// Order of priority. Attack when in range, or while the attack clip still plays, so a
		// started attack finishes even if the player steps away. Otherwise start following when
		// inside playerFollowDistance, or when hit within the last 3 seconds. A dead or ghost
		// player cancels attacking or following.
		if (distanceFromPlayer < atackDistance || tigerGo.animation.IsPlaying("atack") == true)
		{	
			if(atributosPlayer.isDead == false && atributosPlayer.isGhost == false)
				Atack();
			else
				isAtacking = false;
		}
		else if (isFollowing == false && distanceFromPlayer < playerFollowDistance)
		{
			if(atributosPlayer.isDead == false && atributosPlayer.isGhost == false)
				StartFollow();
			else 
				SetIsFollowing(false);
		}
		else if(isFollowing == false && lastHit > Time.time - 3) // Se nao esta seguindo e foi atacado ha menos de 3 segundos
		{
			if(atributosPlayer.isDead == false && atributosPlayer.isGhost == false)
				StartFollow();
			else
				SetIsFollowing(false);
		}
		
		//Se nao esta atacando
		if(isAtacking == false)
		{
			//se estiver parado, seta a animacao de parado
			if (direction.x == 0 && direction.z == 0)
				SetAnimToIdle();
			else
			{
				//senao, seta a animacao de caminhar
				if(!tigerGo.animation.IsPlaying("walk"))
					tigerGo.animation.CrossFade("walk");
			}
		}
		
		UpdateBarLifPos();
	}
	
	
	/// <summary>
	/// Moves the bar to the bot's viewport position plus 0.05 upward and scales its width by vida
	/// over vidaPontos. At half life, an 89.6-pixel bar becomes 44.8 pixels; inset.x stays put, so
	/// the bar shrinks from the right.
	/// </summary>
	void UpdateBarLifPos()
	{
		if(goTexture == null)
			return;
		
		if(cam == null)
			return;
		
		if(atributosComp.isDead == true)
		{
			goTexture.guiTexture.enabled = false;
			return;
		}
		
		float lifePercent = atributosComp.vida / atributosComp.vidaPontos;
		Vector3 viewportPos = cam.WorldToViewportPoint(transform.position);
		Vector3 barPos = goTexture.transform.position;
		barPos.x = viewportPos.x;
		barPos.y = viewportPos.y + 0.05f;
		goTexture.transform.position = barPos;
		Rect barInset = goTexture.guiTexture.pixelInset;
		barInset.width = fullRect.width * lifePercent;
		goTexture.guiTexture.pixelInset = barInset;
	}
	
	public virtual void FixedUpdate()
	{
		// A dead bot is pinned in place every physics step.
		if(atributosComp.isDead == true)
		{
			rigidbody.velocity = Vector3.zero;
			return;
		}

		
		if(distanceFromPlayer > 2.5f)
			return;
		
		// While recovering from a hit, the bot does no steering: it plays the hit clip and applies
		// one knockback.
		if(isTakingHit)
		{
			if(ataqueSofrido != null)
			{
				//alguns ataques magicos nao pussuem impacto fisico e animacao de hit
				if(tigerGo.animation["hit"] != null && !impactForceShieldAplayed && !ataqueSofrido.impactForceAplayed)
					if(!tigerGo.animation.IsPlaying("hit"))
						tigerGo.animation.CrossFade("hit");
				
				if(ataqueSofrido.tipo == eAtaqueTipo.arrowShield)
				{
					if(!impactForceShieldAplayed)
					{
						//vetor de impacto = vetor posPlayer - vertor Mob
						Vector3 direction = (transform.position - ataqueSofrido.posStart).normalized;
						rigidbody.AddForce(direction * 3.5f);
						impactForceShieldAplayed = true;
					}
				}
				else
				{
					if(!ataqueSofrido.impactForceAplayed)
					{
						rigidbody.AddForce(ataqueSofrido.direction * Random.Range(0, 3));
						ataqueSofrido.impactForceAplayed = true;
					}
				}
			}
			
			// Recovery ends one second after the hit's impactTime, returning to idle2.
			if(Time.time > ataqueSofrido.impactTime + 1)
			{
				isTakingHit = false;
				ataqueSofrido = null;
				tigerGo.animation.CrossFade("idle2");	
			}
		}
		else
		{
			// After adding the steering force, the velocity is rescaled to at most maxSpeed,
			// keeping its direction: 0.5 with maxSpeed 0.3 becomes 0.3.
			rigidbody.AddForce(direction * groundSpeed);
			float realSpeed = rigidbody.velocity.magnitude;
			
			if(realSpeed > 0)
				rigidbody.velocity = rigidbody.velocity / realSpeed * Mathf.Min(realSpeed, maxSpeed);
			else
				rigidbody.velocity = Vector3.zero;

			
			// Clearing the x and z quaternion components leaves only yaw, so contacts cannot leave
			// the bot tilted.
			Quaternion rot = transform.rotation;
			rot.z = 0;
			transform.rotation = rot;
			
			Quaternion rot2 = transform.rotation;
			rot2.x = 0;
			transform.rotation = rot2;
			
			//Seguindo
			if (!isFollowing)
			{
				// The velocity is zeroed after the force is queued, so a bot that is not following
				// moves only by this step's force and never coasts.
				rigidbody.velocity = Vector3.zero;
			}
			
			
			if (isFollowing)
			{
				FeedPath();
				Navigate2();
			} //Se nao esta seguindo e nao atacou o player alguma vez
			else if(!jaSeguiuOuAtacou)
				{
				//BotAI chama a rota toda hora, isMovingAround faz com que chame a cada X segs
				//chama a rota pro bot andar
				if (Time.time > nextTimeToGetTarget)
				{
					// Random spot within 0.7 units of spawn on the ground plane; the next pick
					// comes 6 to 11 seconds later.
					Vector2 randomPos = Random.insideUnitCircle * 0.7f;
					
					targetPoint = new Vector3(originalPos.x + randomPos.x, originalPos.y, originalPos.z + randomPos.y);
					nextTimeToGetTarget = Time.time + Random.Range(6, 12);
					isMovingAround = true;
				}
				
				//se estiver andando aleatoriamente
				if(isMovingAround)
				{
					// Wandering ends within 0.1 units of the target, or when a non-player collider
					// lies within 0.1 units ahead. The offset is made local because CheckCollid
					// converts it back to world space.
					bool stop = false;
					Vector3 distTmp = Vector3.zero;
					float dist = Vector3.Distance(targetPoint, transform.position);
					//se ele esta perto do target, ele para. Esse valor de 0.1f deve ser o mesmo de 'mudar target' 
					if (dist > 0.1f)
					{
						Navigate2();
						distTmp = transform.InverseTransformDirection(targetPoint - transform.position);						
					}
					else
					{
						stop = true;
					}
					
					//se ele esta colidindo, ele para!
					if(CheckCollid(distTmp))
						stop = true;
					
					if(stop == true)
					{
						rigidbody.velocity = Vector3.zero;
						direction.x = 0;
						direction.z = 0;
						isMovingAround = false;
					}
				}
			}
			
			// Stuck or too-close detection from CheckWalk overrides both following and wandering.
			if(flagStop)
			{
				direction.x = 0;
				direction.z = 0;
				rigidbody.velocity = Vector3.zero;
				isFollowing = false;
				isMovingAround = false;
				SetAnimToIdle();
			}
		}
			
	}
	
	/// <summary>
	/// Uses idle2 inside attack distance and idle1 elsewhere, and only cross-fades when that clip
	/// is not already playing, so the idle is not restarted every frame.
	/// </summary>
	public virtual void SetAnimToIdle()
	{
		string currAnimation = "idle1";
		if(distanceFromPlayer <= atackDistance)
			currAnimation = "idle2";
		
		if(!tigerGo.animation.IsPlaying(currAnimation))
			tigerGo.animation.CrossFade(currAnimation);
	}
	
	/// <summary>
	/// Returns true only when the first collider hit by an unlimited ray toward the player is the
	/// player, meaning a clear line of sight.
	/// </summary>
	public virtual bool CheckRayCast(Vector3 aDir)
	{
		RaycastHit hit = new RaycastHit();

		if( Physics.Raycast(transform.position, aDir, out hit) )
		{
			if(hit.collider.gameObject == player.gameObject)
					return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs over many frames. When idle, it waits out the interval, starts the clip, resets the
	/// shot flag, stops moving and picks a new interval. While the clip plays, it fires once past
	/// atackDelay. After the clip ends, it goes to idle2. The interval runs from the previous
	/// attack's start: a start at 10 with interval 4.5 allows the next at 14.5.
	/// </summary>
	public virtual void Atack()
	{
		jaSeguiuOuAtacou = true;
		SetIsFollowing(false);
		
		//olha pro player atual direção
		TurnToPlayer();
		
		//se ele nao esta atacando, espera o intervalo de ataque
		if(isAtacking == false)
		{
			if(Time.time < (atackStartTime + atackInterval))
				return;
			
			//play animation
			isAtacking = true;
			tigerGo.animation.CrossFade("atack", .1f);
			
			flagAtira = false;
			atackStartTime = Time.time;
			direction.x = 0;
			direction.z = 0;
			atackInterval = Random.Range(atackIntervalMin, atackIntervalMax);
		}
		//caso ele já esteja atacando
		else if(tigerGo.animation.IsPlaying("atack"))
		{
			if(tigerGo.animation["atack"].normalizedTime >= atackDelay)
			{
				if(flagAtira == false)
					Atira1();
			}
		}
		else
		{
			if(tigerGo.animation.IsPlaying("idle2") == false)
				tigerGo.animation.CrossFade("idle2", .1f);
			
			isAtacking = false;
			atackEnd = Time.time;
        }
	}
	
	/// <summary>
	/// With a blocked line of sight the bot does not follow and only turns toward the player.
	/// Otherwise a new path begins with the player's current position as both the first point and
	/// the target.
	/// </summary>
	public virtual void StartFollow()
	{
		jaSeguiuOuAtacou = true;
		SetIsFollowing(true);
		isAtacking = false;
		atirou = false;
		
		//se não há caminho livre, ele olha para o player
		Vector3 dir = player.position - transform.position;
		if(CheckRayCast(dir) == false)
		{
			SetIsFollowing(false);
			TurnToPlayer2();
		}
		else
		{
			playerPath = new UnityScript.Lang.Array();
			
			currentIdxPath = 0;
			
			Vector3 pathVec;
			pathVec = new Vector3(player.position.x,
			                      player.position.y,
			                      player.position.z);
			playerPath.Add(pathVec);
			
			targetPoint = pathVec;
		}
	}
	
	/// <summary>
	/// aDir is local; returns true when a non-player collider is hit within 0.1 units along it.
	/// </summary>
	public virtual bool CheckCollid(Vector3 aDir)
	{
		Vector3 dir = transform.TransformDirection(aDir);
		RaycastHit hit = new RaycastHit();

		if( Physics.Raycast(transform.position, dir, out hit) )
		{
			//checa se a colisao é o player ou se é uma parede e se esta proximo da parede, em volta de 0.1f 
			if(hit.collider.gameObject != player.gameObject && hit.distance <= 0.1f)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same test as CheckCollid, but it cancels following instead of returning a result.
	/// </summary>
	public virtual void CheckCollidWall(Vector3 aDir)
	{
		Vector3 dir = transform.TransformDirection(aDir);
		RaycastHit hit = new RaycastHit();

		if( Physics.Raycast(transform.position, dir, out hit) )
		{
			//checa se a colisao é o player ou se é uma parede e se esta proximo da parede, em volta de 0.1f 
			if(hit.collider.gameObject != player.gameObject && hit.distance <= 0.1f)
				SetIsFollowing(false);
		}
	}
	
	/// <summary>
	/// At the last breadcrumb it stops following and returns Vector3.zero; Navigate uses the result
	/// as its next target.
	/// </summary>
	public virtual Vector3 GetNextPath()
	{
		//Se ja é o ultimo ponto adicionado, o método retorna zero e para de seguir
		//caso nao, avança para o proximo ponto do path
		if (currentIdxPath + 1 >= playerPath.length) 
		{
			SetIsFollowing(false);
			return Vector3.zero;
		}
		else
		{
			currentIdxPath = currentIdxPath + 1;
			
			Vector3 vec = (Vector3)playerPath[currentIdxPath];
			return vec;
		}
	}
	
	public virtual void TurnToPlayer()
	{
		transform.LookAt(player.position);
		Quaternion localRot = transform.rotation;
		localRot.z = 0;
		transform.rotation = localRot;
		
		Quaternion localRot2 = transform.rotation;
		localRot2.x = 0;
		transform.rotation = localRot2;
	}
	
	/// <summary>
	/// Snaps to face the player upright, then blends 4 * deltaTime toward the full look rotation.
	/// </summary>
	public virtual void TurnToPlayer2()
	{
		transform.LookAt(player.position);
		Quaternion localRot = transform.rotation;
		localRot.z = 0;
		transform.rotation = localRot;
		
		Quaternion localRot2 = transform.rotation;
		localRot2.x = 0;
		transform.rotation = localRot2;
		
		int speedTmp = 4;
		var roter = Quaternion.LookRotation(player.position - transform.position, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, roter, Time.deltaTime * speedTmp);
	}
	
	/// <summary>
	/// Advances to the next breadcrumb within 0.05 units of the target, then slerps toward it and
	/// sets the direction.
	/// </summary>
	public virtual void Navigate()
	{
		Quaternion roter = new Quaternion();
		
		//get next path if reaches target
		if (Vector3.Distance(targetPoint, transform.position) < 0.05f)
			targetPoint = GetNextPath();
		
		roter = Quaternion.LookRotation( targetPoint - transform.position, Vector3.up );
		//rotation speed
		int speedTmp = 4;
        transform.rotation = Quaternion.Slerp(transform.rotation, roter, Time.deltaTime * speedTmp);//slerp= both axis smoothly lerp = X axes smoothly
        
		//get direction
		direction = targetPoint - transform.position;
		direction.Normalize();
	}
	
	/// <summary>
	/// LookAt is used only to read the wanted yaw. The saved angles then get only their y smoothed
	/// by SmoothDampAngle over about 0.2 seconds, with yVelocity carried between calls.
	/// </summary>
	public virtual void Navigate2()
	{
		//get direction
		direction = targetPoint - transform.position;
		direction.Normalize();
        
		Vector3 targetPos = targetPoint;
            
  		Vector3 angles = transform.rotation.eulerAngles;
       transform.LookAt(targetPos);
       float playerAngleY = transform.rotation.eulerAngles.y;
   
       float angle = Mathf.SmoothDampAngle(angles.y, playerAngleY,ref yVelocity, 0.2f);
       angles.y = angle;
       transform.rotation = Quaternion.Euler(angles);
	}
	
	/// <summary>
	/// Adds a breadcrumb once the player is more than 0.1 units from the last one, jittered by up
	/// to 0.1 in x. It adds up to 0.16 more near attack range: with atackDistance 0.2, that is
	/// within 0.4 units. With a clear line of sight the bot jumps to the newest point and skips
	/// older ones; otherwise targetPoint is unchanged.
	/// </summary>
	public virtual void FeedPath()
	{
		if(playerPath == null)
			return;
		
		if(playerPath.length == 0)
			return;
		
		var vecNow =(Vector3)playerPath[playerPath.length-1];
		
		
		//se houver distancia entre o ultimo ponto do path e o player , adciona um path novo

		if (Vector3.Distance(vecNow, player.position) > 0.1f)
		{
			//cria novo path
			Vector3 pathVec;
			pathVec = new Vector3(player.position.x,
			                      player.position.y,
			                      player.position.z);
			
			//add new random value for x
			float ranX = Random.Range(-0.1f, 0.1f);
			pathVec += Vector3.right * ranX;
			if (distanceFromPlayer < atackDistance + 0.2f)
			{
				Vector2 randomPos = Random.insideUnitCircle * 0.16f;
				pathVec.x += randomPos.x;
				pathVec.z += randomPos.y;
			}
			
			//atribui o path
			playerPath.Add(pathVec);
			
			Vector3 dir = player.position - transform.position;
			//se a direção é permitida, aponta o target para o player e ajusta currentIdxPath para obter o último ponto do path 
			if(CheckRayCast(dir) == true)
			{
				currentIdxPath = playerPath.length - 1;
				targetPoint = pathVec;
			}
		}
	}
	
	
	/// <summary>
	/// Finds the shoot manager lazily; if none exists, flagAtira stays false and Atack retries next
	/// frame. Setting flagAtira limits each attack clip to one shot. Range is atackDistance plus
	/// 0.1, and magical bots deal danoMagico.
	/// </summary>
	private void Atira1()
	{
		if(ReferenceEquals(shootManager, null))
			if(GetShootManager() == false)
				return;
	
		flagAtira = true;
		
		//ataque
		TAtaqueStruct obj = new TAtaqueStruct();
		obj.transfOrigem = transform;
		obj.posStart = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		obj.distancia = atackDistance + 0.1f;
		obj.dano = atributosComp.danoFisico;
		obj.projectile = projectile;
		obj.projetil = 1;
		
		if(magico)
		{
			obj.tipo = TYPE_ATAQUE.MAGICO;
			obj.dano = atributosComp.danoMagico;
		}
		
		obj.fromPlayer=false;
		
		shootManager.Atira(obj);
		
		if(audioAttack && audio)
		{
			audio.clip = audioAttack;
			audio.Play();
		}
	}
	
	/// <summary>
	/// Looks up the object named "ShootManager" and caches its TShootManager; returns false when
	/// either is missing.
	/// </summary>
	private bool GetShootManager()
	{
		GameObject obj = GameObject.Find("ShootManager");
		if(obj != null)
			shootManager = (TShootManager)obj.GetComponent(typeof(TShootManager));
	
		if(shootManager == null)
			return false;
		else
			return true;
	}
	
	/// <summary>
	/// Collects every Transform under "Waypoints" except the parent and targets the nearest one.
	/// </summary>
	public virtual void GetWaypoints()
	{
		GameObject parent = GameObject.Find("Waypoints");
		if(parent == null)
			return;
		
		
		Component[] children = parent.GetComponentsInChildren(typeof(Transform));
		waypoints = new UnityScript.Lang.Array();
		foreach (Transform child in children)
		{
			if (child != parent.transform)
		    	waypoints.Add(child);
		}
		targetPoint = GetCloseWayPoint(Vector3.zero);
	
	}
	
	/// <summary>
	/// Returns the nearest waypoint not exactly at aPosExcluded, or Vector3.zero when there are
	/// none.
	/// </summary>
	public virtual Vector3 GetCloseWayPoint(Vector3 aPosExcluded)
	{
		Vector3 vec = Vector3.zero;
		float minDist = 999999;
		
		foreach (Transform child in waypoints)
		{
			if(child.position == aPosExcluded)
				continue;

			float dist  =Vector3.Distance(transform.position, child.position);
			if(dist < minDist)
			{
				minDist = dist;
				vec = child.position;
			}
		}
		
		return vec;
	}
	
	public virtual void TakeHit(TAtaqueStruct aAtaque)
  	{
		// Ignores hits on a dead bot, hits already applied, and hits not from the player.
		if(atributosComp.isDead)
			return;
		
		if(aAtaque.danoAplicado)
			return;
		
		if(aAtaque.fromPlayer == false)
			return;
		
		
		ataqueSofrido = aAtaque;
		this.PlaySound(audioImpact);
		
		if(atributosComp != null)
		{
			//Se o ataque for fisico, aplica dano fisico, caso contrario aplica dano magico.
			if(aAtaque.tipo == eAtaqueTipo.ataque1 || aAtaque.tipo == eAtaqueTipo.ataque2)
				atributosComp.ApplayDano((int)aAtaque.dano, 0);
			else
				atributosComp.ApplayDano(0, (int)aAtaque.dano);
			
			
			//se morreu
			if(atributosComp.isDead)
			{
				if(tigerGo.animation["dead"] != null)
					tigerGo.animation.CrossFade("dead");
				
				gameObject.name = "Ground";
				
				//define xp e grana distribuida
				float xpDistribuida = atributosComp.xp;
				// Reward before the bonus: xp 100 gives 100 / 20 + 4 = 9. The integer Random.Range
				// picks a bonus percentage from 20 to 34.
				xpDistribuida = (xpDistribuida /20) + 4;
				xpDistribuida = xpDistribuida + TUtil.GetValorFromPercent(xpDistribuida, Random.Range(20,35));
				atributosComp.granaDistribuida = (int)xpDistribuida;
				
				//manda msg para dar xp e grana para o player
				aAtaque.transfOrigem.gameObject.SendMessage("TakeXP", atributosComp, SendMessageOptions.DontRequireReceiver);
				
			}
			
			//apply force
			float danoPer = TUtil.GetPercent(aAtaque.dano, atributosComp.vida);
			// Clamped to 5..90 and compared with a random 0..25, so 25 or more always staggers and
			// 5 staggers about one time in five.
			if(danoPer > 90) danoPer = 90;
			if(danoPer < 5) danoPer = 5;

			if( danoPer > Random.Range(0f, 25f))
				this.isTakingHit = true;
			
			//Efeitos do impacto
			if(aAtaque.tipo == eAtaqueTipo.arrowShield)
			{
				// Shield hits always stagger and re-arm their push. They never set danoAplicado,
				// so the same shield attack can hit again.
				this.isTakingHit = true;
				impactForceShieldAplayed = false;
			}
			else
			{
				// Marks the attack applied so this struct cannot deal damage twice. A missing
				// effect name becomes empty before being sent to the HitEffect child.
				aAtaque.danoAplicado = true;
				if(aAtaque.danoEfeito == null)
					aAtaque.danoEfeito = string.Empty;
				
				Transform childTransform = transform.FindChild("HitEffect");
				if(childTransform != null)
		   			childTransform.gameObject.SendMessage("StartEffect", aAtaque.danoEfeito, SendMessageOptions.DontRequireReceiver);
			}
			
			// Starts the 3-second chase window checked in Update.
			lastHit = Time.time;	
		}
  	}
	
		
	/// <summary>
	/// All sounds share one AudioSource, so a new clip cuts off the one playing.
	/// </summary>
	void PlaySound(AudioClip aClip)
	{
	   if(aClip && audio)
	   {
	      audio.clip = aClip;
	      audio.Play();
	   }
   	}	  
}
