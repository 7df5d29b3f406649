/*
 * Draws a gate icon in screen space above this object on every GUI pass, and Aciona switches the
 * HUD to the map state and swaps rendering from the main camera to the gate camera. Start must run
 * first to fetch the cameras, texture and collider that both paths read.
 */
using UnityEngine;

[System.Serializable]
public class Portal : MonoBehaviour {
	
	// Camera principal
	public Camera camMain;
	// Camera da juanela da porta
	public Camera camMapa;
	
	// Medidas da textura
	private Rect fullRect;
	
	private Vector3 thisVector;
	
	BoxCollider boxCollider;
	
	private Texture2D textureGate;
		
	// Use this for initialization
	public virtual void  Start ()
	{
		camMain = CamerasUtil.GetMainCamera();
		camMapa = CamerasUtil.GetCameraGate();

		textureGate = Resources.Load("Textures/UI_gate", typeof(Texture2D)) as Texture2D;

		boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		fullRect = new Rect(0,0,Screen.width*0.15f, Screen.height*0.055f);
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
	
	public virtual void OnGUI()
	{
		if(Camera.main == null)
			return;
		
		if(textureGate == null)
			return;
		
		Vector3 aimAt = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if(boxCollider != null)
			aimAt.y = aimAt.y + boxCollider.size.y*16;
		thisVector = Camera.main.WorldToScreenPoint(aimAt);
		
		thisVector.x = thisVector.x - fullRect.width/2;
		// Screen points grow upward but GUI rectangles grow downward, so y is flipped here.
		thisVector.y = Screen.height - thisVector.y;
		
		if(thisVector.z < 0 || thisVector.x < 0 || thisVector.x >= Screen.width)
			return ;
		
		
		GUI.DrawTexture( 
                new Rect(thisVector.x,
                	 thisVector.y,
                     Screen.width*0.15f, Screen.height*0.055f),
                	 textureGate
            ); 
	}
	
	public virtual void OnMouseUp()
	{
	}
	
	public virtual void  Aciona ()
	{
        // Desativa o GUI do jogo e mostra a tela do mapa
		TGameManager.instance.guiStatus = TYPE_GUI.MAP;
		camMain.enabled = false;
		camMapa.enabled = true;
	}	
}
