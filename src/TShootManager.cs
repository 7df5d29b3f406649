/*
 * Spawns combat effects from attack data: Atira launches a projectile prefab and AtivaShield
 * places the shield prefab. Both hand the TAtaqueStruct to the TImpact component on the spawned
 * object.
 */
using UnityEngine;

public class TShootManager : MonoBehaviour {
	
	public Rigidbody projectile1, projectile2, projectile3;
	public Transform shield;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Atira(TAtaqueStruct aAtaque) {
	
		// A prefab set on the attack is used first; otherwise projetil 1 to 3 selects one of the
		// three fields, and any other value fires nothing.
		Rigidbody rProjectile = aAtaque.projectile;
	
		if(rProjectile == null ) {
			rProjectile = GetProjetil(aAtaque.projetil);
		}
		if(rProjectile == null ) {
			return;
		}

		Rigidbody instance = Instantiate(rProjectile, aAtaque.transfOrigem.position, aAtaque.transfOrigem.rotation) as Rigidbody;
		// Speed is tripled, and physical attacks are destroyed after 2 s instead of 4 s.
		instance.velocity = aAtaque.transfOrigem.forward * aAtaque.speed * 3f;
		// destroi o projetil em x segundos
		float tempoDestroi = 4f;
		
		if(aAtaque.tipo == TYPE_ATAQUE.FISICO) {
			
			tempoDestroi = 2f;
		}
		
		TImpact impact = (TImpact)instance.gameObject.GetComponent(typeof(TImpact));
		impact.ataqueStruct = aAtaque;
		
		Destroy(instance.gameObject, tempoDestroi);
	}
	
	public Transform AtivaShield(Transform aTrans, TAtaqueStruct aAtaque) {
		
		Transform instance = Instantiate(this.shield, aTrans.position, aTrans.rotation) as Transform;
		
		Transform child = instance.FindChild("Dometracks");
		
		TImpact impact = (TImpact)child.gameObject.GetComponent(typeof(TImpact));
		impact.ataqueStruct= aAtaque;
		
		return instance;
	}
	
	private Rigidbody GetProjetil(int aTipo) {
		
	if(aTipo == 1) {
			return this.projectile1;
		}
		
		if(aTipo == 2) {
			return this.projectile2;
		}
		
		if(aTipo == 3) {
			return this.projectile3;
		}
		
		return null;
	}
}
