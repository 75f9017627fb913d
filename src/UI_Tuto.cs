using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tuto UI.
/// </summary>
public class UI_Tuto : MonoBehaviour {

    public Animator animator;
    public Text tutoText;
	
	/// <summary>
	/// Shows the tuto.
	/// </summary>
	/// <param name="_tutoText">Tuto text.</param>
    public void Show(string _tutoText)
	{
        // The text is set before the Show animation starts.
        tutoText.text = _tutoText;
		animator.SetTrigger ("Show");
	}

    /// <summary>
    /// Hides the tuto.
    /// </summary>
    public void Hide()
    {
        animator.SetTrigger("Hide");
    }

    /// <summary>
    /// Ends the hide.
    /// </summary>
    public void EndHide()
    {
        // This is meant to be called from the end of the Hide animation. Hide by itself only
        // starts the animation and leaves the object active.
        gameObject.SetActive(false);
    }
}
