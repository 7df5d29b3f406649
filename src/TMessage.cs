/*
 * Floating combat text. The constructor picks text and colour from the type: red "-N" for 2, a
 * cyan miss notice for 3, and white "N damage." otherwise. Render, called from GUI code, draws it
 * centred while it fades out.
 */
using UnityEngine;

public class TMessage {

	public static float MAX_TIME = 3.5f;
	
	private int tipo;
	private float creationTime;
	private Color cor;
	private string msg;
	
	public TMessage(int aTipo, int aParam) {
		tipo = aTipo;
		creationTime = Time.time;
		if(aTipo == 2)      { 
			msg = "-"+aParam; 
			cor = new Color(1f, 0f, 0f, 1f); 
		}
		else if(aTipo == 3)   { 
			msg = "You missed the attack."; 
			cor = new Color(0f, 1f, 1f, 1f); 
		}
		else                         { 
			msg = aParam + " damage."; 
			cor = new Color(1f, 1f, 1f, 1f); 
		}
	}
	
	public float GetTime() {
		return (Time.time - this.creationTime);
	}

	public void Render(float aY) {
		float tempo  = this.GetTime();
		
		float w 	= Screen.width * 0.35f;
		float x 	= (Screen.width - w)/2f;
		float h 	= Screen.height * 0.065f;
		
		Color colNow = GUI.color;
		// Alpha falls linearly from 1 to 0 over MAX_TIME; at 1.75 s it is 0.5.
		cor.a = (1f - (tempo / TMessage.MAX_TIME));
		GUI.color = cor;
		Rect rect = new Rect(x, aY, w, h);
		
		GUI.Label(rect, msg);
		GUI.color = colNow;
		
		
	}
}
