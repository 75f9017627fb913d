/*
 * Drives the home screen panel, showing the play, Facebook connect and Facebook disconnect buttons
 * to match the data loading and login state. Awake stores the singleton, fetches the DataManager
 * and FBParseConnector instances and hides all three buttons. OnEnable hooks show and hide
 * handlers to their events, and OnDisable removes them, so the buttons react only while the panel
 * is active. Show reactivates the panel and, unless the show is the initial one, rebuilds the
 * buttons from DataManager state. The button callbacks start a game, begin a Facebook login or log
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Acceuil : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	private static UI_Acceuil instance;
	public static UI_Acceuil Instance {
		get{
			return instance;
		}
	}

	private DataManager dataManager;
	private FBParseConnector FBParse;

	public Button playButton;
	public Button facebookConnectButton;
	public Button facebookDisconnectButton;
	public Button BtnGooglePlayGames;
	public Button BtnGameCenter;

	//---------------------------------------
	// Unity
	//---------------------------------------
	void Awake(){
		instance = this;

		// These references must be set here because OnEnable runs right after Awake and subscribes
		// to their events; a null reference there would throw.
		dataManager = DataManager.GetInstance ();
		FBParse = FBParseConnector.GetInstance ();

		// All three buttons start hidden and only appear once a load event, a login event or
		// UpdateButtons decides which ones apply.
		HideButtonPlay ();
		HideButtonConnect ();
		HideButtonDisconnect ();

		// The Google Play Games button is always shown and the Game Center button is always
		// hidden, whatever the platform.
		BtnGooglePlayGames.gameObject.SetActive(true);
		BtnGameCenter.gameObject.SetActive(false);
	}

	void Start () {
		// Deactivating the panel here runs OnDisable, so the event handlers stay unsubscribed
		// until Show reactivates it.
		Hide ();
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	void OnEnable(){
		// Local data offers play and connect, online data offers play and disconnect, a failed
		// login restores play and connect, a failed logout restores play and disconnect, and
		// starting a login hides all three.
		dataManager.OnLocalDataLoaded += ShowButtonPlay;
		dataManager.OnLocalDataLoaded += ShowButtonConnect;
		dataManager.OnLocalDataLoaded += HideButtonDisconnect;
		
		dataManager.OnOnlineDataLoaded += ShowButtonPlay;
		dataManager.OnOnlineDataLoaded += HideButtonConnect;
		dataManager.OnOnlineDataLoaded += ShowButtonDisconnect;

		FBParse.OnFacebookLoginFail += ShowButtonPlay;
		FBParse.OnFacebookLoginFail += ShowButtonConnect;

		FBParse.OnFBParseLogoutFail += ShowButtonPlay;
		FBParse.OnFBParseLogoutFail += ShowButtonDisconnect;

		FBParse.OnStartLogin += HideButtonPlay;
		FBParse.OnStartLogin += HideButtonConnect;
		FBParse.OnStartLogin += HideButtonDisconnect;
	}

	void OnDisable(){
		dataManager.OnLocalDataLoaded -= ShowButtonPlay;
		dataManager.OnLocalDataLoaded -= ShowButtonConnect;
		dataManager.OnLocalDataLoaded -= HideButtonDisconnect;
		
		dataManager.OnOnlineDataLoaded -= ShowButtonPlay;
		dataManager.OnOnlineDataLoaded -= HideButtonConnect;
		dataManager.OnOnlineDataLoaded -= ShowButtonDisconnect;
		
		FBParse.OnFacebookLoginFail -= ShowButtonPlay;
		FBParse.OnFacebookLoginFail -= ShowButtonConnect;
		
		FBParse.OnFBParseLogoutFail -= ShowButtonPlay;
		FBParse.OnFBParseLogoutFail -= ShowButtonDisconnect;
		
		FBParse.OnStartLogin -= HideButtonPlay;
		FBParse.OnStartLogin -= HideButtonConnect;
		FBParse.OnStartLogin -= HideButtonDisconnect;
	}

	//---------------------------------------
	// Btns Callbacks
	//---------------------------------------
	public void PressBtnJouer(){
		LevelData levelToPlay = dataManager.GetLevelById (1);
		
		// A score of 0 on level 1 counts as a first launch: that level opens and starts at once.
		// Otherwise the map opens focused on the level returned by GetHigherLevel.
		if (levelToPlay.PersonnalScore == 0) {
			UI_PanneauLevel.Instance.Show (levelToPlay);
			UI_PanneauLevel.Instance.PlayLevel ();
		} else {
			Hide ();
			UI_MenuMap.Instance.Show ();
			UI_Options.Instance.ForceHideOptionsContent ();
			
			LevelData higherLevel = dataManager.GetHigherLevel ();
			UI_MenuMap.Instance.FocusOnLevel (higherLevel);
		}
	}
	
	public void PressBtnFBConnect(){
		if (FBParse.FacebookInitialized) {
			FBParse.FBLogin();
			
			// The buttons come back through OnOnlineDataLoaded on success or through
			// OnFacebookLoginFail on failure.
			HideButtonConnect ();
			HideButtonPlay ();
		} else {
			// Afficher msg pas de connection
			UI_YesPopup.Instantiate(TraductionManager.GetTrad("noConnexion"), TraductionManager.GetTrad("btn_valid"),null);
		}
	}
	
	public void PressBtnFBDisconnect(){
		dataManager.ManuallyLogOut ();
		
		// Play and disconnect stay hidden until a load event or OnFBParseLogoutFail shows them
		// again.
		HideButtonPlay ();
		HideButtonDisconnect ();
	}
	
	//---------------------------------------
	// Gameplay
	//---------------------------------------
	public void Show(bool _initial){
		gameObject.SetActive (true);
		UI_Options.Instance.ShowBtnOptions ();

		// On the initial show, the buttons keep their state and wait for the load events.
		if(!_initial){
			UpdateButtons ();
		}
	}
	
	public void Hide(){
		gameObject.SetActive (false);
	}

	void UpdateButtons(){
		// While data is still loading, the buttons are left unchanged.
		if (dataManager.DataLoaded) {
			if(dataManager.GameLoadedOnline()){
				ShowButtonPlay();
				HideButtonConnect();
				ShowButtonDisconnect();
			}else{
				ShowButtonPlay();
				ShowButtonConnect();
				HideButtonDisconnect();
			}
		}
	}

	void ShowButtonPlay(){
		playButton.gameObject.SetActive (true);
	}
	void HideButtonPlay(){
		playButton.gameObject.SetActive (false);
	}
	
	void ShowButtonConnect(){
		facebookConnectButton.gameObject.SetActive (true);
	}
	void HideButtonConnect(){
		facebookConnectButton.gameObject.SetActive (false);
	}

	void ShowButtonDisconnect(){
		facebookDisconnectButton.gameObject.SetActive (true);
	}
	void HideButtonDisconnect(){
		facebookDisconnectButton.gameObject.SetActive (false);
	}
}
