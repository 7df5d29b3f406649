/*
 * Animates a spawned shield: once delay seconds have passed, it grows every frame, y by 0.05 and x
 * and z by 0.1, and spins 80 degrees about y per frame.
 */
using UnityEngine;

public class TShield : MonoBehaviour {

	private float timeStart;
	public float scaleMax = 3f, scaleMaxY = 2f, scaleMaxX = 3f, delay = 0.5f;
	
	// Use this for initialization
	void Start () {
		
		this.timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Time.time < this.timeStart + this.delay) {
			return;
		}
		
		Vector3 sc = new Vector3(this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
		// Each axis stops after reaching its cap but can overshoot by one step, for example y 1.98
		// becomes 2.03.
		if(this.transform.localScale.y < this.scaleMaxY) {
			sc.y += 0.05f;
		}
		if(this.transform.localScale.x < this.scaleMaxX) {
			sc.x += 0.1f;
		}
		if(this.transform.localScale.z < this.scaleMax) {
			sc.z += 0.1f;
		}
		
		this.transform.localScale = sc;
		
		Vector3 r = this.transform.rotation.eulerAngles;
		r.y += 80f;
		this.transform.rotation = Quaternion.Euler(r);
	}
}
