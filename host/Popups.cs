/*
 * Builds the prefabs in code and registers each under its Resources name. Register runs one
 * builder per prefab. Each builder makes a root with Prefab, adds the controlling component, and
 * fills its fields with child texts, images and buttons. Button sets labels and OnClick records
 * the calls. Each call is stored in an OnClickCall, which looks up the named method by reflection
 * when Click runs. AchatBar is registered ahead of PopupAchatGold, which loads it by name.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the game loads by name from Resources (popups, the TraductionManager) and the
/// level-independent prefabs the menu's panels instantiate (purchase bars, booster toggles,
/// ranking and message elements), as the project's prefab files would hold them.
/// </summary>
public static class Popups
{
	public static void Register()
	{
		Traduction();
		YesPopup();
		YesNoPopup();
		WaitingPopup();
		AchatBar();
		PopupAchatGold();
		BonusesPopup();
		GiftPopup();
		PromoPopup();
		NewBonusPopup();
		FacebookPopup();
		HelpPopup();
		CreditsPopup();
		NotationPopup();
		// ToggleBonus, ClassmentElement and MessageElement are the names MenuScene's panels load
		// from Resources.
		ToggleBonus();
		ClassmentElement();
		MessageElement();
	}

	/// <summary>A prefab root registered under its Resources path.</summary>
	static GameObject Prefab(string name)
	{
		// One name both creates the root and keys its registration, so the Resources path equals
		// the prefab name.
		GameObject go = Engine.NewPrefab(name);
		Engine.RegisterPrefab(name, go);
		return go;
	}

	/// <summary>A button whose label comes from the language file (textId), or is set by the code (null).</summary>
	internal static GameObject Button(string name, GameObject parent, string textId)
	{
		GameObject go = Build.Button(name, parent);
		// Every button carries a Text. With a null textId, the label is left to the owning
		// component, which keeps that Text.
		go.AddComponent<Text>();
		if (textId != null)
			go.AddComponent<UITextTrad>().textId = textId;
		return go;
	}

	/// <summary>A button whose OnClick calls method on target.</summary>
	static GameObject Button(string name, GameObject parent, string textId, Component target, string method)
	{
		// Unlike MenuScene's wrapper, this always records a call. The target must therefore be
		// non-null, or Click fails on target.GetType().
		GameObject go = Button(name, parent, textId);
		OnClick(go, target, method);
		return go;
	}

	/// <summary>The OnClick of a button: a method of target, with no argument or an object argument.</summary>
	internal static void OnClick(GameObject button, Component target, string method, UnityEngine.Object argument = null)
	{
		// Each call adds a new OnClickCall, so wiring the same button twice leaves two calls on
		// it.
		OnClickCall call = button.AddComponent<OnClickCall>();
		call.target = target;
		call.method = method;
		call.argument = argument;
	}

	static void Traduction()
	{
		TraductionManager tm = Prefab("TraductionManager").AddComponent<TraductionManager>();
		tm.defaultLanguage = Resources.Load<TextAsset>("Default");
		// One TextAsset is loaded per SystemLanguage name, and Where drops names with no asset. If
		// only English and French files exist, the array holds those two.
		tm.languages = Enum.GetNames(typeof(SystemLanguage)).Select(l => Resources.Load<TextAsset>(l)).Where(t => t != null).ToArray();
	}

	static void YesPopup()
	{
		GameObject go = Prefab("YesPopup");
		UI_YesPopup popup = go.AddComponent<UI_YesPopup>();
		popup.message = Build.Text("Message", go);
		// The OK label is set by the popup, and the button calls Cancel.
		popup.btnText = Button("BtnOk", go, null, popup, "Cancel").GetComponent<Text>();
	}

	static void YesNoPopup()
	{
		GameObject go = Prefab("YesNoPopup");
		UI_YesNoPopup popup = go.AddComponent<UI_YesNoPopup>();
		popup.message = Build.Text("Message", go);
		popup.btnValidText = Button("BtnOui", go, null, popup, "Valid").GetComponent<Text>();
		popup.btnCancelText = Button("BtnNon", go, null, popup, "Cancel").GetComponent<Text>();
	}

	static void WaitingPopup()
	{
		GameObject go = Prefab("WaitingPopup");
		go.AddComponent<UI_WaitingPopup>().message = Build.Text("Message", go);
	}

	static void AchatBar()
	{
		GameObject go = Prefab("AchatBar");
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		UI_AchatBar bar = go.AddComponent<UI_AchatBar>();
		// Clicking the bar's root calls Buy on the bar itself.
		OnClick(go, bar, "Buy");
		bar.goldQuantity = Build.Text("GoldQuantity", go);
		bar.monneyCost = Build.Text("MonneyCost", go);
		bar.reduction = Build.Text("Reduction", go);
		bar.monneyImage = Build.Image("MonneyImage", go);
	}

	static void PopupAchatGold()
	{
		GameObject go = Prefab("PopupAchatGold");
		UI_PanneauAchatGold panel = go.AddComponent<UI_PanneauAchatGold>();
		Build.Trad("Titre", go, "panneauAchatOr_titre");
		panel.prefabAchat = Resources.Load<UI_AchatBar>("AchatBar");
		panel.achatsParents = Build.Obj("Achats", go).transform;
		// The rewarded ad: a bar of the prefab whose OnClick hands itself to BuyGold.
		GameObject pub = Button("BtnPub", go, "panneauAchatOr_pub");
		// This bar lives on the ad button, not on a copy of the prefab. Its identifiant marks it
		// as the ad offer.
		UI_AchatBar adsBar = pub.AddComponent<UI_AchatBar>();
		adsBar.identifiant = "ads";
		// With an argument, Click picks a one-parameter BuyGold, so the panel receives this bar.
		OnClick(pub, panel, "BuyGold", adsBar);
		Button("BtnFermerOr", go, "btn_fermer", panel, "Hide");
	}

	static void BonusesPopup()
	{
		GameObject go = Prefab("BonusesPopup");
		UI_BonusesPopup popup = go.AddComponent<UI_BonusesPopup>();
		Build.Trad("Titre", go, "popup_booster_titre");
		// Each booster image is named by its BonusType, and its OnClick selects it.
		foreach (string bonus in Enum.GetNames(typeof(BonusData.BonusType)))
		{
			GameObject img = Build.Button(bonus, go);
			// The image object is its own argument, so SelectBonusBooster learns which booster was
			// clicked.
			OnClick(img, popup, "SelectBonusBooster", img);
			popup.imagesBonus.Add(img.GetComponent<Image>());
		}
		popup.textDescriptifBonusBooster = Build.Text("Descriptif", go);
		Button("BtnFermerBoosters", go, "btn_fermer", popup, "Cancel");
	}

	static void GiftPopup()
	{
		GameObject go = Prefab("GiftPopup");
		UI_GiftPopup popup = go.AddComponent<UI_GiftPopup>();
		Build.Trad("Titre", go, "popup_cadeau_titre");
		popup.face = Build.Image("Face", go);
		Button("BtnPrendreCadeau", go, "popup_cadeau_prendre", popup, "Cancel");
	}

	static void PromoPopup()
	{
		GameObject go = Prefab("PromoPopup");
		UI_PromoPopup popup = go.AddComponent<UI_PromoPopup>();
		Build.Trad("Titre", go, "popup_promo_titre");
		popup.imgPromo = Build.Image("ImgPromo", go);
		popup.txtRemainingTime = Build.Text("TempsRestant", go);
		popup.txtBtnBuy = Button("BtnAcheterPromo", go, null, popup, "Buy").GetComponent<Text>();
		Button("BtnFermerPromo", go, "btn_fermer", popup, "Cancel");
	}

	static void NewBonusPopup()
	{
		GameObject go = Prefab("NewBonusPopup");
		UI_NewBonusPopup popup = go.AddComponent<UI_NewBonusPopup>();
		popup.imageBonus = Build.Image("ImageBonus", go);
		popup.message = Build.Text("Message", go);
		popup.btnText = Button("BtnMerci", go, null, popup, "Cancel").GetComponent<Text>();
	}

	static void FacebookPopup()
	{
		GameObject go = Prefab("FacebookPopup");
		UI_FacebookPopup popup = go.AddComponent<UI_FacebookPopup>();
		Build.Trad("Message", go, "popup_facebook_message");
		Button("BtnConnectFacebook", go, "popup_facebook_connect", popup, "ConnectToFacebook");
		Button("BtnNonMerci", go, "nonMerci", popup, "Cancel");
	}

	static void HelpPopup()
	{
		GameObject go = Prefab("HelpPopup");
		UI_HelpPopup popup = go.AddComponent<UI_HelpPopup>();
		popup.txtTuto = Build.Text("TxtTuto", go);
		popup.imageTuto = Build.Image("ImageTuto", go);
		// Sprites tuto_1 to tuto_maxIndex are loaded in order; a maxIndex of 4 gives four, and 0
		// gives none.
		popup.tutoImages = Enumerable.Range(1, popup.maxIndex).Select(i => Resources.Load<Sprite>("tuto_" + i)).ToArray();
		Button("BtnSuivant", go, "btn_suivant", popup, "Next");
		Button("BtnFermerAide", go, "btn_fermer", popup, "Cancel");
	}

	static void CreditsPopup()
	{
		GameObject go = Prefab("CreditsPopup");
		UI_CreditsPopup popup = go.AddComponent<UI_CreditsPopup>();
		Build.Trad("Titre", go, "credits_titre");
		Build.Trad("Texte", go, "credits_texte");
		Button("BtnFermerCredits", go, "btn_fermer", popup, "Cancel");
	}

	static void NotationPopup()
	{
		GameObject go = Prefab("NotationPopup");
		UI_NotationPopup popup = go.AddComponent<UI_NotationPopup>();
		Build.Trad("Message", go, "popup_notation_message");
		// Five stars; the popup keeps their Image components so it can swap the on and off
		// sprites.
		popup.etoiles = Enumerable.Range(1, 5).Select(i => Build.Button("Etoile_" + i, go).GetComponent<Image>()).ToArray();
		popup.onSprite = Resources.Load<Sprite>("etoile_on");
		popup.offSprite = Resources.Load<Sprite>("etoile_off");
		Button("BtnNoter", go, "noter", popup, "Confirm");
		Button("BtnAnnulerNote", go, "btn_cancel", popup, "Cancel");
	}

	static void ToggleBonus()
	{
		GameObject go = Prefab("ToggleBonus");
		UI_ToggleBonus toggle = go.AddComponent<UI_ToggleBonus>();
		toggle.background = go.AddComponent<Image>();
		toggle.bonusBtn = go.AddComponent<Button>();
		OnClick(go, toggle, "PressButton");
		toggle.checkedImage = Build.Image("Coche", go);
		toggle.plusImage = Build.Image("Plus", go);
		toggle.txtQuantity = Build.Text("Quantite", go);
	}

	static void ClassmentElement()
	{
		GameObject go = Prefab("ClassmentElement");
		UI_ClassmentElement element = go.AddComponent<UI_ClassmentElement>();
		element.fond = go.AddComponent<Image>();
		element.portrait = Build.Image("Portrait", go);
		element.medaille = Build.Image("Medaille", go);
		element.position = Build.Text("Position", go);
		element.txtName = Build.Text("Nom", go);
		element.score = Build.Text("Score", go);
		// Index 0 is gold, 1 silver and 2 bronze. The background array below uses the same order.
		element.medaillesSprites = new[] { "or", "argent", "bronze" }.Select(m => Resources.Load<Sprite>("medaille_" + m)).ToArray();
		element.fondsSprites = new[] { "or", "argent", "bronze" }.Select(m => Resources.Load<Sprite>("classement_fond_" + m)).ToArray();
		element.defaultFond = Resources.Load<Sprite>("classement_fond");
	}

	static void MessageElement()
	{
		GameObject go = Prefab("MessageElement");
		UI_MessageElement element = go.AddComponent<UI_MessageElement>();
		element.imgPortrait = Build.Image("Portrait", go);
		element.txtMessage = Build.Text("Message", go);
		GameObject accept = Button("BtnAccept", go, null, element, "Use");
		element.btnAccept = accept.GetComponent<Button>();
		// The accept label is set by the element, and the button calls Use.
		element.txtMessageBtnAccept = accept.GetComponent<Text>();
	}
}

/// <summary>
/// What a Button's OnClick holds in a scene (Unity's persistent call): a public method of a target
/// component, with no argument or one object argument. `press NAME Click` runs it; it reaches
/// methods of hidden panels and methods that take the button's own object.
/// </summary>
public class OnClickCall : MonoBehaviour
{
	public Component target;
	public string method;
	/// <summary>
	/// When the argument is null, the method is called with no arguments.
	/// </summary>
	public UnityEngine.Object argument;

	/// <summary>
	/// Builds an empty or one-element argument array. It then takes the first public instance
	/// method whose name and parameter count match; types are not compared. If no method matches,
	/// First throws. DoNotWrapExceptions lets the method's own exception surface instead of a
	/// TargetInvocationException.
	/// </summary>
	public void Click()
	{
		object[] args = argument != null ? new object[] { argument } : new object[0];
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.First(x => x.Name == method && x.GetParameters().Length == args.Length);
		m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}
