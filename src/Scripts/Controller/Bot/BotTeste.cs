/*
 * Test bot that walks straight at the player: each physics step, Navigate turns its yaw toward the
 * player with smoothing, and a force of groundSpeed pushes it along its facing.
 */
using UnityEngine;

[System.Serializable]
public class BotTeste : MonoBehaviour
{
	private Transform tigerGo;
	private Vector3 direction;
	
	public float groundSpeed;
	
	public Transform player;
	private Vector3 targetPoint = Vector3.zero;
	
	
	private float yVelocity = 0.0f;
	
	public virtual void Start (){
		if ( tigerGo == null ) tigerGo = transform.FindChild("bot3d");
		tigerGo.animation.CrossFade("walk");
		rigidbody.freezeRotation = true;
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void FixedUpdate () {
		Navigate();
		
		//move the character based on our navigation code
		rigidbody.AddForce(transform.forward * groundSpeed);
	}
		
	// ::::: navega até player
	public virtual void Navigate(){
		targetPoint = player.position;
		
        direction = targetPoint - transform.position;
        direction.Normalize();
		
		Vector3 simplePos = targetPoint;
		Vector3 currEulerAngles = transform.rotation.eulerAngles;
	    transform.LookAt( simplePos );
	    float goalAngleY = transform.rotation.eulerAngles.y;
	    // Yaw eases toward the player over about 0.2 s, with yVelocity as the damping state.
	    currEulerAngles.y = Mathf.SmoothDampAngle( currEulerAngles.y, goalAngleY, ref yVelocity, 0.2f );
		transform.rotation = Quaternion.Euler(currEulerAngles);
	}

	public virtual void Main () {
	
	}
	
}
