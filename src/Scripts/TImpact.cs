using UnityEngine;

public class TImpact : MonoBehaviour
{
	public TAtaqueStruct ataqueStruct;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	void OnTriggerEnter(Collider collision)
	{
		// Without attack data, every trigger is ignored.
		if (ataqueStruct == null) return;
		
		//nao faz acao se o transform eh o mesmo que originou o ataque, ex. Player
		if (ataqueStruct.transfOrigem == collision.gameObject.transform)
		{
			return;
		}
		
		// Shield attacks skip the range check and are never destroyed by a hit.
		if (ataqueStruct.tipo == TYPE_ATAQUE.ESCUDO) //ataque especial
		{
			ataqueStruct.impact = this;
			ataqueStruct.impactTime = Time.time;
			collision.gameObject.SendMessage("TakeHit", ataqueStruct, SendMessageOptions.DontRequireReceiver);			
		}
		else
		{			
			//verifica se pela distancia ja saiu do escopo de distancia:
			if (Vector3.Distance(collision.gameObject.transform.position, ataqueStruct.posStart) <= ataqueStruct.distancia)
			{
				ataqueStruct.impact = this;
				ataqueStruct.impactTime = Time.time;
				ataqueStruct.direction = transform.forward;
				collision.gameObject.SendMessage("TakeHit", ataqueStruct, SendMessageOptions.DontRequireReceiver);
			}
			
			//destroi o poder caso nao seja o ground
			if (collision.gameObject.name != "Ground")
			{
				// Emitters are detached first so their particles fade out instead of vanishing
				// with the object.
				DetachEmitters(gameObject);
				//vá em frente, me destrua!
				Destroy(gameObject);
			}
		}
	}
	
	void DetachEmitters (GameObject aGO)
	{
		//go thru all children
		for (int i=aGO.transform.childCount-1; i>=0; i--)	
		{
			Transform child = aGO.transform.GetChild(i);
			if (child.particleEmitter)
			{
				//detach from parent
				child.parent = null;
	
				//turn off emitter
				child.particleEmitter.emit = false;
	
				//switch on auto destruction on the animator
				ParticleAnimator pa = child.GetComponent(typeof(ParticleAnimator)) as ParticleAnimator;
				pa.autodestruct = true;
			}
		}
	}
}
