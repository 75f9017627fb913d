/*
 * Falling bomb that registers with BombManager when it awakes, explodes on its first collision,
 * and can be held and released through Pause and Resume. The manager calls Pause and Resume on
 * every bomb it holds. The bomb removes itself from the manager before destroying its object.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	private Rigidbody2D _rigidBody2d;

	public GameObject fxExplosionCameleon;
	public GameObject fxExplosionSol;
    public AudioClip sonImpact;

    /// <summary>
    /// Saved by Pause so that Resume can restore the bomb's fall.
    /// </summary>
    private float previousGravityScale;
    private Vector2 previousVelocity;

    private void Awake()
	{
		_rigidBody2d = GetComponent<Rigidbody2D>();

        // Registering here lets BombManager.Pause and Resume reach this bomb.
        BombManager.BombCreation(this);
    }

    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only Branche and Player hits spawn an effect, but any collision destroys the bomb.
        if (collision.transform.gameObject.layer == LayerMask.NameToLayer("Branche"))
        {
            GenerateFxExplosion(fxExplosionSol, collision.contacts[0].point);
        }
        else if (collision.transform.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            GenerateFxExplosion(fxExplosionCameleon, collision.contacts[0].point);

            // Snap Animation
            Cameleon_Manager.Instance.HitByBomb();
        }

        DestroyBomb();
    }


	private void GenerateFxExplosion(GameObject _fx, Vector3 _pos)
	{
		if (sonImpact != null)
		{
			Cameleon_SoundManager.Instance.PlayOneShotSound(sonImpact, 1);
		}
		
        if (_fx != null)
        {
            Object.Instantiate(_fx, _pos, Quaternion.identity);
        }
	}
	
	
	private void DestroyBomb()
	{
		// Unregistering before Destroy keeps the manager's list free of this bomb.
		BombManager.BombDestruction(this);
		
		Destroy(gameObject);
	}
	
	
	
	
	
	// Pause Event
	public void Pause()
	{
        // Zeroing gravity and velocity holds the bomb still. The old values are stored first so
        // that Resume can put them back.
        previousGravityScale = _rigidBody2d.gravityScale;
        _rigidBody2d.gravityScale = 0f;

        previousVelocity = _rigidBody2d.velocity;
        _rigidBody2d.velocity = new Vector2(0, 0);
	}
	
	
	
	// Resume Event
	public void Resume(float pauseDuration)
	{
        _rigidBody2d.gravityScale = previousGravityScale;
        _rigidBody2d.velocity = previousVelocity;
	}
}
