/*
 * Pushes this body with an impulse along the colliding tongue's up direction, applied at the
 * tongue tip. It reacts to collisions reported by Bloqueur, at most once per impactDelay seconds.
 */
using UnityEngine;
[RequireComponent(typeof(Bloqueur))]
public class ImpulseBloquer : MonoBehaviour {

	private Bloqueur bloqueur;

	private Rigidbody2D _rigid;

	private float lastImpactTime;
	public float impactDelay = 0.5f;
	public float impulseForce = 10.0f;
	
	#region Methods
	void Awake ()
	{
		bloqueur = GetComponent<Bloqueur>();
		bloqueur.OnCollision += OnImpact;

		_rigid = GetComponent<Rigidbody2D>();
	}
	#endregion

	void OnImpact (Collider2D _collider)
	{
		if (lastImpactTime + impactDelay <= Time.time)
		{
			Cameleon_Langue lang = _collider.gameObject.GetComponent<Cameleon_Langue>();
			if (lang == null)
			{
				// With no Cameleon_Langue on the collider, the last two characters of its name are
				// read as a 1-based tongue index; a name ending "02" gives langues[1].
				int langueNumber = int.Parse(_collider.name.Substring(_collider.name.Length-2,2));
				lang = Cameleon_Manager.Instance.Langue.langues[langueNumber-1];
            }
			if(lang != null)
				DoImpact(lang);
			else
				Debug.LogError("Not a langue : " + _collider.name);
		}
	}

	void DoImpact (Cameleon_Langue _langue)
	{
		_rigid.AddForceAtPosition(_langue.transform.up.normalized * impulseForce, _langue.positionBout.position, ForceMode2D.Impulse);

		lastImpactTime = Time.time;
	}
}
