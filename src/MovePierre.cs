/*
 * Steps an animator through triggers named "0", "1" up to maxIndex, one step per collision or
 * call, then wraps back to 0.
 */
using UnityEngine;

[RequireComponent (typeof (Bloqueur))]
public class MovePierre : MonoBehaviour {

	private Bloqueur bloqueur;
	private int currentAnimatorIndex;

	public int maxIndex;
	public Animator animator;
	private bool playAnimation;

	public bool isActiveOnCollision = true;


	private void Awake(){
		bloqueur = GetComponent<Bloqueur>();
		bloqueur.OnCollision += Collision;
		currentAnimatorIndex = 0;
	}

	public void Collision (Collider2D colider)
	{
		Debug.Log("Collision");
		if(isActiveOnCollision)
		{
			PlayNextAnim();
		}
	}

	public void PlayNextAnim()
	{
		if(!playAnimation)
		{
			animator.SetTrigger(currentAnimatorIndex.ToString());
			currentAnimatorIndex++;

			// Blocks further steps until EndAnimation clears the flag.
			playAnimation = true;

		// Example with maxIndex 2: triggers fire as 0, 1, 2, then 0 again.
		if(currentAnimatorIndex > maxIndex){
			currentAnimatorIndex = 0;
		}
		}
    }

	public  void EndAnimation()
	{
		playAnimation = false;
	}

}
