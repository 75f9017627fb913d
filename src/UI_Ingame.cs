/*
 * In-game HUD reached through the static Instance: it drives the timer, the score objective, the
 * bonus pop-up and progress icons, and the victory, defeat, objectives, tutorial, blocked and
 * pause panels. Panels built on UI_EventEndHide report through OnEndHide, which Awake subscribes
 * to; the handlers hide the panel and raise this class's own VoidDelegate events so the game flow
 * can continue. Pause and Resume toggle the pause panel and forward the call to
 * BaseMode.BaseInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Ingame : MonoBehaviour {

	public static UI_Ingame Instance;

	public Canvas forwardCanvas;
	public Canvas backwardCanvas;

	[Header("TIME")]
	public GameObject timeParent;
	public Text txtTime;

	[Header("SCORE")]
	public Text txtScoreObjective;

	[Header("BONUS CENTRE")]
	public UI_EventEndHide middleTextParent;
	public Image imgMiddleBonus;
	public Text txtMiddleBonus;
	
	[Header("TEMPS BONUS")]
	public Text timeBonusPrefab;
	
	[Header("BONUS")]
	public GameObject bonusParent;
	public UI_Bonus prefabBonus;
	/// <summary>
	/// Holds at most one icon per bonus type; GenerateUIBonus adds entries, RemoveUIBonus removes
	/// them, and bonusParent is hidden when the dictionary empties.
	/// </summary>
	private Dictionary<BonusData.BonusType, UI_Bonus> currentBonus = new Dictionary<BonusData.BonusType, UI_Bonus>();

	[Header("VICTORY")]
	public UI_EventEndHide niveauTermine;
	public UI_Victory victory;

	[Header("OBJECTIFS")]
	public UI_EventEndHide objectifs;
	public Image objectifsLogo;
	public Text objectifsText;

	public delegate void VoidDelegate();
	/// <summary>
	/// Raised by ObjectifsEnd after the objectives panel's OnEndHide fires; the delegates below
	/// follow the same pattern for the victory start panel, the bloque panel and skipping the
	/// tutorial.
	/// </summary>
	public VoidDelegate OnObjectiveEnd;

	// VICTORY START PANEL
	public VoidDelegate OnVictoryStartPanelEnd;
	// FIN DU BLOQUE
	public VoidDelegate OnBloqueEnd;
	// SKIP TUTO
	public VoidDelegate OnSkipTuto;

	[Header("DEFEAT")]
	public UI_Defeat defeat;

	[Header("GRID INSECT")]
	public UI_GridInsects gridInsectesObjective;

	[Header("BONUS TIME TO SCORE")]
	public UI_EndGameBonusToScore endGameBonusToScore;

	public UI_NumberElement numberElement;

	[Header("BLOQUE")]
	public UI_EventEndHide bloque;

	public UI_Pause uiPause;

	[SerializeField]
	private UI_Tuto tuto;


	void Awake(){
		Instance = this;

		HideBonus();

		// Abonner les events
		middleTextParent.OnEndHide += BonusEndHide;
		niveauTermine.OnEndHide += VictoryStartPanelEnd;
		objectifs.OnEndHide += ObjectifsEnd;
		bloque.OnEndHide += EndBloque;
		// Both canvases take the main camera found at Awake time; they are not reassigned
		// afterwards.
		forwardCanvas.worldCamera = Camera.main;
		backwardCanvas.worldCamera = Camera.main;

		bonusParent.SetActive(false);
	}

	public void ShowTimeParent(){
		timeParent.SetActive(true);
	}

	public void HideTimeParent(){
		timeParent.SetActive(false);
	}

	public void SetTime(float _time){
		// Format "00" rounds to a whole number with at least two digits, e.g. 7.6 shows "08" and
		// 123.4 shows "123".
		txtTime.text = _time.ToString("00");
	}

    /// <summary>
    /// Quitte l'application.
    /// </summary>
    public void ShowMenu()
    {
		Application.Quit();
	}
	
	public void ShowBonus(BonusData.BonusType _type){
		middleTextParent.gameObject.SetActive(true);
		// The sprite path and the translation key are both built from the bonus type's enum name,
		// so each type needs a matching asset and translation entry.
		imgMiddleBonus.sprite = Resources.Load<Sprite>("logo_bonus_" + _type);
		txtMiddleBonus.text = TraductionManager.GetTrad("showBonus_" + _type);
	}

	private void BonusEndHide(){
		HideBonus();
	}

	public void HideBonus(){
		middleTextParent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Affiche un effet de temps en + sur le canvas
	/// </summary>
	public void AddBonusTime (float _time, Vector3 _startPos) {
		// Instantiate le texte
		Text timeText = GameObject.Instantiate(timeBonusPrefab);
		// The float is concatenated with default formatting, so 5 shows "+5" and 2.5 shows "+2.5"
		// in the current culture.
		timeText.text = "+" + _time;

		// Lui donne le pos de départ
		timeText.transform.SetParent(forwardCanvas.transform);
		timeText.transform.position = _startPos;
		// Half scale is set after parenting, so it is relative to the forward canvas.
		timeText.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		// Demarre l'anim
		iTween.MoveTo(timeText.gameObject, txtTime.transform.position, 3f);

		// Le détruit à la fin de l'anim
		StartCoroutine(DestroyGameObject(timeText.gameObject));
	}

	private IEnumerator DestroyGameObject (GameObject _object) {
		// 2.8 s is slightly shorter than the 3 s iTween move, so the text is destroyed just before
		// it reaches the timer.
		yield return new WaitForSeconds(2.8f);
		GameObject.Destroy(_object);
	}
	
	/// <summary>
	/// Affiche l'avancement du bonus.
	/// _avancement == 1 -> enlève le bonus
	/// </summary>
	public void SetBonusAvancement(BonusData.BonusType _bonus, float _avancement){
		// Shown on every call; RemoveUIBonus hides it again once no icons remain.
		bonusParent.SetActive(true);

		UI_Bonus uiBonus = GetUIBonus(_bonus);

		// Si il n'y est pas, on en génère un nouveau
		if(uiBonus == null)
			uiBonus = GenerateUIBonus(_bonus);
		
		// Set avancement
		uiBonus.SetAvancement(_avancement);

		// Detruire si avancement == 1
		if(_avancement >= 1)
			RemoveUIBonus(_bonus);
	}

	/// <summary>
	/// Returns null for a type with no icon, which SetBonusAvancement uses to decide whether to
	/// create one.
	/// </summary>
	private UI_Bonus GetUIBonus(BonusData.BonusType _bonus){
		if(currentBonus.ContainsKey(_bonus))
			return currentBonus[_bonus];

		return null;
	}

	private UI_Bonus GenerateUIBonus(BonusData.BonusType _bonus){
		UI_Bonus bonus = GameObject.Instantiate(prefabBonus);
		bonus.Init(_bonus);
		bonus.transform.SetParent(bonusParent.transform);
		// Reset to unit scale after SetParent, which by default keeps world scale and could
		// otherwise shrink or stretch the icon under a scaled parent.
		bonus.transform.localScale = new Vector3(1, 1, 1);

		currentBonus.Add(_bonus, bonus);

		return bonus;
	}

	private void RemoveUIBonus(BonusData.BonusType _bonus){
		UI_Bonus bonus = GetUIBonus(_bonus);
		if(bonus != null)
			Destroy(bonus.gameObject);

		// Dictionary.Remove just returns false for a missing key, so a type without an icon only
		// re-checks the count.
		currentBonus.Remove(_bonus);

		if(currentBonus.Count == 0)
			bonusParent.SetActive(false);
	}

	public void ShowVictoryStartPanel(){
		Cameleon_SoundManager.Instance.PlayVictory();
		niveauTermine.gameObject.SetActive(true);
	}

	private void VictoryStartPanelEnd(){
		niveauTermine.gameObject.SetActive(false);

		if(OnVictoryStartPanelEnd != null)
			OnVictoryStartPanelEnd();
	}

	public void ShowVictoryScorePanel (LevelData _currentLevel, int _currentScore) {
		this.victory.Show(_currentLevel, _currentScore);
	}
	
	public void ShowObjectifs(LevelData.GameObjectives _objectif){
		objectifsLogo.sprite = Resources.Load<Sprite>("UI_MenuNiveau_IconeMode_" + _objectif);
		objectifsText.text = TraductionManager.GetTrad("reglescourtes_" + _objectif);
		objectifs.gameObject.SetActive(true);
	}

	public void HideObjectifs(){
		objectifs.gameObject.SetActive(false);
	}

	private void ObjectifsEnd(){
		HideObjectifs();
		
		if(OnObjectiveEnd != null)
			OnObjectiveEnd();
	}

	public void ShowTuto(string _tutoText){
		tuto.gameObject.SetActive(true);
		// The tutorial object is activated before Show so the panel is live when it receives the
		// text.
		tuto.Show(_tutoText);
	}

	/// <summary>
	/// Only raises OnSkipTuto; it does not hide the tutorial itself.
	/// </summary>
	public void SkipTuto(){
		// un event
		if(OnSkipTuto != null)
			OnSkipTuto();
	}

	public void HideTuto(){
		tuto.Hide();
	}

	public void SetScoreObjective(int _scoreObj){
		txtScoreObjective.text = _scoreObj.ToString();
	}

	public void ShowDefeat(LevelData _currentLevel, Dictionary<string, bool> _objectives, bool _continue){
		Cameleon_SoundManager.Instance.PlayDefeat();
		defeat.Show(_currentLevel, _objectives, _continue);
	}

	public void HideDefeat(){
		defeat.Hide();
	}

	public void ShowBloque(){
		bloque.gameObject.SetActive(true);
	}

	private void EndBloque(){
		bloque.gameObject.SetActive(false);

		if(OnBloqueEnd != null)
			OnBloqueEnd();
	}

	public void Pause () {
		uiPause.Show(BaseMode.BaseInstance.CurrentLevel);
		BaseMode.BaseInstance.Pause();
	}

	public void Resume () {
		uiPause.Hide();
		BaseMode.BaseInstance.Resume();
	}
}
