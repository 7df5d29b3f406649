/*
 * Loads the prefab named by the argument from Resources/Prefabs, spawns it at this object's
 * position and rotation, and destroys the copy after 1.5 seconds; null, empty or unknown names do
 * nothing.
 */
using UnityEngine;

public class THitEffect : MonoBehaviour
{
	public Transform danoEffect;


	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void StartEffect(string aEfeito)
	{
		if (aEfeito == null)
			return;
		
		if (aEfeito == string.Empty)
			return;

		Transform efeito = Resources.Load("Prefabs/" + aEfeito, typeof(Transform)) as Transform;
		
		if (efeito == null)
		{
			return;
		}
		
        Transform efeitoInstance = (Transform)Instantiate(efeito, transform.position, transform.rotation);
        Destroy(efeitoInstance.gameObject, 1.5f);
		
	}
}
