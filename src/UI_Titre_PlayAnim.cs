/*
 * Fires the Play trigger on every listed animator, first firstDelay seconds after enabling, then
 * at random gaps between minDelay and maxDelay seconds.
 */
using UnityEngine;

public class UI_Titre_PlayAnim : MonoBehaviour {

	[Header("MouvementKameleon")]
	public Animator[] animators;
	public Transform mouche;
	private Vector3 moucheStartPosition;

	public float firstDelay = 3;
	public float minDelay = 8;
	public float maxDelay = 15;

	private float nextAnimationTime;

	void Awake () {
		// Captured once, so each OnEnable can put the mouche back here.
		moucheStartPosition = mouche.position;
	}
	
	void OnEnable () {
		nextAnimationTime = Time.time + firstDelay;
		mouche.position = moucheStartPosition;
	}
	
	void Update () {
		if (nextAnimationTime <= Time.time) {
			SetNextAnimationTime();

			foreach (Animator animator in animators) {
				animator.SetTrigger("Play");
			}
		}
	}

	private void SetNextAnimationTime () {
		nextAnimationTime = Time.time + Random.Range(minDelay, maxDelay);
	}
}
