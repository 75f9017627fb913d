using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Affiche le multiplicateur de combo en déclenchant l'anim à chaque palier.
/// </summary>
public class UI_Multiplicateur : MonoBehaviour {

	/// <summary>
	/// Satique, référence à l'instance de ce script. Unique.
	/// </summary>
	public static UI_Multiplicateur instance;

	// ANIM
	private Animator anim_Multiplicator;
	
	// COMBO
	private int consecutivesEatInsects = 0;
	public Text multiplicateur;

	void Awake () {
		instance = this;
		anim_Multiplicator = GetComponent<Animator>();
		multiplicateur.enabled = false;
	}

	void Start () {
		Cameleon_Manager.Instance.Langue.OnEatInsecte += OnEatInsect;
		Cameleon_Manager.Instance.Langue.OnMissInsect += OnMissInsect;

		ScoreManager.OnReset += OnMissInsect;
	}

	void OnDestroy () {
		ScoreManager.OnReset -= OnMissInsect;
	}

	private void OnEatInsect(Insecte_Base _insect){
		consecutivesEatInsects ++;

		// The combo display changes only on even counts: 2, 4, 6 and so on; odd hits leave the
		// previous text.
		if(consecutivesEatInsects % 2 == 0)
			SetMultiplicateur (consecutivesEatInsects);
	}

	private void OnMissInsect(){
		// check null obligatoire parce que OnMissInsect est aussi appellé par ScoreManager.OnReset
		if(multiplicateur != null){
			multiplicateur.enabled = false;
			consecutivesEatInsects = 0;
		}
	}

	public void SetMultiplicateur(int _value){
		multiplicateur.enabled = true; 
		anim_Multiplicator.SetTrigger("Scale");

		// At 30 or more the text switches from "x" plus count to the "glouton" label.
		if(_value >= 30)
			multiplicateur.text = TraductionManager.GetTrad("glouton");
		else
			multiplicateur.text = TraductionManager.GetTrad("combo") + " x" + _value;

		// Achievements fire only on exact counts; since only even counts reach here, 10, 20 and 30
		// are hit once per streak.
		if(_value == 10){
			SocialManager.CompleteAchievementCombo10();
		}
		else if(_value == 20){
			SocialManager.CompleteAchievementCombo20();
		}
		else if(_value == 30){
			SocialManager.CompleteAchievementCombo30();
		}
	}
}
