/*
 * Runs a breakable shield on an insect that steps through damage sprites on each hit and destroys
 * itself after the last one. Each damaging hit advances an index into the sprite array. Reaching
 * the end, or touching a chameleon tongue with its bonus active, fires the destroy callback,
 * spawns effects and sound, then removes the object.
 */
using UnityEngine;

public class Insecte_Shield : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Index of the displayed damage sprite; it is only assigned values below the sprite array
    /// length.
    /// </summary>
    private int currentIndex;

    // -------------------------------------------------------------------------

    public Sprite[] shieldsStatesSprites;

    public bool invulnerable;

    public GameObject shieldHitFx;

    public GameObject shieldDestroyedFx;

    public AudioClip shieldHitSound;

    public AudioClip shieldDestroyedSound;

    // -------------------------------------------------------------------------

    public delegate void VoidDelegate();

    public VoidDelegate OnShieldHit;

    public VoidDelegate OnShieldDestroyed;

    // -------------------------------------------------------------------------

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // Index 0 leaves the renderer's current sprite unchanged; an empty sprite array destroys
        // the shield at start.
        SetCurrentIndex(0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Cameleon_Langue cameleon_Langue = other.transform.GetComponent<Cameleon_Langue>();

        if (cameleon_Langue != null)
        {
            // The bonus tongue destroys the shield outright, ignoring invulnerable; any other
            // tongue is told it struck an obstacle.
            if (cameleon_Langue.SuperLangueBonus)
            {
                DestroyShield();
            }
            else
            {
                cameleon_Langue.ToucheObstacle();
            }
        }
    }

    // -------------------------------------------------------------------------

    public void GetHit()
    {
        if (!invulnerable)
        {
            // With three sprites, hits move the index 0→1→2, and the third hit reaches 3 and
            // destroys the shield.
            SetCurrentIndex(currentIndex + 1);

            // Runs even on the destroying hit, because Unity defers Destroy to the end of the
            // frame.
            if (OnShieldHit != null)
            {
                OnShieldHit();
            }

            if (shieldHitSound != null)
            {
                Cameleon_SoundManager.Instance.PlayOneShotSound(shieldHitSound, 1f);
            }

            if (currentIndex < shieldsStatesSprites.Length)
            {
                if (shieldHitFx != null)
                {
                    InstantiateFx(shieldHitFx);
                }
            }
        }
    }

    // -------------------------------------------------------------------------

    private void SetCurrentIndex(int _index)
    {
        if (_index >= shieldsStatesSprites.Length)
        {
            DestroyShield();
        }
        else
        {
            if (_index > 0)
            {
                currentIndex = _index;

                spriteRenderer.sprite = shieldsStatesSprites[_index];
            }
        }
    }

    // -------------------------------------------------------------------------

    public void DestroyShield()
    {
        // Callbacks and effects run before Destroy so listeners still see a live object.
        if (OnShieldDestroyed != null)
        {
            OnShieldDestroyed();
        }

        if (shieldDestroyedFx != null)
        {
            InstantiateFx(shieldDestroyedFx);
        }

        if (shieldDestroyedSound != null)
        {
            Cameleon_SoundManager.Instance.PlayOneShotSound(shieldDestroyedSound, 1f);
        }

        Destroy(gameObject);
    }

    // -------------------------------------------------------------------------

    private void InstantiateFx(GameObject _fx)
    {
        GameObject _newInstance;
        _newInstance = Instantiate(_fx);

        // Effects go under the shield's parent, at its position, so they outlive the shield; a
        // missing parent would throw here.
        _newInstance.transform.parent = transform.parent;
        _newInstance.transform.position = transform.parent.position;
    }
}
