/*
 * Central component of an insect. Awake collects its movement, color, shield, bombardier and
 * collider components, and other scripts reach them through the properties. A shield keeps the
 * collider off until its OnShieldDestroyed event fires. A tongue that can catch takes the insect
 * if the tongue is super or the chameleon's colors match; otherwise a stopTongue insect blocks it.
 * The three destruction entry points act only once, guarded by waitingDestruction, and each raises
 * OnDestruction; only evasion also raises OnEvade first.
 */
using UnityEngine;

public class Insecte_Base : MonoBehaviour {

	//Components
	private Insecte_Movement_Animation _Move;
	private Abstract_Insecte_Color _Color;
	private Abstract_Insecte_Bonus _Bonus;
	private Insecte_Shield _Shield;
	private Insecte_Bombardier _Bombardier;
	
	/// <summary>
	/// Set once the insect is caught, so later trigger contacts are ignored.
	/// </summary>
	private bool invulnerable;
	private Collider2D _collider;

	//Infos
	public Rect cameraRect;
	public TypeInsect type;
	
	[SerializeField]
	private int scoreValue = 0;
	public int ScoreValue { get {return scoreValue;} }
	
	public bool stopTongue = false;

	//Delegates
	public delegate void InsectDelegate(Insecte_Base _insect);
	public InsectDelegate OnEvade;
	public InsectDelegate OnDestruction;

	private bool waitingDestruction;

	public enum TypeInsect
	{
		Mouche,
		Moucheron,
		Abeille,
		Bourdon,
		Coccinelle,
		Scarabe,
		Libellule,
		Papillon,
		Fourmi,
		Moustique,
		Araignee
	}
	
	public Insecte_Movement_Animation Move { get{return _Move;} }
	public Abstract_Insecte_Color Color { get{return _Color;} }
	public Abstract_Insecte_Bonus Bonus { get{return _Bonus;} }
	public Insecte_Shield Shield { get{return _Shield;} }

	void Awake () 
	{
		_Move = GetComponent<Insecte_Movement_Animation>();
		_Color = GetComponent<Abstract_Insecte_Color>();
		_Shield = GetComponentInChildren<Insecte_Shield>();
		_Bombardier = GetComponent<Insecte_Bombardier>();
		_collider = GetComponent<Collider2D>();
	}

	void Start()
	{
		if (_Shield != null)
		{
			// The insect's own collider cannot be touched until ShieldDestroy turns it back on.
			_collider.enabled = false;
			_Shield.OnShieldDestroyed += ShieldDestroy;
		}
	}

	public void Init(Rect _cameraRect)
	{
		cameraRect = _cameraRect;
		_Move.Init();
	}

	/// <summary>
	/// Adds the matching bonus component. A type not listed here leaves _Bonus unchanged.
	/// </summary>
	public void SetBonus(BonusData.BonusType _bonus)
	{
		switch(_bonus)
		{
		case (BonusData.BonusType.MultiplesLangues):
				_Bonus = gameObject.AddComponent<Insecte_Bonus_MultiplesLangues>();
			break;
		case (BonusData.BonusType.SuperLangue):
				_Bonus = gameObject.AddComponent<Insecte_Bonus_SuperLangue>();
			break;
		case (BonusData.BonusType.SuperVitesse):
				_Bonus = gameObject.AddComponent<Insecte_Bonus_SuperVitesse>();
			break;
		case (BonusData.BonusType.CraneDur):
			_Bonus = gameObject.AddComponent<Insecte_Bonus_CraneDur>();
			break;
		case (BonusData.BonusType.Eclosion):
			_Bonus = gameObject.AddComponent<Insecte_Bonus_Eclosion>();
			break;
		case (BonusData.BonusType.Temps):
			_Bonus = gameObject.AddComponent<Insecte_Bonus_Temps>();
			break;
		}
	}
	
	void ShieldDestroy()
	{
		_collider.enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!invulnerable)
		{
			Cameleon_Langue langue = other.transform.GetComponent<Cameleon_Langue>();
			
			if (langue != null && langue.CouldCatchSomething())
			{
				if (langue.SuperLangue || Cameleon_Manager.Instance.Color.HaveGoodColors(_Color.GetColors()))
				{
					// Movement and bombing are switched off before the tongue takes the insect.
					_Move.enabled = false;
					if (_Bombardier != null)
					{
						_Bombardier.enabled = false;
					}
					langue.AttrapeInsecte(this);
					invulnerable = true;
				}
				else if (stopTongue)
				{
					langue.ToucheObstacle();
				}
			}
		}
	}
	
	public void MapElementDestruction()
	{
		if (!waitingDestruction)
		{
			Destroy();
		}
	}
	
	public void EvadeDestruction()
	{
		if (!waitingDestruction)
		{
			if (OnEvade != null)
			{
				OnEvade(this);
			}
			
			Destroy();
		}
	}
	
	public void PlayerDestruction()
	{
		if (!waitingDestruction)
		{
			Destroy();
		}
	}
	
	void Destroy()
	{
		// The flag makes any later destruction call a no-op, so the listeners fire only once.
		waitingDestruction = true;
		// Unity delays the actual destruction until the end of the frame, so OnDestruction
		// listeners still receive a live object.
		Destroy(gameObject);
		
		if (OnDestruction != null)
		{
			OnDestruction(this);
		}
	}
	
	public void Pause()
	{
		_Move.Pause();
		if (_Bombardier != null)
		{
			_Bombardier.Pause();
		}
	}
	
	public void Resume(float _pauseDuration)
	{
		_Move.Resume(_pauseDuration);
		if (_Bombardier != null)
		{
			_Bombardier.Resume(_pauseDuration);
		}
	}
}
