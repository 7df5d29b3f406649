/*
 * Drives an enemy bot with a rigidbody. Each frame, Update measures the distance to the player and
 * chooses between attacking, starting a chase and idling. FixedUpdate turns that choice into
 * forces, turning, hit reactions and random wandering around the spawn point. Fields such as
 * isFollowing, isAtacking, direction, targetPoint and flagStop carry state between the two loops
 * and the CheckWalk coroutine. TakeHit is called from outside, applies damage through TAtributos
 * and may stun the bot; once dead, the bot hides below the map until Renasce restores it at
 * originalPos. Start must run first, since it caches the child "bot3d", both attribute components
 * and originalPos.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;


[System.Serializable]
public class BotAI_Copia : MonoBehaviour
{
	/// <summary>
	/// Filled only by GetWaypoints with the child transforms of the "Waypoints" object, without the
	/// parent itself, and read by GetCloseWayPoint.
	/// </summary>
	private Array waypoints;
	/// <summary>
	/// Point that Navigate2 steers toward: a recorded player position while following, or a random
	/// point near originalPos while wandering.
	/// </summary>
	private Vector3 targetPoint = Vector3.zero;
	private Vector3 lastTargetPoint = Vector3.zero;
	private int estado;
	/// <summary>
	/// Normalized force direction applied in each FixedUpdate; Update treats zero x and z as
	/// standing still and shows an idle animation.
	/// </summary>
	private Vector3 direction;

	public bool debugLogFlag;
	
	/// <summary>
	/// Force magnitude derived in Start from the attribute velocidade.
	/// </summary>
	private float groundSpeed;
	public Transform player;
	/// <summary>
	/// Update starts a chase only when the bot is not already following and is at least this far
	/// from the player.
	/// </summary>
	public float playerFollowDistance = 0.9f;
	private Transform tigerGo;
	private bool isFollowing = false;
	
	/// <summary>
	/// Recomputed at the top of each Update, then read by CheckWalk, SetAnimToIdle and FeedPath.
	/// </summary>
	private float distanceFromPlayer;
	/// <summary>
	/// Growing list of Vector3 player positions; currentIdxPath indexes the entry being chased.
	/// </summary>
	private Array playerPath;
	private int currentIdxPath;
	
	private bool isAtacking;
	/// <summary>
	/// Update attacks when the player is closer than this, and Atira1 gives the strike a reach of
	/// this value plus 0.1.
	/// </summary>
	public float atackDistance = 0.2f;
	public float atackRate = 3f;
	/// <summary>
	/// Normalized time of the atack clip (0 to 1) after which Atira1 fires once per swing.
	/// </summary>
	public float atackDelay = 0.4f;
	
	/// <summary>
	/// Each swing draws a new wait between these bounds, and that wait must pass after
	/// atackStartTime before the next swing starts.
	/// </summary>
	public float atackIntervalMin = 3f;
	public float atackIntervalMax = 6f;
	private float atackInterval;
	
	private float atackAnimStartTime;
	private float atackStartTime;
	private float atackEnd;
	
	public float maxSpeed = 0.3f;
	private TShootManager shootManager;
	private bool atirou;
	
	/// <summary>
	/// SmoothDampAngle state, kept between Navigate2 calls so yaw turns smoothly.
	/// </summary>
	private float yVelocity = 0.0f;
	
	//controle de hit
	private bool isTakingHit = false;
	/// <summary>
	/// Set by TakeHit; FixedUpdate reads it while isTakingHit and clears it about one second after
	/// its impactTime.
	/// </summary>
	private TAtaqueStruct ataqueSofrido = null;	
	private TAtributos atributosComp;
	private TAtributos atributosPlayer;
	public int level;
	public bool magico;
	/// <summary>
	/// Set by Atira1 so each swing deals damage only once; reset when a new swing starts.
	/// </summary>
	private bool flagAtira = false;
	/// <summary>
	/// Makes the arrowShield push happen once per hit; TakeHit rearms it.
	/// </summary>
	private bool impactForceShieldAplayed = false;
	
	/// <summary>
	/// Time of the last damage taken; the initial -1 keeps the "hit in the last 3 s" chase check
	/// false until the first hit.
	/// </summary>
	private float lastHit = -1;
	
	public float renascerDelay = 20; //vinte segundos pra renascer
	/// <summary>
	/// Respawn also happens before renascerDelay when the player is farther than this from
	/// originalPos.
	/// </summary>
	public float renascerDistFromPlayer = 2.5f;
	/// <summary>
	/// Earliest time of the next random wander target.
	/// </summary>
	private float nextTimeToGetTarget = 0f;
	
	private Vector3 originalPos;
	/// <summary>
	/// Becomes true after the first attack or chase and stops wandering until Renasce clears it.
	/// </summary>
	private bool jaSeguiuOuAtacou = false;
	private bool isMovingAround = false;
	
	public virtual void Start (){
	
		//setup animations
		if ( tigerGo == null ) tigerGo = transform.FindChild("bot3d");
		// Playing once makes IsPlaying("atack") turn false when the clip ends, which is how Atack
		// detects the end of a swing.
		tigerGo.animation["atack"].wrapMode = WrapMode.Once;
		// The hit and dead clips are optional, so they are configured only if present.
		if ( tigerGo.animation["hit"] != null ) tigerGo.animation["hit"].wrapMode = WrapMode.Once;
		if ( tigerGo.animation["dead"] != null ) tigerGo.animation["dead"].wrapMode = WrapMode.Once;
		
		atributosComp = GetComponent<TAtributos>();
		// The level is applied before the attack rate and speed are read from the attributes.
		atributosComp.SetLevel(level,!magico);
		
		//*** exceções de atributos baseado no level
		atackRate = atributosComp.ataqueRateFisico;
		// For example, velocidade 1 gives 1*0.8+0.1 = 0.9, and velocidade 0 still gives a force of
		// 0.1.
		groundSpeed = (atributosComp.velocidade * 0.8f) + 0.1f;
		
		// A higher attack rate plays the swing faster, which shortens each attack.
		tigerGo.animation["atack"].speed = atackRate;
		atributosPlayer = player.GetComponent<TAtributos>();

		// Physics cannot rotate the body; only code sets the rotation.
		rigidbody.freezeRotation = true;
		
		// Copy of the spawn position, used as the wander center and the respawn point.
		originalPos = new Vector3(transform.position.x, transform.position.y, transform.position.z); //vector3 aux

		// Integer Random.Range excludes its maximum, so the first wander starts 2 to 8 whole
		// seconds after Start.
		nextTimeToGetTarget = Time.time + Random.Range(2,9);
		
		// Seeds lastPosition before CheckWalk first compares against it.
		SetLatPosition();
		StartCoroutine("CheckWalk");
	}
	
	private void SetIsFollowing(bool aIs){
		isFollowing = aIs;
	}
	
	/// <summary>
	/// Records the current position so CheckWalk can measure movement over its next 0.2 s tick.
	/// </summary>
	private void SetLatPosition(){
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}
	
	private void Renasce(){
		atributosComp.isDead = false;
		// Calls SetLevel again, as Start does.
		atributosComp.SetLevel(level,!magico);
		if ( tigerGo.renderer != null ) 	tigerGo.renderer.enabled = true;
		jaSeguiuOuAtacou = false;
		transform.position = new Vector3(originalPos.x,originalPos.y,originalPos.z);	//*** reseta para determinar posicao
		isMovingAround = false;
		// Clearing following and attacking stops the bot from striking as soon as it respawns.
		SetIsFollowing(false);																//seta variaveis para não atacar logo ao renascer
		isAtacking = false;
		// Gives the bot a fresh random delay before it wanders again.
		nextTimeToGetTarget = Time.time + Random.Range(2,9);
		tigerGo.animation.CrossFade("idle1");
		
		// Drops any velocity left from before death or the 20-unit drop.
		rigidbody.velocity = Vector3.zero;
		
		DebugLog(" RENASCEU  ");
	}

	private Vector3 lastPosition;
	private bool flagStop = false;
	
	// *** verifica o animation para saber se chegou em idle
	public virtual IEnumerator CheckWalk() {
		while (true) {

			if ( tigerGo.animation.IsPlaying("walk") ){
				// Moving less than 0.01 in 0.2 s while the walk clip plays counts as stuck;
				// FixedUpdate then stops all movement.
				if ( Vector3.Distance(transform.position, lastPosition) < 0.01f )	flagStop = true;
				// Reaching within 0.12 of the player also stops the walk.
				if ( distanceFromPlayer <= 0.12f ) flagStop = true;
			}
			else
				flagStop = false;
		
			SetLatPosition();
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public virtual void Update () {
		// Update does nothing until Start has found "bot3d".
		if ( tigerGo == null ) return;

		distanceFromPlayer = Vector3.Distance(transform.position,player.position);
		
		if ( atributosComp.isDead ){ //morre e some
			// Four seconds after death, the body is hidden and moved 20 units below the spawn
			// height.
			if ( atributosComp.deadTime < Time.time - 4 ){
				if ( tigerGo.renderer != null ) tigerGo.renderer.enabled = false;
				Vector3 newPos = transform.position;
				newPos.y = originalPos.y - 20;
				transform.position = newPos;
			}	
			
			//verifica se renasce distante do player ou depois de certo tempo
			if ( atributosComp.deadTime < Time.time - renascerDelay || Vector3.Distance(originalPos, player.position) > renascerDistFromPlayer ){
				Renasce();
			}
			
		}
		else{
		
		
			// A ghost player cancels any chase.
			if ( atributosPlayer.isGhost ) SetIsFollowing(false);
		
			// :::: inicia ataque
			if ( distanceFromPlayer < atackDistance || tigerGo.animation.IsPlaying("atack") ){ //inicia ataque
				if ( !atributosPlayer.isDead && !atributosPlayer.isGhost )	Atack();
				else isAtacking = false;
			}
			//::: inicia follow
			else if ( !isFollowing && distanceFromPlayer >= playerFollowDistance ){ //inicia seguimento
				if ( !atributosPlayer.isDead && !atributosPlayer.isGhost )	StartFollow();
				else SetIsFollowing(false);
			}else if ( !isFollowing && lastHit > Time.time - 3  ){ //inicia seguimento ao receber porrada
				if ( !atributosPlayer.isDead && !atributosPlayer.isGhost )	StartFollow();
				else SetIsFollowing(false);
			}
			
			
			// When not attacking, the animation follows whether a direction is set.
			if ( !isAtacking ){
				if ( direction.x == 0 && direction.z == 0  )	SetAnimToIdle();
				else if ( !tigerGo.animation.IsPlaying("walk") )	tigerGo.animation.CrossFade("walk");
			}
		}
		
	}
	
	public virtual void FixedUpdate () {
		
		if ( atributosComp.isDead ){
			// A dead bot stays still.
			rigidbody.velocity = Vector3.zero;
		}
		else{
		
			
			//::: logica de tomar hit
			if ( isTakingHit ){
				//aplica uma força para a bixeca tomar umas roladas ao tomar ataque fisico
				if ( ataqueSofrido != null ){
					if ( tigerGo.animation["hit"] != null ) tigerGo.animation.CrossFade("hit");
				
					// Physical attacks push the bot by the attack direction times 0, 1 or 2
					// (integer Random.Range), once per attack struct.
					if ( ataqueSofrido.tipo == eAtaqueTipo.ataque1 || ataqueSofrido.tipo == eAtaqueTipo.ataque2 ){
						if ( ataqueSofrido.impactForceAplayed == false ){
							rigidbody.AddForce(ataqueSofrido.direction * Random.Range(0,3)); //efeito de impacto
							ataqueSofrido.impactForceAplayed = true;
						}
					}
					else if ( ataqueSofrido.tipo == eAtaqueTipo.arrowShield ){
						if ( impactForceShieldAplayed == false ){
							// The shield pushes the bot away from where the arrow started, with a
							// fixed strength of 3.5.
							Vector3 vecImp = ( transform.position - ataqueSofrido.posStart ).normalized; //usa a posa do inicio do arrow para não encostar nesse sentido
							rigidbody.AddForce(vecImp * 3.5f); //efeito de impacto
							impactForceShieldAplayed = true;
						}
					}
					
				}
				
				//trava controle de direcao
				if ( Time.time > ataqueSofrido.impactTime + 1 ){
					isTakingHit = false;
					ataqueSofrido = null;
					tigerGo.animation.CrossFade("idle2");
					
					rigidbody.velocity = Vector3.zero;
				}
	
			}else{
	
				//move the character based on our navigation code
				rigidbody.AddForce(direction * groundSpeed);
	
				//limits the velocity.
				float mag = rigidbody.velocity.magnitude;
				// Caps the speed and keeps the direction; for example, a speed of 0.6 with
				// maxSpeed 0.3 is scaled down to 0.3.
				if (mag > 0)
					rigidbody.velocity = rigidbody.velocity / mag * Mathf.Min(mag, maxSpeed);
				else
					rigidbody.velocity = Vector3.zero;
	
				//"levelTheTank"
				Quaternion rot = transform.rotation;
				// Zeroes the x and z parts of the rotation so only yaw remains and the bot stays
				// upright.
				rot.z = 0;
				transform.rotation = rot;
				rot = transform.rotation;
				rot.x = 0;
				transform.rotation = rot;
				
				// *** zera velocidade se não estiver seguindo
				if ( !isFollowing ) rigidbody.velocity = Vector3.zero;
				
				// While chasing, the newest player position is added first, then the bot steers
				// toward targetPoint.
				if ( isFollowing ){
					FeedPath();
					Navigate2();
				}else if ( !jaSeguiuOuAtacou ){
					// *** aleatorio
					if ( Time.time > nextTimeToGetTarget ){
						
						// Picks a random point within 0.7 of the spawn point, at the spawn height.
						Vector2 v2 = Random.insideUnitCircle * 0.7f;
						targetPoint = new Vector3(originalPos.x + v2.x , originalPos.y, originalPos.z + v2.y);
						// The next wander target comes 6 to 11 whole seconds later.
						nextTimeToGetTarget = Time.time + Random.Range(6,12);
						isMovingAround = true;
						
						DebugLog(" targetPoint:"+targetPoint + " time:" + Time.time);
					}
					if ( isMovingAround ){	//segue random
						bool checado = false;
						Vector3 aux = Vector3.zero;
						float dista = Vector3.Distance(targetPoint,transform.position);
						// Coming within 0.1 of the target counts as arriving.
						if ( dista > 0.1f ){
							Navigate2();
							
							// Local-space direction to the target, for CheckCollid; it stays zero
							// once the bot has arrived.
							aux = transform.InverseTransformDirection(targetPoint - transform.position);
							DebugLog(" navigate2" + " dist: " + dista  + " time:" + Time.time);
						}else checado = true;
						// Something other than the player within 0.1 ahead also ends the wander.
						if ( CheckCollid(aux) ) checado = true;
						if ( checado ){			//chegou no ponto
							rigidbody.velocity = Vector3.zero;
							direction.x = 0;
							direction.z = 0;
							isMovingAround = false;
							DebugLog(" Parou "  + " time:" + Time.time);
						}
					}

				}
				
				// ***controle anterior! atualmente verifica animation
				if ( flagStop ){
						direction.x = 0;
						direction.z = 0;
						rigidbody.velocity = Vector3.zero;
						// Stopping ends the chase; Update may start a new one on a later frame if
						// the distance rules still allow it.
						isFollowing = false;
						isMovingAround = false;
						
						SetAnimToIdle();
				}
			}
		}
	}
		
	/// <summary>
	/// Uses idle2 inside attack range and idle1 elsewhere, and crossfades only when that clip is
	/// not already playing, so it does not restart.
	/// </summary>
	public virtual void SetAnimToIdle(){
		string anim = "idle1";
		if ( distanceFromPlayer <= atackDistance ) anim = "idle2";
		
		
		if ( !tigerGo.animation.IsPlaying(anim) ) tigerGo.animation.CrossFade(anim);
	}
	
	// Cast a ray to see if we're clear to rush to the player
	public virtual bool CheckRayCast(Vector3 aDir) {
		RaycastHit hit;
		bool rayHited = Physics.Raycast (transform.position, aDir, out hit);
		// True only when the first collider hit belongs to the player; a blocked ray or no hit
		// gives false.
		if ( rayHited && hit.collider.gameObject == player.gameObject ) return true;
		else return false;
	
	}
	
	public virtual void Atack(){
		// Once the bot has attacked, it no longer wanders.
		jaSeguiuOuAtacou = true;
		SetIsFollowing(false);
		TurnToPlayer();
		
		if ( !isAtacking ){
			// Cooldown: with atackStartTime 10 and atackInterval 4.2, no swing starts before 14.2.
			// Both start at zero, so the first swing comes at once.
			if ( Time.time < atackStartTime + atackInterval ) return;
			
			isAtacking = true;
			tigerGo.animation.CrossFade("atack",0.1f);
			flagAtira = false;
			
			atackStartTime = Time.time;
			direction.x = 0;
			direction.z = 0;
			
			atackInterval = Random.Range(atackIntervalMin,atackIntervalMax);
		}else{
			if ( tigerGo.animation.IsPlaying("atack") ){
				// With atackDelay 0.4, the strike fires once the clip is 40% through.
				if ( tigerGo.animation["atack"].normalizedTime >= atackDelay ){
					if ( !flagAtira )	Atira1();
				}
			}
			else{
				// The clip has ended, so the swing is finished and the cooldown timing takes over.
				if ( !tigerGo.animation.IsPlaying("idle2") ) tigerGo.animation.CrossFade("idle2",0.1f);
				isAtacking = false;
				atackEnd = Time.time;
				DebugLog(" atackEnd: " + atackEnd);
			}
		}
	}
	
	public virtual void StartFollow(){
		DebugLog(" start folow ");
		// Starting a chase also ends random wandering for good until the bot respawns.
		jaSeguiuOuAtacou = true;

		SetIsFollowing(true);
		isAtacking = false;
		atirou = false;
		
		Vector3 dir2 = player.position - transform.position;
		// Without line of sight the bot only turns toward the player and does not chase.
		if ( !CheckRayCast(dir2) ){
			SetIsFollowing(false);
			TurnToPlayer2();
		}else{
			// A new path starts with the player's current position as its only entry, at index 0.
			playerPath = new Array();
			currentIdxPath = 0;
			
			Vector3 positionToReach = new Vector3(player.position.x, player.position.y, player.position.z);
			playerPath[playerPath.length] = positionToReach;
			
			targetPoint = positionToReach;
		}
	}
	
	//colisao dos pés
	public virtual bool CheckCollid(Vector3 aDir) {	//aDir = Local Space
		Vector3 dirWorldSpace = transform.TransformDirection(aDir);
		RaycastHit hit;
		bool rayHited = Physics.Raycast (transform.position, dirWorldSpace, out hit);
		// True when a collider other than the player's is within 0.1 in that direction.
		if ( rayHited && hit.collider.gameObject != player.gameObject &&  hit.distance<=0.1f ) return true;
		else return false;
	}
	
	public virtual void CheckCollidWall(Vector3 aDir) {	//aDir = Local Space
		Vector3 dirWorldSpace = transform.TransformDirection(aDir);
		RaycastHit hit;
		bool rayHited = Physics.Raycast (transform.position, dirWorldSpace, out hit);
		// Same test as CheckCollid, but a hit ends the chase instead of returning a result.
		if ( rayHited && hit.collider.gameObject != player.gameObject &&  hit.distance<=0.1f ) {
			SetIsFollowing(false);
			DebugLog(" parou de seguir");
		}
	}
	
	public virtual Vector3 GetNextPath(){
		Vector3 position;
		// Moves to the next recorded point; past the last one, it stops following and returns
		// Vector3.zero.
		if ( currentIdxPath + 1 < playerPath.length ){
			++currentIdxPath;
			position = (Vector3)playerPath[currentIdxPath];
			return position;
		}
		else{
			SetIsFollowing(false);
			return Vector3.zero;
		}
	}
	
	public virtual void TurnToPlayer(){
		// Snaps to face the player, then removes the tilt.
		transform.LookAt(player.position);
		Quaternion rot = transform.rotation;
		rot.z = 0;
		transform.rotation = rot;
		rot = transform.rotation;
		rot.x = 0;
		transform.rotation = rot;
	}
	
	public virtual void TurnToPlayer2(){
		transform.LookAt(player.position);
		Quaternion rot = transform.rotation;
		rot.z = 0;
		transform.rotation = rot;
		rot = transform.rotation;
		rot.x = 0;
		transform.rotation = rot;
		
		float speed = 4f;
		Quaternion rotation;
        // After the snap, slerps toward the player direction at deltaTime*4 per frame.
        rotation = Quaternion.LookRotation (player.position - transform.position, Vector3.up);
        transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * speed);
        
        DebugLog(" rot to " + rotation.y + " " + Time.time);
	}
	
	public virtual void Navigate(){
		Quaternion newRot;
		
		//chegou no ponto
		float dist = Vector3.Distance(targetPoint,transform.position);
		// Within 0.05 of the current point, the bot advances along playerPath.
		if ( dist <= 0.05f ){
				targetPoint = GetNextPath();
		}
		
		//navega
		newRot = Quaternion.LookRotation (targetPoint - transform.position, Vector3.up);

        int speed = 4;
        transform.rotation = Quaternion.Slerp (transform.rotation, newRot, Time.deltaTime * speed);
		
		direction = targetPoint - transform.position;
		direction.Normalize();
	}
	
	public virtual void Navigate2(){
        // Force direction points straight at targetPoint.
        direction = targetPoint - transform.position;
        direction.Normalize();

		
		Vector3 simplePos = targetPoint;
		Vector3 currEulerAngles = transform.rotation.eulerAngles;
	    // LookAt is used only to read the goal yaw; the earlier x and z angles are restored, and
	    // yaw eases toward the goal over about 0.2 s.
	    transform.LookAt( simplePos );
	    float goalAngleY = transform.rotation.eulerAngles.y;
	    currEulerAngles.y = Mathf.SmoothDampAngle( currEulerAngles.y, goalAngleY, ref yVelocity, 0.2f );
		transform.rotation = Quaternion.Euler(currEulerAngles);

	}
	
	public virtual void FeedPath(){
		
		if ( playerPath == null ) return;
		if ( playerPath.length == 0 ) return;	//seta array do path evitando erro de cast
		
		Vector3 lastPath = (Vector3)playerPath[playerPath.length-1];
		
		
		//verifica se player saiu da posicao no ultimo path
		if ( Vector3.Distance(lastPath, player.position) > 0.1f ){
			Vector3 positionToReach = new Vector3(player.position.x, player.position.y, player.position.z);	//cria copia
			
			// *** evitar super colisao x
			float randomDif = Random.Range(-0.1f,0.1f);
			positionToReach += Vector3.right * randomDif;
			
			// Near attack range, a further random offset of up to 0.16 is added.
			if ( distanceFromPlayer < atackDistance + 0.2f ){		//prevencao de ficar no mesmo ponto
				Vector2 v2 = Random.insideUnitCircle * 0.16f;
				positionToReach.x += v2.x;
				positionToReach.z += v2.y;
			}
			
			
			playerPath[playerPath.length] = positionToReach;
			
			Vector3 dir = player.position - transform.position;
			// With line of sight, the bot jumps straight to the newest point; otherwise it keeps
			// following older points in order.
			if ( CheckRayCast(dir) ){
				currentIdxPath = playerPath.length-1;
				targetPoint = positionToReach;
			}
		}
	}
	
	//dispara porta de ataque fisico
	private void Atira1(){
		// The shoot manager is looked up on first use; if none is found, no strike is made.
		if ( shootManager == null && !GetShootManager() ) return;
		flagAtira = true;
		TAtaqueStruct aAtaque = new TAtaqueStruct();
		aAtaque.transfOrigem = transform;
		aAtaque.posStart = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// The strike reaches 0.1 beyond the attack distance.
		aAtaque.distancia = atackDistance + 0.1f;
		aAtaque.dano = atributosComp.danoFisico;
		aAtaque.projetil = 1;
		
		aAtaque.fromPlayer = false;
		shootManager.Atira(aAtaque);
	}

	private bool GetShootManager(){
		GameObject gopsMngr = GameObject.Find("ShootManager");
		if ( gopsMngr != null ) shootManager = gopsMngr.GetComponent<TShootManager>();
		return (shootManager != null);
	}
	
	public virtual void GetWaypoints(){
		GameObject gettingWaypoints = GameObject.Find("Waypoints");
		if ( gettingWaypoints == null )
			return;
		
		Transform[] waypointsTmp = gettingWaypoints.GetComponentsInChildren<Transform>();
		waypoints = new Array();
		
		
		foreach ( Transform waypoint in waypointsTmp) {
			// GetComponentsInChildren includes the root transform, so it is skipped.
			if ( waypoint == gettingWaypoints.transform ) continue;
			waypoints[waypoints.length] = waypoint;
		}
		
		targetPoint  = GetCloseWayPoint(Vector3.zero);
	}
	
	public virtual Vector3 GetCloseWayPoint(Vector3 aPosExcluded){
		Vector3 closePath = Vector3.zero;
		
		float dist = 999999;
		float distCheck;
		
		foreach ( Transform point in waypoints ) {
			// Skips any waypoint exactly at aPosExcluded; if none is left, the result stays
			// Vector3.zero.
			if ( point.position == aPosExcluded ) continue;
			
			distCheck = Vector3.Distance(transform.position,point.position);
			if ( distCheck < dist ){
				dist = distCheck;
				closePath = point.position;
			}
		}
		
		return closePath;
	}
	
	public virtual void TakeHit( TAtaqueStruct aAtaque ){
	
		if ( atributosComp.isDead ) return;
		// Ignores hits while dead, attacks already applied, and attacks not from the player.
		if ( aAtaque.danoAplicado == true ) return;
		if ( aAtaque.fromPlayer == false ) return;
		
		ataqueSofrido = aAtaque;	//seta variável de acesso ao ataque que tomou
		
		if ( atributosComp != null ){
			// Physical attack types go in the first damage argument; all others go in the second.
			if ( aAtaque.tipo == eAtaqueTipo.ataque1 || aAtaque.tipo == eAtaqueTipo.ataque2 )
				atributosComp.ApplayDano((int)aAtaque.dano,0);
			else
				atributosComp.ApplayDano(0,(int)aAtaque.dano);
			
			if ( atributosComp.isDead ){
				if ( tigerGo.animation["dead"] != null ) tigerGo.animation.CrossFade("dead");
				
				
				// On a kill, the attacker is sent the bot's xp.
				aAtaque.transfOrigem.gameObject.SendMessage("TakeXP",atributosComp.xp,SendMessageOptions.DontRequireReceiver);	//add xp
				Debug.Log(" enviou xp " + atributosComp.xp);
			
				
			}

			// Stun chance: a percentage from TUtil.GetPercent of the damage against vida, clamped
			// to 5..90, beats a roll in 0..25. For example, 10 gives about a 40% chance, and 25 or
			// more always stuns.
			float porc = TUtil.GetPercent(aAtaque.dano,atributosComp.vida);
			if ( porc > 90.0f ) porc = 90.0f;
			if ( porc < 5.0f ) porc = 5.0f;
			
			float sorte = Random.Range(0f,25f);		//sorteia para ver se fica stunado, é mais dificil com muita vida
			if ( porc > sorte ) isTakingHit = true;
			
			// Shield hits always stun and rearm the push, without marking the damage as applied.
			if ( aAtaque.tipo == eAtaqueTipo.arrowShield ){
				isTakingHit = true;
				impactForceShieldAplayed = false;
			}else{		//fire e flameterno usam esse efeito
				// Marks the attack struct so the same attack is not applied twice.
				aAtaque.danoAplicado = true;
				//EFEITO
				if ( aAtaque.danoEfeito == null ) aAtaque.danoEfeito = "";
			
				Transform gHit = transform.FindChild("HitEffect");
				if ( gHit != null ){
					gHit.gameObject.SendMessage("StartEffect",aAtaque.danoEfeito,SendMessageOptions.DontRequireReceiver);
				}
			}
			
			
			
			lastHit = Time.time;
		}
		
		DebugLog(" bicho tomo porrada " + aAtaque.dano);
	}
	
	// ==============================================
	private void DebugLog( string aText){
		if ( debugLogFlag ) Debug.Log(aText);
	}
	
	public virtual void Main () {
	
	}
	
	
}
