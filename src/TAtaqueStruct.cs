/*
 * Carries one attack's state as a mutable class; unless set, it is a physical attack from the
 * player at speed 1.
 */
using UnityEngine;

public class TAtaqueStruct
{
	public int tipo = TYPE_ATAQUE.FISICO;
	public float dano;
	public bool danoAplicado;
	public string danoEfeito;
	public Vector3 direction;
	public float distancia;
	public bool fromPlayer = true;
	public TImpact impact;
	public bool impactForceAplayed;
	public float impactTime;
	public Vector3 posStart;
	public Rigidbody projectile;
	public int projetil;
	public float speed = 1f;
	public Transform transfOrigem;
}
