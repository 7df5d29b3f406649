/*
 * Camera follow that, each LateUpdate, eases its yaw and height toward the target's. It sits
 * distance units behind the target along that eased yaw, at the eased height, then looks at the
 * target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	/// <summary>
	/// LateUpdate runs after Update has moved the target during the frame.
	/// </summary>
	void LateUpdate () {
		if(!target)
			return;
		
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// Damping times deltaTime is the lerp fraction, which Lerp clamps to 1, so a large value
		// snaps straight to the target.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		var newPosition = transform.position;
		newPosition.y = currentHeight; 
		transform.position = newPosition;

		transform.LookAt (target);
	}
}
