/*
 * When the insect raises OnDestruction, each object in destroyedItems is destroyed along with it.
 */
using UnityEngine;

[RequireComponent(typeof(Insecte_Base))]
public class Insecte_DestroyGOOnDeath : MonoBehaviour {

	public GameObject[] destroyedItems;
	
	private Insecte_Base baseInsect;

	void Awake()
	{
		baseInsect = GetComponent<Insecte_Base>();
		baseInsect.OnDestruction += OnDestruction;
	}
	
	void OnDestruction(Insecte_Base _insect)
	{
		foreach (GameObject obj in destroyedItems)
		{
			Destroy(obj);
		}
	}
}
