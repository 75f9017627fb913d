/*
 * Drives the options menu: a single instance registered in Awake, animator triggers that show and
 * hide the options button and its panel, and toggles that flip Options.Sound and Options.Music.
 * Start applies the stored settings so each button's tint matches them, white when on and grey
 * when off. Help and credits each close the panel, open their popup and hide the levels button,
 * which the popup's close callback shows again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Options : MonoBehaviour {

    private static UI_Options instance = null ;
    
    public Animator btnOptions ;

    public Animator fondOptions ;

    public Animator[] btns;

    public Button musicBtn ;

    public Button soundBtn ;

    public static UI_Options Instance {
        get {
            return instance ;
        }
    }

    /// <summary>
    /// Tracks whether the panel was last shown, so PressButtonOptions knows which trigger to fire.
    /// </summary>
    private bool optionsOpen = false ;

    void Awake () {
        instance = this ;
    }

    void Start () {
        SetSound(Options.Sound) ;
        SetMusic(Options.Music) ;
    }

    public void ShowBtnOptions () {
        this.btnOptions.SetTrigger("Show") ;
    }

    public void HideBtnOptions () {
        this.btnOptions.SetTrigger("Hide") ;
    }

    private void ShowFond () {
        this.optionsOpen = true ;
        this.fondOptions.SetTrigger("Show") ;
    }

    private void HideFond () {
        this.optionsOpen = false ;
        this.fondOptions.SetTrigger("Hide") ;
    }

    private void ShowButtons () {
        foreach ( Animator a in btns ) {
            a.gameObject.SetActive(true);
        }
    }

    private void HideButtons () {
        foreach ( Animator a in btns ) {
            a.gameObject.SetActive(false);
        }
    }

    public void PressButtonOptions () {
        if ( optionsOpen ) {
            HideFond() ;
        } else {
            ShowFond() ;
        }
    }

    /// <summary>
    /// Unlike PressButtonOptions, this only closes, and it does nothing when the panel is already
    /// hidden, so no extra Hide trigger is sent.
    /// </summary>
    public void ForceHideOptionsContent () {
        if ( optionsOpen ) {
            HideFond() ;
            this.optionsOpen = false ;
        }
    }

    public void ChangeSound () {
        SetSound(!Options.Sound) ;
    }

    /// <summary>
    /// Writes the setting before tinting, so the stored value and the button colour stay in step.
    /// </summary>
    private void SetSound ( bool _enabled ) {
        Options.Sound = _enabled ;
        if ( _enabled ) {
            soundBtn.GetComponent<Image>().color = Color.white ;
        } else {
            soundBtn.GetComponent<Image>().color = Color.grey ;
        }
        
    }

    public void ChangeMusic () {
        SetMusic(!Options.Music) ;
        
    }

    private void SetMusic ( bool _enabled ) {
        Options.Music = _enabled ;
        if ( _enabled ) {
            musicBtn.GetComponent<Image>().color = Color.white ;
        } else {
            musicBtn.GetComponent<Image>().color = Color.grey ;
        }
    }

    public void ShowHelp () {
        this.HideFond();
        UI_HelpPopup.Instantiate(CloseHelpPopup) ;
        UI_MenuMap.Instance.HideLevelsButton() ;
    }

    private void CloseHelpPopup () {
        UI_MenuMap.Instance.ShowLevelsButton() ;
    }

    public void ShowOthers () {
        this.HideFond();
        UI_CreditsPopup.Instantiate(CloseCreditsPopup) ;
        UI_MenuMap.Instance.HideLevelsButton() ;
    }

    private void CloseCreditsPopup () {
        UI_MenuMap.Instance.ShowLevelsButton() ;
    }
}
