/*
 * Base behaviour for a flower driven by its animators through growth, readiness, explosion and
 * pause. On Start it either plays the grow animation with its collider off, or goes straight to
 * the ready state. Animation events, relayed by FleurAnimEvents, call EndGrow, UsePower and
 * EndExplosion back into it, and subclasses supply HitFleur and UsePower. While enabled it listens
 * to the insect generator's pause events, which freeze and then restore every animator.
 */
using UnityEngine;


public abstract class Abstract_Fleur : MonoBehaviour
{
	protected bool isReady = false;
	public bool haveToGrow = true;
    public Animator[] animators;
    public float growDuration = 8.0f;
    private float speedBeforePause;

	#region Propreties
	public bool IsReady
	{
		get {return isReady;}
	}
	#endregion

	protected virtual void Start ()
	{
		if (haveToGrow)
			StartGrow();
		else
			EndGrow();
	}

	#region Pause mgt
	void OnEnable ()
	{
		// Subscribe pause callback
		if ( Generator_Insectes.Instance != null )
		{
			Generator_Insectes.Instance.OnPause += Pause;
			Generator_Insectes.Instance.OnResume += Resume;
		}
	}
	void OnDisable ()
	{
		// Desubscribe pause callback
		if ( Generator_Insectes.Instance != null )
		{
			Generator_Insectes.Instance.OnPause -= Pause;
			Generator_Insectes.Instance.OnResume -= Resume;
		}
	}
	#endregion

    #region Grow/Creation
    public void StartGrow ()
	{
		// The collider stays off while the flower grows, so it can't be hit until SetReady turns
		// it back on.
		GetComponent<Collider2D>().enabled = false;			
		foreach (Animator anim in animators)
		{
			anim.SetBool("HaveToGrow", true);
            // Speed is inversely proportional to growDuration: the default 8 gives 1.5, and 12
            // gives 1.0.
            anim.speed = 12.0f / growDuration;
		}
	}
    public void EndGrow ()
    {
        SetReady();

        foreach (Animator anim in animators)
        {
            // Undoes the grow speed-up so that later animations play at normal rate.
            anim.speed = 1.0f;
        }
    }
    #endregion

    public abstract void HitFleur();
	public abstract void UsePower();

	#region Call by fleurs
    public void StartExplosion ()
	{
		foreach (Animator anim in animators)
		{
			anim.SetTrigger("Explosion");
		}
	}
	public void EndExplosion ()
	{
		Destroy();
	}
    public void SetReady ()
	{
		GetComponent<Collider2D>().enabled = true;
		isReady = true;
	}
    public void Destroy ()
	{
		Destroy(gameObject);
	}
	#endregion

	public void Pause ()
	{
        // Reads animators[0], so the array must hold at least one animator. That single saved
        // speed is given back to every animator on Resume.
        speedBeforePause = animators[0].speed;
        foreach (Animator anim in animators)
		{
            anim.speed = 0;
        }
	}
	
	public void Resume (float _pauseDuration)
	{
        foreach (Animator anim in animators)
		{
			anim.speed = speedBeforePause;
		}
	}
}
