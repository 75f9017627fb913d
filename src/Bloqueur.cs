/*
 * Acts as an obstacle: when a collider carrying Cameleon_Langue enters its trigger, it calls
 * ToucheObstacle on it, then raises OnCollision with that collider. While enabled it follows the
 * pause and resume events of the Generator_Insectes singleton, freezing its Animator and later
 * restoring the saved speed.
 */
using UnityEngine;

public class Bloqueur : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////
    public delegate void Collider2DDelegate(Collider2D _collider);
    //////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////
    public Collider2DDelegate OnCollision;
    //////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////
    private Animator anim;
    /// <summary>
    /// Set by Pause and read by Resume; it stays 0 if Resume runs without an earlier Pause.
    /// </summary>
    private float speedBeforePause;
    //////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////
    private void Awake() {
        anim = GetComponent<Animator>();
    }

    private void OnEnable() {
        if ((Generator_Insectes.Instance != null)) {
            Generator_Insectes.Instance.OnPause += Pause;
            Generator_Insectes.Instance.OnResume += Resume;
        }
    }


    /// <summary>
    /// Mirrors OnEnable so the singleton's events stop calling this object once it is disabled.
    /// </summary>
    private void OnDisable() {
        if ((Generator_Insectes.Instance != null)) {
            Generator_Insectes.Instance.OnPause -= Pause;
            Generator_Insectes.Instance.OnResume -= Resume;
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        Cameleon_Langue langueElement = other.transform.GetComponent<Cameleon_Langue>();
        // Other colliders are ignored and do not raise OnCollision.
        if (langueElement == null) { return; }
        langueElement.ToucheObstacle();

        if (OnCollision != null) {
            OnCollision(other);
        }
    }
    //////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////
    public void Pause() {
        if (anim != null) {
            speedBeforePause = anim.speed;
            anim.speed = 0;
        }
    }

    /// <summary>
    /// The pause duration is ignored.
    /// </summary>
    public void Resume(float _pauseDuration) {
        if (anim != null) {
            anim.speed = speedBeforePause;
        }
    }
    //////////////////////////////////////////////////////////////////////
}
