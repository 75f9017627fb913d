/*
 * Keeps one randomly chosen flower at this spot, spawning a new one whenever the current one is
 * gone.
 */
using UnityEngine;

public class FleurSpot : MonoBehaviour
{
	public Abstract_Fleur[] ballons;
	private Abstract_Fleur currentBallon;
	public SpriteRenderer spriteEditorBallon;
	public float dureeApparition = 10f;

	
	
	private void Awake()
	{
		// The placement sprite is for the editor only and is hidden in play.
		spriteEditorBallon.gameObject.SetActive(false);
	}
	
	
	public void GenerateBallon()
	{
		currentBallon = Instantiate(ballons[Random.Range(0, ballons.Length)]);
		currentBallon.growDuration = dureeApparition;
		currentBallon.transform.position = transform.position;
	}
	
	private void Update()
	{
		// Destroyed objects compare equal to null, so a replacement appears in the frame after
		// removal.
		if (currentBallon == null)
		{
			GenerateBallon();
		}
	}
	
}
